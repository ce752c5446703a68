/// <summary>
/// Chat command ids, building type ids and game config keys used by quests and chat.
/// </summary>
public static class Constant
{
	public static class Code
	{
		public const int CHAT_MSG = 12001;
		public const int CHAT_ALLINACE = 12002;
	}

	public static class BUILDING_TYPE
	{
		public const int WALL = (int)BuildingConstants.WALLS;
		public const int BARRACKS = (int)BuildingConstants.BARRACKS;
		public const int STABLES = (int)BuildingConstants.STABLES;
		public const int RANGE = (int)BuildingConstants.RANGE;
		public const int CHARIOT = (int)BuildingConstants.CHARIOT;
		public const int COLLEGE = (int)BuildingConstants.COLLEGE;
	}

	public static class GAMECONFIG_ID
	{
		public const int REFRESH_MISSION_QUEST = GameConfigGDS.REFRESH_MISSION_QUEST;
	}
}
