using SELSAVIO.MVC;

/// <summary>
/// Asks the frame to close window ID.
/// </summary>
public class HideFrameNotication : Notification
{
	public const string HIDE_FRAME = "HideFrameNotication";
	public string ID;

	public HideFrameNotication(string id)
		: base(HIDE_FRAME)
	{
		this.ID = id;
	}
}
