/*
 * Recycled row of the history list that shows three text columns.
 */
using UnityEngine;
using SELSAVIO;
using System;

public class AllianceStoreHistoryItem : ViewListItem
{
	public const string LIGHT = "common_table_light";
	public const string DARK = "common_table_dark";
	public static string TypeName = "AllianceStoreHistoryItem";
	
	public override string Type { get { return TypeName; } }

	public UISprite bg;

	public UILabel lblTitle0;

	public UILabel lblTitle1;
	
	public UILabel lblTitle2;

	public void SetData(string title0, string title1, string title2)
	{
		lblTitle0.text = title0;
		lblTitle1.text = title1;
		lblTitle2.text = title2;

		if (bg != null)
		{
			// Alternates backgrounds by row: even indices get LIGHT and odd indices get DARK, so
			// row 3 is dark.
			bg.spriteName = itemIndex % 2 != 0 ? DARK : LIGHT;
		}
	}
}
