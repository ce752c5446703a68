namespace WelveLia
{
	/// <summary>
	/// Alert severity. The server's error_type is cast to it, so a reply without one is a NOTICE.
	/// WARNING draws the red frame; CRASH alerts cannot be closed by tapping the mask.
	/// </summary>
	public enum ALERT_LEVEL
	{
		NOTICE = 0,
		WARNING = 1,
		CRASH = 2,
		FORCE_UPGRADE = 3,
	}
}
