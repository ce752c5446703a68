/// <summary>
/// Resource building type ids.
/// </summary>
public enum BUILDING_TYPE
{
	FARM = (int)BuildingConstants.FARM,
	LOGGINGCAMP = (int)BuildingConstants.LOGGINGCAMP,
	QUARRY = (int)BuildingConstants.QUARRY,
	MINE = (int)BuildingConstants.MINE,
}
