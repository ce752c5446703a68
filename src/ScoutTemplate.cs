using UnityEngine;

using System.Collections.Generic;

using WelveLia;

using SELSAVIO;
using SELSAVIO.MVC;

/// <summary>
/// Scout report view: header at row 0, scout entries at index - 1.
/// </summary>
public class ScoutTemplate : BaseMessageContentTemplate
{
	public GKListView listView;
	
	public MessageHeadItem headItemTemplate;
	
	public ScoutListItem itemTemplate;
	
	List<MessageContentVO> scoutList;
	
	/// <summary>
	/// Starting height until a scout row reports its measured height.
	/// </summary>
	private int itemHeight = 1456;
	
	/// <summary>
	/// Measured height of each scout row by its index.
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
		
		scoutList = message.contentList;
		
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
				// The header background is set only when the header row is created, not on reuse.
				item = listView.CreateNewItem (headItemTemplate) as MessageHeadItem;
				(item as MessageHeadItem).SetData(message.headbg);
			}
			
		}
		else
		{
			item = listView.DequeueReusableItem(ScoutListItem.TypeName) as ScoutListItem;
			if (item == null)
			{
				// The height handler is bound only on creation; the data is set on reuse too.
				item = listView.CreateNewItem (itemTemplate) as ScoutListItem;
				
				(item as ScoutListItem).OnHeightChange += height => ChangeHeight(item.ItemIndex, height);
			}
			
			(item as ScoutListItem).SetData((scoutList[index - 1] as ScoutContent));
		}
		return item;
	}
	
	int GetTotal(GKListView listView)
	{
		return scoutList == null ? 1 : scoutList.Count + 1;
	}
	
	void ChangeHeight(int index, int height)
	{
		itemHeights[index] = height;
		listView.ReloadData();
	}
	/// <summary>
	/// Each scout row's measured height plus 100 of spacing; the header uses its own fixed
	/// height.
	/// </summary>
	float GetHeight(GKListView listView, int index)
	{
		if(index == 0)
			return MessageHeadItem.height;
		
		int height;
		return (itemHeights.TryGetValue(index, out height) ? height : itemHeight) + 100;
	}
}
