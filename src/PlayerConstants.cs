/// <summary>
/// Building types of the player's city.
/// </summary>
public static class PlayerConstants
{
	public enum BUILDING_TYPE
	{
		CASTLE = (int)BuildingConstants.CASTLE,
	}
}
