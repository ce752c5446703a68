/// <summary>
/// Kinds of quest and alliance quest rewards shown in a reward row.
/// </summary>
public enum TaskRewardType
{
	EXP = 1,
	FOOD = 2,
	WOOD = 3,
	STONE = 4,
	ORE = 5,
	SILVER = 6,
	GOLD = 7,
	CLAN = 8,
	ITEM = 9,
	ALLIANCE_GIFT = 10,
	LOYALTY = 11,
	FUND = 12,
}
