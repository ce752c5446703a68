/// <summary>
/// Alert button flags: CLOSE has one button, YESORNO two.
/// </summary>
public static class ALERT_STYLE
{
	public const int CLOSE = WelveLia.AlertVO.CONFIRM_BIT;
	public const int YESORNO = WelveLia.AlertVO.CONFIRM_BIT | WelveLia.AlertVO.CANCEL_BIT;
}
