/// <summary>
/// Keys of the reward a building level or a unit gives.
/// </summary>
public enum RewardConstatns
{
	REWARD_XP = 1,
	REWARD_POWER = 2,
}
