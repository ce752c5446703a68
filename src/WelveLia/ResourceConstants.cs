namespace WelveLia
{
	/// <summary>
	/// Resource kinds, the GDS_resources ids; food to ore share their numbers with CostConstants.
	/// ANY is a quest target meaning whichever resource building exists.
	/// </summary>
	public enum ResourceConstants
	{
		ANY = 0,
		FOOD = 1,
		WOOD = 2,
		STONE = 3,
		ORE = 4,
		SLIVER = 5,
		GOLD = 6,
	}
}
