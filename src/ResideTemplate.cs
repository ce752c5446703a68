using UnityEngine;

using System.Collections.Generic;

using WelveLia;

using SELSAVIO;
using SELSAVIO.MVC;

/// <summary>
/// Relocation report view: header row at index 0, relocation entries after it at index - 1.
/// </summary>
public class ResideTemplate : BaseMessageContentTemplate
{
	public GKListView listView;
	
	public MessageHeadItem headItemTemplate;
	
	public ResideListItem itemTemplate;
	
	List<MessageContentVO> resideList;
	
	/// <summary>
	/// Starting row height, used until a row reports its own height.
	/// </summary>
	private int itemHeight = 310;
	
	/// <summary>
	/// Measured height of each relocation row by its index.
	/// </summary>
	private Dictionary<int, int> itemHeights = new Dictionary<int, int>();
	
	public void Awake()
	{
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;
	} 
	public override void Show(MessageSummaryVO message)
	{
		base.Show(message);
		
		SetTitle(message.summaryTitle);
		resideList = message.contentList;
		
		listView.ReloadData();
	} 
	
	IListItem GetItems(GKListView listView, int index)
	{
		IListItem item = null;
		
		if(index == 0)
		{
			//head
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (item == null)
			{
				item = listView.CreateNewItem (headItemTemplate) as MessageHeadItem;
			}
			
			(item as MessageHeadItem).SetData(message.headbg);
		}
		else
		{
			item = listView.DequeueReusableItem(ResideListItem.TypeName) as ResideListItem;
			if (item == null)
			{
				// Height handler is set only when a row is created, not on reuse.
				item = listView.CreateNewItem (itemTemplate) as ResideListItem;
				
				(item as ResideListItem).OnHeightChange += height => ChangeHeight(item.ItemIndex, height);
			}
			
			(item as ResideListItem).SetData(resideList[index - 1] as ResideContent);
		}
		return item;
	}
	
	int GetTotal(GKListView listView)
	{
		return resideList == null ? 1 : resideList.Count + 1;
	}
	
	/// <summary>
	/// Each relocation row keeps the height it reported; the reload picks it up.
	/// </summary>
	void ChangeHeight(int index, int height)
	{
		int oldHeight;
		if (itemHeights.TryGetValue(index, out oldHeight) && oldHeight == height)
			return;
		itemHeights[index] = height;
		listView.ReloadData();
	}
	
	float GetHeight(GKListView listView, int index)
	{
		if(index == 0)
			return MessageHeadItem.height;
		
		int height;
		return itemHeights.TryGetValue(index, out height) ? height : itemHeight;
	}
}
