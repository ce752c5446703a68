using SELSAVIO.MVC;

/// <summary>
/// Reports a client error; MainGame shows it in an alert once start-up is done.
/// </summary>
public class GKSystemNotification : Notification
{
	public const string SYSTEM_ERROR_MSG = "SYSTEM_ERROR_MSG";
	public string err;

	public GKSystemNotification(string err)
		: base(SYSTEM_ERROR_MSG)
	{
		this.err = err;
	}
}
