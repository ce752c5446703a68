/// <summary>
/// Kinds of ban in the server's forbid_info: an account ban or a chat silence.
/// </summary>
public enum BANTYPE
{
	BAN = 1,
	SILENCE = 2,
}
