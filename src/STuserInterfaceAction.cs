/// <summary>
/// Where the circle menu is open: over a building slot of the city.
/// </summary>
public static class STuserInterfaceAction
{
	public const MenuList.IN_WHERE SelectBuildingSlot = MenuList.IN_WHERE.IN_CITY;
}
