/// <summary>
/// Alert button flags.
/// </summary>
public static class ALERT_BUTTONS
{
	public const int OK = WelveLia.AlertVO.CONFIRM_BIT;
}
