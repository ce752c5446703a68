/*
 * List row showing one troop's description; its reuse key is "TroopInfoItem".
 */
using UnityEngine;

public class TroopInfoItem : ViewListItem
{
	public UILabel lblDesc;

	public override string Type {
		get { return TypeName; }
	}
	
	public void SetData(WelveLia.TroopVO vo){
		lblDesc.text = vo.desc;
	}

	public static new string TypeName = "TroopInfoItem";
}
