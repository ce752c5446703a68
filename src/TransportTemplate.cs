/*
 * Shows a transport message as a header row followed by one row per transport entry. Row views,
 * row count and heights reach the list view through the callbacks set in Awake.
 */
using UnityEngine;

using System.Collections.Generic;

using WelveLia;

using SELSAVIO;
using SELSAVIO.MVC;

public class TransportTemplate : BaseMessageContentTemplate
{
	public GKListView listView;
	
	public MessageHeadItem headItemTemplate;
	
	public TransportListItem itemTemplate;
	
	List<MessageContentVO> transportList;
	
	public void Awake()
	{
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;
	} 
	public override void Show(MessageSummaryVO message)
	{
		base.Show(message);
		
		SetTitle(message.title);
		
		transportList = message.contentList;
		
		listView.ReloadData();
	} 
	
	/// <summary>
	/// Row 0 is the header, showing the message's header background. Row n shows transportList[n -
	/// 1], whether the row is new or reused.
	/// </summary>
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
			item = listView.DequeueReusableItem(TransportListItem.TypeName) as TransportListItem;
			if (item == null)
			{
				item = listView.CreateNewItem (itemTemplate) as TransportListItem;
			}
			(item as TransportListItem).SetData((transportList[index - 1] as TransportContent));
		}
		return item;
	}
	int GetTotal(GKListView listView)
	{
		// A null list still gives the header row.
		return transportList == null ? 1 : transportList.Count + 1;
	}
	
	float GetHeight(GKListView listView, int index)
	{
		if(index == 0)
			return MessageHeadItem.height;
		
		// Every entry row below the header has a fixed height of 400.
		return 400;
	}
}
