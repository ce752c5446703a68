/// <summary>
/// Alliance leaderboards, the type of the rank list request; distinct from KINGDOM_TYPE.
/// </summary>
public enum ALLIANCE_TYPE
{
	POWER = 5,
	KILLMONSTER = 6,
}
