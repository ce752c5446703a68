/// <summary>
/// The three advantage columns of a unit row, first to third.
/// </summary>
public enum TroopAdvantageType
{
	FIRST = 1,
	SECOND = 2,
	THIRD = 3,
}
