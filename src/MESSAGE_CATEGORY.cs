/// <summary>
/// Message categories whose rows group several messages behind an unread count.
/// </summary>
public static class MESSAGE_CATEGORY
{
	public const int NOTIFICATION = MessageCategory.NEWS;
	public const int INBOX = MessageCategory.PRIVATE;
	public const int ALLIANCE = MessageCategory.ALLIANCE_TOALL;
}
