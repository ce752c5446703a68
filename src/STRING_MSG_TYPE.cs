/// <summary>
/// Alliance news in chat, the first field of a system chat line; n shows "alliance.dynamic{n}".
/// </summary>
public enum STRING_MSG_TYPE
{
	JOIN = 1,
	LEAVE = 2,
	KICK_OUT = 3,
	DEMOTE = 4,
}
