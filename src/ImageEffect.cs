using UnityEngine;

/// <summary>
/// Greys out a widget (a locked or unavailable icon) and restores it, keeping its alpha.
/// </summary>
public static class ImageEffect
{
	static readonly Color GRAY = new Color(0.35f, 0.35f, 0.35f, 1f);

	public static void TurnGray(UIWidget widget)
	{
		widget.color = new Color(GRAY.r, GRAY.g, GRAY.b, widget.color.a);
	}

	public static void TurnNormal(UIWidget widget)
	{
		widget.color = new Color(1f, 1f, 1f, widget.color.a);
	}
}
