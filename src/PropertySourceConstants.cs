/// <summary>
/// Where a stat effect comes from. ADD_UPDATE is not a source: it is the level recorded for
/// sources without levels (buffs), and only has to be other than 0.
/// </summary>
public enum PropertySourceConstants
{
	BUILDING = 1,
	RESEARCH = 2,
	SKILL = 3,
	BUFF = 4,
	EQUITMENT = 5,
	VIP = 6,
	ADD_UPDATE = 7,
}
