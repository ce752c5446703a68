/*
 * Defines shared UI colours in two forms: Unity Color values, which are readonly statics built
 * once when the class loads, and hex strings. The bracketed strings follow NGUI's inline colour
 * markup. The bare ones hold only the six hex digits, without the brackets that markup needs.
 */
using UnityEngine;

public class ColorConstants
{
	/// <summary>
	/// Channels here are given as 0–255 values divided by 255, while the others are already 0–1
	/// floats; this three-argument constructor sets alpha to 1.
	/// </summary>
	public static readonly Color COST_GREEN_COLOR_TINT = new Color(109f / 255f, 231f / 255f, 96f / 255f);
	public static readonly Color COST_GREEN_COLOR_OUTLINE = new Color(0.28627452f, 0.25882354f, 0.09019608f);
	public static readonly Color COST_RED_COLOR_TINT = new Color(1f, 0.40784314f, 0.08235294f);
	public static readonly Color COST_RED_COLOR_OUTLINE = new Color(0.023529412f, 0.105882354f, 0.07058824f);
	public static readonly Color COST_WHITE_COLOR_TINT = new Color(0.92156863f, 0.9137255f, 0.8980392f);
	public static readonly Color COST_WHITE_COLOR_OUTLINE = new Color(0f, 0f, 0f);
	public static readonly Color BLUE_COLOR_TIME = new Color(0.17254902f, 0.5686275f, 0.84313726f);
	public static readonly Color BLUE_COLOR_TIME_OUTLINE = new Color(0.023529412f, 0.105882354f, 0.07058824f);
	public static readonly Color DARK_RED_COLOR = new Color(0.6039216f, 0.1882353f, 0.19607843f);
	public const string HEX_BLACK = "242217";
	public const string HEX_GREEN = "9FDCB9";
	public const string FONT_BLACK = "[242217]";
	public const string FONT_RED_DARK = "[9D1E0C]";
	public const string FONT_RED = "[9D1E00]";
	public const string FONT_GREEN_DARK = "[2A5E2F]";
	public const string FONT_BLUE_TIME = "[0C629E]";
	public const string FONT_GREEN_LIGHT = "66FF71";
	public const string FONT_ORANGE_DERK = "ff6815";
	public const string FONT_GRAY = "999999";
}
