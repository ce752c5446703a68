/// <summary>
/// Alert button flags: S2Button has only OK, S2ButtonRed (a warning) also Cancel.
/// </summary>
public static class AlertType
{
	public const int S2Button = WelveLia.AlertVO.CONFIRM_BIT;
	public const int S2ButtonRed = WelveLia.AlertVO.CONFIRM_BIT | WelveLia.AlertVO.CANCEL_BIT;
}
