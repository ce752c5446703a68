namespace GKConst
{
	/// <summary>
	/// Kingdom information types (named by AllianceBlockListMediator's alias only).
	/// </summary>
	public static class kingdom_type
	{
	}
}
