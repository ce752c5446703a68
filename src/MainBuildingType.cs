/// <summary>
/// Building type ids the alliance member list checks for.
/// </summary>
public static class MainBuildingType
{
	public const int MARKET = (int)BuildingConstants.MARKET;
}
