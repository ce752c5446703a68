/*
 * List row that pairs two troop-selection items, a left one and a right one, and reports its own
 * type name.
 */
using System;
using UnityEngine;
using WelveLia;

public class DoubleSelectTroopListItem : ViewListItem {
	public static string TypeName = "DoubleSelectTroopListItem";
	public SelectTroopListItem leftItem;
	public SelectTroopListItem rightItem;

	public override string Type {
		get {
			return TypeName;
		}
	}
}
