/// <summary>
/// Map object types of a march target.
/// </summary>
public enum GRID_TYPE
{
	CASTLE = (int)MapTypeConstants.CITY,
}
