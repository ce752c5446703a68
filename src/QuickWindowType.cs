/// <summary>
/// Content ids shown in the quick window.
/// </summary>
public static class QuickWindowType
{
	public const string getanduse_item_content = ContentID.GETANDUSE_ITEM_CONTENT;
}
