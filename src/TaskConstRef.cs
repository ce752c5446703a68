/// <summary>
/// Quest mission types, the MISSION_TYPE column of GDS_mission. 1 upgrades a building, 16 builds
/// more of one; 21 and 22 are further train and research types handled like 2 and 3.
/// </summary>
public static class TaskConstRef
{
	public const int MISSION_BUILD_BUILDING = 1;
	public const int MISSION_TRAIN = 2;
	public const int MISSION_RESEARCH = 3;
	public const int MISSION_KILL_MONSTER = 4;
	public const int MISSION_HERO_LEVEL = 5;
	public const int MISSION_ATTACK_CITY = 6;
	public const int MISSION_CASTLE_VICTORY = 7;
	public const int MISSION_JOIN_ALLIANCE = 8;
	public const int MISSION_RES_PRODUCTION = 9;
	public const int MISSION_RES_COLLECT = 10;
	public const int MISSION_WALL_DEFENSE = 11;
	public const int MISSION_SCOUT_TIMES = 12;
	public const int MISSION_BUILD = 16;
	public const int MISSION_SPEED_UP_TRAIN = 17;
	public const int MISSION_BUY_ITEM = 18;
	public const int MISSION_OPEN_BUFF = 19;
	public const int MISSION_WISING_TREE = 20;
	public const int MISSION_USE_ITEM = 23;
}
