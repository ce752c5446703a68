namespace WelveLia
{
	/// <summary>
	/// Alert flags for a question with an exclamation: confirm and cancel buttons.
	/// </summary>
	public static class ALERT_ICOM
	{
		public const int Exclamation = AlertVO.CONFIRM_BIT | AlertVO.CANCEL_BIT;
	}
}
