using SELSAVIO.MVC;

/// <summary>
/// Asks the frame to open window ID in style StyleID and show content ContentId with Data.
/// </summary>
public class ShowFrameNotication : Notification
{
	public const string SHOW_FRAME = "ShowFrameNotication";
	public string ID;
	public string ContentId;
	public object Data;
	public string StyleID;

	public ShowFrameNotication(string id, string contentId, object data, string styleId)
		: base(SHOW_FRAME)
	{
		this.ID = id;
		this.ContentId = contentId;
		this.Data = data;
		this.StyleID = styleId;
	}
}
