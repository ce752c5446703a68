namespace WelveLia
{
	/// <summary>
	/// Chat channels as the chat list request numbers them, the same as CHAT_TYPE.
	/// </summary>
	public enum CHANNEL
	{
		ALLIANCE = (int)CHAT_TYPE.ALLIANCE,
	}
}
