/*
 * List row for an alliance point ranking. Assigning Data casts the value and calls SetData, which
 * fills in the player name, the comma-formatted points and the rank display.
 */
using System;
using UnityEngine;

using SELSAVIO;
using WelveLia;
using GKView;

public class ActivityAllianceItem : ViewListItem {

	public static string TypeName = "ActivityAllianceItem";

	public UILabel lblName;
	
	public UILabel lblPoint;
	
	public UISprite rank;
	
	public UILabel lblRank;
	
	public override string Type
	{
		get{ return TypeName; }
	}

	public override object Data
	{
		get{return data;}
		set
		{
			data = null;
			data = value;
			SetData(data as Activity_PaymentAlliancePointVO);
		}
	}
	
	public void SetData(Activity_PaymentAlliancePointVO vo)
	{
		lblName.text = vo.player_name;
		
		lblPoint.text = ExtraMethods.FormatWithComma(vo.point);

		// The sprite is turned back on each time because a reused row may have hidden it for a
		// lower rank. Orders 1 to 3 pick a medal sprite; any other order shows the number, so
		// order 12 shows the label "12".
		lblRank.gameObject.SetActive(false);
		rank.gameObject.SetActive(true);

		if (vo.order == 1)
		{
			rank.spriteName = "rank_1";
		}else if (vo.order == 2)
		{
			rank.spriteName = "rank_2";
		}else if (vo.order == 3)
		{
			rank.spriteName = "rank_3";
		}else
		{
			lblRank.gameObject.SetActive(true);
			lblRank.text = ExtraMethods.FormatWithComma(vo.order);
			rank.gameObject.SetActive(false);
		}
	}
	
}
