/*
 * Four integer limits as const fields, so their values compile into each caller.
 */
using SELSAVIO.MVC;

public class CommonConstants
{
	public const int NEW_CITY_LIMIT_LEVEL = 5;
	public const int RELOCATE_CITY_TIP = 6;
	public const int MAX_QUALITY = 6;
	public const int COMBINE_MATERIL_REQUIRED_COUNT = 4;
}
