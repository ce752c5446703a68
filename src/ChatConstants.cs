/*
 * Holds two brace-delimited marker strings as compile-time constants for chat text.
 */
using SELSAVIO.MVC;

public class ChatConstants
{
	public const string CHAT_VIP_FLAG = "{#&vip&#}";
	public const string CHAT_ALLIANCE_FLAG = "{#&tag&#}";
}
