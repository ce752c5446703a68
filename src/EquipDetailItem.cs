/*
 * A list row that shows one title/value pair from a two-column string table and alternates its
 * background by row index.
 */
using System;
using SELSAVIO;
using WelveLia;
using UnityEngine;

public class EquipDetailItem : ViewListItem 
{
	public static string TypeName = "EquipDetailItem";


	public UISprite odd;
	public UISprite even;
	
	public UILabel bonusTitle;
	public UILabel bonus;

	
	public override string Type { get { return TypeName; } }
	
	public void SetData(string[,]text, int i)
	{
		bonusTitle.text = text[i,0];
		bonus.text = text[i,1];
		
		// An even index shows the odd sprite: row 0 uses odd, row 1 uses even, row 2 uses odd.
		if((i & 1) == 0)
		{
			odd.gameObject.SetActive(true);
			even.gameObject.SetActive(false);
		}
		else
		{
			odd.gameObject.SetActive(false);
			even.gameObject.SetActive(true);
		}

	}


}
