namespace WelveLia
{
	/// <summary>
	/// Job (worker slot) type, the server's job.type.
	/// </summary>
	public enum WorkerType
	{
		BUILDING = 10,
		RESEARCH = 20,
		BARRACKS = 31,
		RANGE = 32,
		STABLES = 33,
		CHAIOT = 34,
		TRAP = 35,
		MARCH = 40,
		HOSPITAL = 50,
		EQUIPMENT = 60,
		VIP = 70,
		ALLIANCE_QUEST = 80,
		CASTLE_FIRE = 90,
	}
}
