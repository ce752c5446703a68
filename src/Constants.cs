/// <summary>
/// AllianceFrom is the "from" of the alliance dialog: 1 and 2 open the player's own alliance, so
/// the dialog first shows the cached one; other values show any alliance.
/// </summary>
public static class Constants
{
	public enum AllianceFrom
	{
		Creat = 1,
		SearchList = 3,
	}
}
