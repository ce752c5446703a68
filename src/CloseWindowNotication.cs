using SELSAVIO.MVC;

/// <summary>
/// Sent when a frame window closes; carries the window id.
/// </summary>
public class CloseWindowNotication : Notification
{
	public const string CLOSE_WINDOW = "CloseWindowNotication";
	public string ID;

	public CloseWindowNotication(string id)
		: base(CLOSE_WINDOW)
	{
		this.ID = id;
	}
}
