/*
 * Spreads a list of values across a fixed set of child items. Setting Data copies the value into
 * an ArrayList, stores it, and gives each child the element with its own index, hiding any child
 * left without an element. The getter returns a fresh copy, so changes made to it do not reach the
 * row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleListItemsRow : ViewListItem {
	
	public List<ViewListItem> Items;
	
	
	public SimpleListItemsRow () {}

    public override object Data
    {
        get
        {
            return new ArrayList(base.Data as IList);
        }
        set
        {
            // A value that is not an IList becomes null after the cast, and the ArrayList
            // constructor rejects null with an ArgumentNullException.
            IList newData = new ArrayList(value as IList);
            base.Data = newData;
            for(int i=0;i<Items.Count;i++)
            {
                ViewListItem item = Items[i];
                // e.g. 4 items and 2 elements leave items 0 and 1 active with data and hide items
                // 2 and 3; extra elements beyond Items.Count are stored but not shown.
                if(i < newData.Count)
                {
                    item.gameObject.SetActive(true);
                    item.Data = newData[i];
                }
                else 
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }
	
}
