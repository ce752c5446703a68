/*
 * List row that pairs two watchtower items, a left one and a right one, and reports its own type
 * name.
 */
using System;
using UnityEngine;
using WelveLia;

public class DoubleWatchtowerItem : ViewListItem {
	public static string TypeName = "DoubleWatchtowerItem";
	public WatchtowerItem leftItem;
	public WatchtowerItem rightItem;

	public override string Type {
		get {
			return TypeName;
		}
	}
}
