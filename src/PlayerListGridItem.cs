/*
 * One list row holding several PlayerItem cells, indexed by item id so the list view can find a
 * cell to highlight. removeGridItems clears the index together with the cells, and it also runs on
 * destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerListGridItem : ListGridItem
{
	public static string TypeName = "PlayerListGridItem";
	private Dictionary<int,PlayerItem> items = new Dictionary<int, PlayerItem>();
	
	public override string Type {
        get { return PlayerListGridItem.TypeName; }
    }
	
    public override void addItemIntoGrid (List<WelveLiaVO> list)
	{
		int count = list.Count;
		for (int i = 0; i < count; i++) {
			PlayerItem item = ItemProxy.Instance.setPlayerItem(transform,this.item,list[i]);
			uigrid.AddChild(item.transform);
			// Ids must be unique within a row, because Dictionary.Add throws on a duplicate key.
			items.Add(item.Id,item);
		}
		uigrid.Reposition();
	}
	
	public override void removeGridItems(){
		lock (items) {
			items.Clear ();
			base.removeGridItems ();
		}
	}
	
	public PlayerItem getItem(int id){
		lock (items) {
			if (items.ContainsKey (id)) {
				return items [id];
			} else {
				return null;
			}
		}
	}

	
	public void OnDestroy(){
		removeGridItems ();
	}
}
