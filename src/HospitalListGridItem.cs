/*
 * A grid row that creates HospitalItem cells from a list of VOs through ItemProxy and indexes them
 * by troop type id for lookup through getItem. removeGridItems clears the index before the base
 * class removes the children, and OnDestroy calls the same cleanup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using WelveLia;


public class HospitalListGridItem : ListGridItem
{
	public new static string TypeName = "HospitalListGridItem";
	
	Dictionary<int,HospitalItem> items = new Dictionary<int, HospitalItem>();
	public HospitalListGridItem(){
	}
	
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}
	
	public  void addHospitalItemIntoGrid(List<WelveLiaVO> list, bool isDisable){
		for (int i = 0,iLen = list.Count; i < iLen; i++) {
			HospitalItem obj = ItemProxy.Instance.setHospitalItem(transform, item, list[i], isDisable);
			uigrid.AddChild (obj.transform);
			// Dictionary.Add throws on a duplicate key, so every VO added before the next
			// removeGridItems must have a distinct type id.
			items.Add (obj.Id, obj);
		}
		// Reposition runs once, after all children have been added.
		uigrid.Reposition ();
	}
	
	public override void removeGridItems(){
		lock (items) {
			items.Clear();
			base.removeGridItems();
		}
	}
	
	/// <summary>
	/// Returns null for an id that is not in the grid.
	/// </summary>
	public HospitalItem getItem(int id){
		lock (items) {
			if (items.ContainsKey (id)) {
				return items[id];
			} else {
				return null;
			}
		}
	}
	
	public void OnDestroy()
	{
		removeGridItems();
	}
}
