using System;

/// <summary>
/// Run on every heartbeat: when the server's day changes, asks the server again for what resets
/// daily - the login chests, the seven-day login reward and the week and month cards.
/// </summary>
public class ResetDataSystem
{
	public static readonly ResetDataSystem instance = new ResetDataSystem();

	private DateTime day = DateTime.MinValue;

	public void CheckDataReset()
	{
		DateTime today = Settings.ServerTime.ToDateTime().Date;
		if (day == DateTime.MinValue)
		{
			day = today;
			return;
		}
		if (today == day)
		{
			return;
		}
		day = today;
		NetProxy.Instance.OnGetLoginChestList(null);
		NetProxy.Instance.OnGetSevenDaysList();
		NetProxy.Instance.OnIapList(null);
	}
}
