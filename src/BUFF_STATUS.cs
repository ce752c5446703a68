/// <summary>
/// Status of a player buff; 1 is in use.
/// </summary>
public enum BUFF_STATUS
{
	ACTIVE = 1,
}
