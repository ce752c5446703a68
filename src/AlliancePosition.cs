/// <summary>
/// Alliance rank (alliance_pos 1 to 5). Ranks up to 3 are plain members; R4 and R5 (the leader)
/// manage the alliance.
/// </summary>
public enum AlliancePosition
{
	MEMBER = 3,
	R4 = 4,
	R5 = 5,
}
