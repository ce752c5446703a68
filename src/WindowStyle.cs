/// <summary>
/// Holds string constants naming window styles. They are kept apart from the WindowID keys and
/// ContentID lists that WindowMapping pairs, and no mapping entry refers to them.
/// </summary>
public class WindowStyle
{
	public const string POP_SMALL_WINDOW = "popsmallwindow";
	
	public const string POP_WINDOW = "popwindow";
	
	public const string POP_BIG_WINDOW = "popbigwindow";
	
	public const string NPC_WINDOW = "npcwindow";

	public const string TAB_WINDOW = "poptabwindow";
	
	public const string POP_WISH_WINDOW = "popwishwindow";

	public const string BIG_TAB_WINDOW = "popbigtabwindow";

	public const string DETAIL_WINDOW = "detailwindow";

	public const string POP_ALLIANCE_WINDOW = "popalliancewindow";

	public const string TRANSFORM_WINDOW = "transformwindow";

	public const string TRANSFORM_BIG_WINDOW = "bigtransformwindow";
}
