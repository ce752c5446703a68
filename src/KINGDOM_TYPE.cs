/// <summary>
/// Kingdom leaderboards, the type of the rank list request; distinct from ALLIANCE_TYPE.
/// </summary>
public enum KINGDOM_TYPE
{
	POWER = 1,
	KILLMONSTER = 2,
	CITYLEVEL = 3,
	USERLEVEL = 4,
}
