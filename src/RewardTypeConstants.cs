/// <summary>
/// First number of a reward or cost row {type, id, count}; resource rows give a CostConstants id.
/// </summary>
public enum RewardTypeConstants
{
	ITEM = 1,
	RESOURCE = 2,
	ALLIANCE = 3,
	PLAYER = 4,
}
