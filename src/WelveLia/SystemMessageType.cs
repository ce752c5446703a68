namespace WelveLia
{
	/// <summary>
	/// Message types listed on the news tab and on the monster report tab.
	/// </summary>
	public enum SystemMessageType
	{
		MSGTYPE_SYS_EVENT = 0,
		MSGTYPE_SYS_WING_ATTACK = (int)MESSAGE.MSG_REPORT_MONSTER,
	}
}
