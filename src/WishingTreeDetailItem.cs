/*
 * One row of the wishing-tree level table: setData writes each string into the label at the same
 * index and picks the row's background sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WishingTreeDetailItem : ViewListItem
{
	public static string TypeName = "WishingTreeDetailItem";

	public UILabel[] lblArray;
	public UISprite bg;
	public const string LIGHT = "common_table_light";
	public const string DARK = "common_table_dark";
    public const string SELECT = "common_table_select";
	
	public override string Type
	{
		get{return TypeName;}
	}

    public void setData(List<string> strList,int wishingTreeLevel){
		for(int i=0;i<strList.Count;i++){
			lblArray[i].text = strList[i];
		}
		if(null != bg)
		{
			// A row whose first cell equals the given level gets the select sprite. The other rows
			// alternate, with even item indexes light and odd ones dark.
			if (strList[0] == wishingTreeLevel.ToString())
			{
				bg.spriteName = SELECT;
			}
			else
			{
				bg.spriteName = itemIndex % 2 == 0 ? LIGHT : DARK;
			}
	        
		}
	}
}
