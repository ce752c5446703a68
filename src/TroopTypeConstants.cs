/// <summary>
/// The TYPE column of GDS_units: the four troop kinds and traps (TroopVO.buildMap).
/// </summary>
public enum TroopTypeConstants
{
	BARRACKS = 1,
	RANGE = 2,
	STABLES = 3,
	CHARIOT = 4,
	TRAP = 10,
}
