/// <summary>
/// Watchtower level from which each detail of an incoming march is shown.
/// </summary>
public enum WATCHTOWER_LEVEL
{
	COORD = 3,
	TIMEBEFOREATTACK = 5,
	POWER = 7,
	LEVEL = 9,
	TROOPS_DETAILS = 11,
	RESOURCE = 13,
	TROOPS_DATA = 15,
}
