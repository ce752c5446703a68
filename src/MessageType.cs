/// <summary>
/// Message types of old stored rows; an alliance invitation is alliance mail.
/// </summary>
public enum MessageType
{
	MT_ALLIANCE_INVITATION = (int)MESSAGE.MSG_ALLIANCE_MAIL,
}
