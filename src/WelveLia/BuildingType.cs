namespace WelveLia
{
	/// <summary>
	/// Resource buildings by the sub type of the buff that raises their output.
	/// </summary>
	public enum BuildingType
	{
		Resource_Wood = (int)BuffSubTypeConstants.WOOD,
		Resource_Food = (int)BuffSubTypeConstants.FOOD,
		Resource_Stone = (int)BuffSubTypeConstants.STONE,
		Resource_Iron = (int)BuffSubTypeConstants.ORE,
	}
}
