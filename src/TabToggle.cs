/// <summary>
/// Tab styles: with SET_SPRITE_COLOR a tab keeps its label colours.
/// </summary>
public static class TabToggle
{
	public static class ColorType
	{
		public const int SET_SPRITE_COLOR = 0;
	}
}
