/// <summary>
/// GDS_gameconfig keys read by the helper and the adviser.
/// </summary>
public enum GameConfigConstants
{
	HELPER = GameConfigGDS.OPEN_HELPER_LEVEL,
	ADVISERTIME = GameConfigGDS.ADVISER_TIME,
}
