namespace WelveLia
{
	/// <summary>
	/// Alert button flags: an acknowledgement has only OK.
	/// </summary>
	public static class ALERT_TYPE
	{
		public const int ALERT_ACK = AlertVO.CONFIRM_BIT;
		public const int ALERT_OK_CANCEL = AlertVO.CONFIRM_BIT | AlertVO.CANCEL_BIT;
	}
}
