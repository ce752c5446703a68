/*
 * Answers "restart_game" by restarting through NetRTS and "reconnect_game" by resending the
 * reconnect protocol.
 */
using SELSAVIO.MVC;

public class RecoveryCommand : SimpleCommand
{
	public RecoveryCommand()
	{
	}

	public override void Execute(INotification notification)
	{
		base.Execute(notification);
		switch (notification.Name)
		{
		case "restart_game":
			RestartGame();
			break;
		case "reconnect_game":
			ReConnectGame();
			break;
		}
	}

	private void RestartGame()
	{
		NetRTS.RestartGame();
	}

	private void ReConnectGame()
	{
		NetProxy.Instance.SendReconnectProtocol();

		// Outside the city the cached map is cleared and a forced refresh is requested.
		if (!SceneProxy.Instance.inCity())
		{
			MapProxy.Instance.MapVO.Clear();
			SendNotification(new DefaultNotication("force_refresh_map"));
		}
	}
}
