/*
 * Shows a scout-report message as a list whose row 0 is a header built from the message's headbg,
 * followed by one BeScoutListItem per content entry. Rows are shifted by one, so row i shows
 * contents[i - 1].
 */
using System.Collections.Generic;
using SELSAVIO.I18N;
using WelveLia;
using GKView;
using UnityEngine;

public class BeScoutTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public BeScoutListItem itemTemplate;

	private List<MessageContentVO> contents;

	public void Awake () {
		this.listView.itemForRowAtIndexPath = this.GetItems;
		this.listView.numOfRows = this.GetTotal;
		this.listView.heightForRowAtIndexPath = this.GetHeight;
	}

	public override void Show (MessageSummaryVO message)
	{
		base.Show(message);

		this.SetTitle(message.summaryTitle);
		this.contents = message.contentList;
		if ( null != this.contents && this.contents.Count == 0) {
		}
		this.listView.ReloadData();
	}
	
	private IListItem GetItems (GKListView listView, int index)
	{	
		IListItem item = null;
		if (index == 0) {
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (null == item) {
				item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
			}
			(item as MessageHeadItem).SetData (this.message.headbg);
		} else {
			item = listView.DequeueReusableItem(BeScoutListItem.TypeName) as BeScoutListItem;
			if (null == item) {
				item = listView.CreateNewItem(itemTemplate) as BeScoutListItem;
			}
			(item as BeScoutListItem).SetData (contents[index - 1] as BeScoutContent);
		}
		return item;
	}
	
	private int GetTotal (GKListView listView)
	{
		// The header is always counted, so a null list still shows one header row; for example, 3
		// entries give 4 rows.
		if (this.contents == null)
			return 1;
		else
			return this.contents.Count + 1;
	}
	
	private float GetHeight (GKListView listView, int index)
	{
		// The header takes MessageHeadItem.height; every entry row is 196.
		if (index == 0) {
			return MessageHeadItem.height;
		} else {
			return 196f;
		}
	}
	
}
