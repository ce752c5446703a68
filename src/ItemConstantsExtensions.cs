/// <summary>
/// ItemConstants.STATUS: the status of a player's item buff, 1 in use and 0 no longer.
/// </summary>
public static class ItemConstantsExtensions
{
	extension(ItemConstants)
	{
		public static (int UN_USING, int USING) STATUS => (0, 1);
	}
}
