/// <summary>
/// Building type ids (BuildingConstants values) as ints; an empty slot has type -1.
/// </summary>
public static class eBuildingType
{
	public const int EMPTY_SLOT = (int)BuildingConstants.GROUND;
	public const int FARM = (int)BuildingConstants.FARM;
	public const int LUMBER_MILL = (int)BuildingConstants.LOGGINGCAMP;
	public const int QUARRY = (int)BuildingConstants.QUARRY;
	public const int MINE = (int)BuildingConstants.MINE;
}
