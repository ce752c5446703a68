/// <summary>
/// Status of an alliance invitation mail after the player's reply; 0 is still open.
/// </summary>
public enum ContentStatus
{
	NOMAL = 1,
	EXPIRE = 2,
}
