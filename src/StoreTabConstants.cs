/// <summary>
/// Store tabs, the TAB column of GDS_store; a tab's title is "common." + its lower-case name.
/// </summary>
public enum StoreTabConstants
{
	HOT = (int)ItemConstants.HOT,
	RESOURCE = (int)ItemConstants.RESOURCE,
	WAR = (int)ItemConstants.WAR,
	BUFF = (int)ItemConstants.BUFF,
	OTHER = (int)ItemConstants.OTHER,
}
