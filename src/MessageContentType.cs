/// <summary>
/// Integer codes for message content kinds. The sequence skips 9 to 11 and 13, so the values can't
/// serve as a dense index.
/// </summary>
public class MessageContentType
{
	public const int SYSTEM = 0;

	public const int GATHERING = 1;

	public const int MONSTER = 2;

	public const int BESCOUT = 3;

	public const int SCOUT = 4;

	public const int RESIDE = 5;

	public const int PRIVATE = 6;

	public const int PVP_REPORT = 7;

	public const int ALLIANCE_REPORT = 8;

	public const int ALLIANCE_TOALL = 12;

	public const int TRANSPORT = 14;

	public const int RALLY_DISMISSED = 15;

	public const int VIEWTOWER_ATTACKED = 16;

	public const int VIEWTOWER_DESTROYED = 17;
}
