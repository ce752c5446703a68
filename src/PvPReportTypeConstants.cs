/// <summary>
/// Outcome of a battle report as seen by the player.
/// </summary>
public enum PvPReportTypeConstants
{
	ATTACK_SUCCEED = 1,
	ATTACK_FAILED = 2,
	ATTACK_FAILED_COMPLETELY = 3,
	PROTECTION_FAILED = 4,
	DEFENSE_SUCCEED = 5,
	DEFENSE_FAILED = 6,
}
