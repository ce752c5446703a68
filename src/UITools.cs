using SELSAVIO;
using WelveLia;

/// <summary>
/// Helpers for positions inside the chrome's UIRoot.
/// </summary>
public static class UITools
{
	/// <summary>
	/// Converts a distance in virtual UI pixels to world units under the chrome UIRoot.
	/// </summary>
	public static float OffsetInUIRoot(float offset)
	{
		return offset * Utils.getChromeUIRootScale();
	}
}
