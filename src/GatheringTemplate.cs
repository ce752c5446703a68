/*
 * Combines a header row, a paged list of gathering reports and a trailing load-more row. Show
 * keeps the message type, resets to page 1 and asks MessageProxy for the total in category 1 for
 * that type. ListEndHandler fetches the next page with the same category and type and appends it.
 * Row 0 is the header, rows 1 to Count show contents[index - 1], and row Count + 1 is the
 * load-more row while fewer items are loaded than the total.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using WelveLia;
using GKView;
using UnityEngine;

public class GatheringTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public ListViewItemMoreLoading itemMoreTemplate;
	public MessageHeadItem headItemTemplate;
	public GatheringListItem itemTemplate;

	private List<MessageContentVO> contents;
	private long type;
	private int totalCount;
	private int currentPage = 1;

	public void Awake () {
		this.listView.itemForRowAtIndexPath = this.GetItems;
		this.listView.numOfRows = this.GetTotal;
		this.listView.heightForRowAtIndexPath = this.GetHeight;
	}

	public override void Show (MessageSummaryVO message)
	{
		base.Show(message);

		this.SetTitle(I18n.T("dialogs.message.gathering.title"));
		this.type = message.type;
		this.contents = message.contentList;
		this.currentPage = 1;
		totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(1, type);
		// A null or empty list leaves the list view's position and rows as they were.
		if ( null == this.contents || this.contents.Count == 0) {
		} else {
			this.listView.ResetPosition();
			this.listView.ReloadData();
		}
	}
	
	private IListItem GetItems (GKListView listView, int index)
	{	
		IListItem item = null;
		// Index 0 up to contents.Count covers the header and the entries; anything beyond is the
		// load-more row.
		if (index <= contents.Count) {
			if (index == 0) {
				item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
				if (null == item) {
					item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
				}
				(item as MessageHeadItem).SetData (this.message.headbg);
			} else {
				item = listView.DequeueReusableItem(GatheringListItem.TypeName) as GatheringListItem;
				if (null == item) {
					item = listView.CreateNewItem(itemTemplate) as GatheringListItem;
				}
				(item as GatheringListItem).SetData (contents[index - 1] as GatheringContent);
			}
		} else {
			item = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
			if (null == item) {
				item = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMoreLoading;
				(item as ListViewItemMoreLoading).SetLoadingPositionX(524);
				(item as ListViewItemMoreLoading).panel = this.listView.dragPanel.panel;
				(item as ListViewItemMoreLoading).clickItemHandler += ListEndHandler;
			}
			(item as ListViewItemMoreLoading).state = ListViewItemMoreLoading.State.Normal;
		}
		return item;
	}
	
	/// <summary>
	/// totalCount is re-read with each page, so once the appended list reaches it GetTotal drops
	/// the load-more row.
	/// </summary>
	private void ListEndHandler (object sender, ViewListItem.ItemEventArgs e)
	{
		currentPage++;
		totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(1, type);
		List<MessageContentVO> tmpContents = MessageProxy.Instance.GetMessageListByType(1, type, currentPage);
		this.contents.AddRange(tmpContents);
		listView.ReloadData ();
	}

	private int GetTotal (GKListView listView)
	{
		// Example: 10 loaded of 25 gives 12 rows (header, 10 entries, load-more); 25 of 25 gives
		// 26.
		int count = 0;

		if (this.contents == null)
			count = 0;
		else if (this.contents.Count < totalCount)
			count = this.contents.Count + 2;
		else
			count = this.contents.Count + 1;
		
		return count;
	}
	
	private float GetHeight (GKListView listView, int index)
	{
		// Header uses MessageHeadItem.height, entries 175 and the load-more row 130.
		if (index <= contents.Count) {
			if (index == 0) {
				return MessageHeadItem.height;
			}
			return 175f;
		} else
			return 130f;


	}
	
}
