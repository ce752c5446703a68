/// <summary>
/// Inbox message types that are requests to answer.
/// </summary>
public enum MESSAGE_TYPE
{
	INBOX_ALLIANCE_JOIN_REQUEST = 18,
	INBOX_FRIEND_REQUEST = 19,
	INBOX_BE_FOLLOWED = 20,
}
