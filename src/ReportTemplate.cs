/*
 * Shows a battle report as a list: a header row, then one row per report entry. Report rows send
 * their height back through OnHeightChange, which stores it and reloads the list so GetHeight
 * picks it up.
 */
using UnityEngine;

using System.Collections.Generic;

using WelveLia;

using SELSAVIO;
using SELSAVIO.MVC;

public class ReportTemplate : BaseMessageContentTemplate
{
	public GKListView listView;
	
	public MessageHeadItem headItemTemplate;
	
	public ReportListItem itemTemplate;
	
	List<MessageContentVO> reportList;
	
	private int itemHeight = 730;
	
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
		
		reportList = message.contentList;
		
		listView.ReloadData();
	} 
	
	/// <summary>
	/// Row 0 is the header, and row n shows reportList[n - 1].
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
			item = listView.DequeueReusableItem(ReportListItem.TypeName) as ReportListItem;
			if (item == null)
			{
				// The height handler is set only on creation; the data is set on reuse too.
				item = listView.CreateNewItem (itemTemplate) as ReportListItem;
				
				(item as ReportListItem).OnHeightChange += ChangeHeight;
			}
			
			(item as ReportListItem).SetData((reportList[index - 1] as ReportContent),(reportList[index - 1] as ReportContent).isAttacker);
		}
		return item;
	}
	
	
	void ChangeHeight(int height)
	{
		// All report rows share one height, so the last row to report sets it for every row.
		itemHeight = height;
		listView.ReloadData();
	}
	int GetTotal(GKListView listView)
	{
		// The header row is always counted, so a null list still gives one row.
		return reportList == null ? 1 : reportList.Count + 1;
	}
	
	float GetHeight(GKListView listView, int index)
	{
		if(index == 0)
			return MessageHeadItem.height;
		
		
		PvPReportTypeConstants eventType = (reportList[index - 1] as ReportContent).GetPvPReportType();
		
		// Completely failed attacks and failed protection use a fixed height of 300. Other rows
		// use the shared height plus 23, which is 753 with the starting value of 730.
		if(eventType == PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY ||
           eventType == PvPReportTypeConstants.PROTECTION_FAILED)
		{
			return 300;
		}
		
		return itemHeight + 23;
	}
}
