/*
 * Lists rally-cancel notices with one row per content entry and no header row. Every row comes
 * from a single reusable item template.
 */
using UnityEngine;

using System.Collections.Generic;

using WelveLia;

using SELSAVIO;
using SELSAVIO.MVC;

public class RallyCancelTemplate : BaseMessageContentTemplate
{
	public GKListView listView;
    public RallyCancelListItem itemTemplate;
	
	List<MessageContentVO> contents;
	
	public void Awake()
	{
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
	} 
	public override void Show(MessageSummaryVO message)
	{
		base.Show(message);
		
		SetTitle(message.summaryTitle);
		
		contents = message.contentList;
		
		listView.ReloadData();
	} 
	
	/// <summary>
	/// Row index maps straight to contents, and each row, new or reused, gets its
	/// RallyDismissContent set.
	/// </summary>
	IListItem GetItems(GKListView listView, int index)
	{
		IListItem item = null;
			
		item = listView.DequeueReusableItem(RallyCancelListItem.TypeName) as RallyCancelListItem;
		if (item == null)
		{
			item = listView.CreateNewItem (itemTemplate) as RallyCancelListItem;
		}
		(item as RallyCancelListItem).SetData( contents[index] as RallyDismissContent);
		return item;
	}
	int GetTotal(GKListView listView)
	{
		// A null contents list gives zero rows.
		return contents == null ? 0 : contents.Count;
	}
	
	float GetHeight(GKListView listView, int index)
	{
		return 196;
	}
}
