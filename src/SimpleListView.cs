/*
 * Paged list view on BaseListView that keeps all loaded items in one flat list and lays them out
 * in rows of NumColumns. AddItemsPage appends a page, counts it, records the server total and
 * calls Refresh. Refresh shrinks the panel's clip region to end at the last item, capped at the
 * size read in Awake, and turns dragging off while everything fits. While fewer items are loaded
 * than the server total, one extra more row follows the items, and clicking it raises OnLoadMore
 * with the number of pages loaded so far.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleListView : BaseListView 
{
	public ListViewItemMore ItemMoreTemplate;

	public event Action<int> OnLoadMore;
	
	public IList ListData
	{
		// Returns a new list each time, so callers cannot change the stored items through it.
		get{return new List<object>(listData);}
	}

	private List<object> listData = new List<object>();

	public int NumColumns = 1;

	[HideInInspector]
	public int TotalNumItemsOnServer = -1;
	
	private UIPanel Panel 
	{
		get { return listView.dragPanel.GetComponent<UIPanel>(); }
	}
	private float originalSize;
	public override void Awake() 
	{
		base.Awake();
		originalSize = Panel.baseClipRegion.w;
		listView.dragPanel.disableDragIfFits = true;
		Refresh(false);
	}
	
	private int numLoadedPages;
	public int NumLoadedPages
	{
		get{return numLoadedPages;}
	}
	
	public virtual void AddItemsPage(IList items, int totalNumItemsOnServer)
	{
		listData.AddRange(items.Cast<object>());
		numLoadedPages++;
		TotalNumItemsOnServer = totalNumItemsOnServer;
		Refresh(true);
	}
	
	private void SetClippingLength(float length)
	{
		var panelRect = Panel.baseClipRegion;
		panelRect.w = length;
		// Setting the centre to minus half the length keeps the clip region's top edge at zero as
		// the length changes.
		panelRect.y = -length/2;
		Panel.baseClipRegion = panelRect;
		listView.dragPanel.InvalidateBounds();
	}

	public void AddItemsPage(IList items)
	{
		AddItemsPage(items, TotalNumItemsOnServer);
	}

	public void ClearList()
	{
		listData.Clear();
		numLoadedPages = 0;
		Refresh(true);
	}
	
	private void Refresh(bool callClearDataMethod = true) 
	{
		if (callClearDataMethod)
		{
			clearData();
		}
		
		setEmptyWarning();
		if (listData.Count == 0)
		{
			SetClippingLength (originalSize);
		}
		else
		{
			var itemList = listView.ItemList;
			
			var lastItemTransform = (itemList[itemList.Count-1] as Component).transform;
			
			// Example: a last item whose bottom is at y -300 with originalSize 500 gives a clip
			// length of 300, so the panel shrinks to 300 and dragging stays off.
			float clipLength = Mathf.Abs(NGUIMath.CalculateRelativeWidgetBounds(Panel.transform, lastItemTransform).min.y);
			clipLength = Mathf.Min(clipLength, originalSize);
			
			SetClippingLength(clipLength);
			
			listView.dragPanel.enabled = clipLength >= originalSize;
		}
	}
	
	public override void setEmptyWarning()
	{
		if (emptyWarning != null)
		{	
			emptyWarning.SetActive(listData.Count == 0);
		}
	}

	public event Action<object> OnClickListItem;
	public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index) 
	{
		ViewListItem item;
		if (index < NumItemsRows)
		{
			item = base.ItemForRowAtIndexPath(listView, index);
			// With NumColumns 3, row 2 starts at item 6 and takes items 6 to 8 where they exist.
			int realIndex = index * NumColumns;
			var itemData = listData[realIndex];
			
			if (NumColumns > 1 && !(item is SimpleListItemsRow))
			{
				Debug.LogWarning("SimpleList is set up for more than one column but item instance is not a SimpleListItemsRow. Single column mode enforced.");
			}
			
			if (item is SimpleListItemsRow)
			{
				// A row template receives up to NumColumns entries, fewer when the list runs out.
				itemData = new List<object>() { itemData };
				for (int i = 1; i < NumColumns && realIndex+i < listData.Count; i++)
				{
					(itemData as List<object>).Add(listData[realIndex+i]);
				}
			}
			
			item.Data = itemData;
		}
		else
		{
			var moreItem = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;
			if (moreItem == null)
			{
				moreItem = listView.CreateNewItem(ItemMoreTemplate) as ListViewItemMore;
				moreItem.clickItemHandler += (sender, e)=> {
					if (OnLoadMore != null)
					{
						OnLoadMore(numLoadedPages);
					}
				};
			}
			
			moreItem.state = ListViewItemMore.State.Normal;
			
			item = moreItem;
		}
		return item;
	}
	
	private void OnClickListItemMessage(object itemData)
	{
		if (OnClickListItem != null)
		{
			OnClickListItem(itemData);
		}
	}
	
	protected override int GetTotalNum (GKListView listView) 
	{
		var numRows = NumItemsRows;
		// Example: 25 items loaded of 40 on the server in three columns give 9 rows plus the more
		// row, so 10.
		int showMoreItem = (listData != null && TotalNumItemsOnServer > 0 && listData.Count < TotalNumItemsOnServer)?1:0;
		return numRows + showMoreItem;
	}

	protected virtual int NumItemsRows
	{
		get { return listData != null ? (int)Mathf.Ceil(listData.Count / (float)NumColumns) : 0;}
	}
}
