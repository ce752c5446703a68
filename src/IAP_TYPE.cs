/// <summary>
/// IAP_TYPE values of GDS_iap; 6 is the weekly card, 7 the monthly one.
/// </summary>
public static class IAP_TYPE
{
	public const int WEEKLY_CARD = 6;
}
