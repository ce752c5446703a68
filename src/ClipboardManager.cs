using GK.I18N;
using Stores;
using UnityEngine;


/// <summary>
/// Static helper with no state.
/// </summary>
public class ClipboardManager
{
	public static void CopyToClipboard(string input)
	{
	}
}
