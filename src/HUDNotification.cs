using SELSAVIO.MVC;

/// <summary>
/// Shows a line of text on the screen HUD.
/// </summary>
public class HUDNotification : Notification
{
	public const string SHOW_HUD = "ShowHudNotication";
	public string Message;

	public HUDNotification(string message)
		: base(SHOW_HUD)
	{
		this.Message = message;
	}
}
