/*
 * Row showing one bonus: the property's name for the given id, with "+ " before it.
 */
using System;
using UnityEngine;
using WelveLia;

public class WatchTowerBonusItem : ViewListItem {
	public static string TypeName = "WatchTowerBonusItem";
	public UILabel lblContent;

	public override string Type {
		get {
			return TypeName;
		}
	}

	public void SetData(int propID) {
		lblContent.text = "+ " + Utils.getPropertyName(propID);
	}
}
