/*
 * Exposes a static CopyToClipboard entry point that takes the text to copy.
 */
using SELSAVIO.I18N;
using UnityEngine;


public class ClipboardManager
{
	public static void CopyToClipboard(string input)
	{
	}
}
