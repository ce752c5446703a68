/*
 * One list row holding several StoreItem cells in a UIGrid. The same cells are also indexed by
 * item Id in a dictionary so getItem can find them.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;

public class StoreListGridItem : ListGridItem {
	public static string TypeName = "StoreListGridItem";

    private Dictionary<int, StoreItem> items = new Dictionary<int, StoreItem>();

    public StoreListGridItem() {
	}

	public override string Type {
		get{ return TypeName;}
	}


    public override void addItemIntoGrid(List<WelveLiaVO> list)
    {
        int len = list.Count;
        for (int i = 0; i < len; i++)
        {
            StoreItem item = ItemProxy.Instance.setStoreItem(transform, this.item, list[i]);
            uigrid.AddChild(item.transform);
            // Dictionary.Add throws on a duplicate Id, so two cells in the same row cannot share
            // an item Id.
            items.Add(item.Id, item);
        }
        // The grid is repositioned once, after all cells are added.
        uigrid.Reposition();
    }


    public override void removeGridItems()
    {
        lock(items){
            // The Id index is cleared together with the base removal, so getItem returns no
            // removed cells.
            items.Clear();
            base.removeGridItems();
        }
    }

    public StoreItem getItem(int id)
    {
        lock (items)
        {
           if(items.ContainsKey(id))
                return items[id];
           return null;
        }
    }

    public void OnDestroy()
    {
        removeGridItems();
    }

   
}
