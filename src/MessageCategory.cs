/// <summary>
/// Integer codes for message categories. NONE is -1, and the values do not follow declaration
/// order: MC_INVITE is 3, declared after 7.
/// </summary>
public class MessageCategory
{
	public const int NONE = -1;

	public const int NEWS = 0;

	public const int REPORTS = 1;

	public const int PRIVATE = 2;

	public const int ALLIANCE_TOALL = 7;

	public const int MC_INVITE = 3;

	// The message list opens these categories as a whole conversation: private mail and alliance
	// broadcasts.
	public const int REPORT = PRIVATE;

	public const int BATTLEFLAG = ALLIANCE_TOALL;
}
