/*
 * Shows alliance-wide messages as a paged list with a trailing "more" row. Show takes the first
 * page from the summary and asks MessageProxy for the total count under category 7, type 12. While
 * fewer items are loaded than that total, GetTotal adds one extra row, and GetItems fills it with
 * a loading item. Clicking that item runs ListEndHandler, which fetches and appends the next page.
 * Awake must wire the three list callbacks before Show reloads the list.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using WelveLia;
using GKView;
using UnityEngine;

public class AllianceMessageToAllTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public AllianceMessageToAllListItem itemTemplate;
	public ListViewItemMoreLoading itemMoreTemplate;

	private List<MessageContentVO> contents;

	private int totalCount;
	/// <summary>
	/// Starts at 1 because the summary's contentList counts as page 1; ListEndHandler increments
	/// before fetching, so the first click requests page 2.
	/// </summary>
	private int currentPage = 1;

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
		this.currentPage = 1;
		totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(7, 12L);
		// A null or empty list skips both ResetPosition and ReloadData.
		if (null == this.contents || this.contents.Count == 0) {
		} else {
			this.listView.ResetPosition();
			this.listView.ReloadData();
		}
	}
	
	private IListItem GetItems (GKListView listView, int index)
	{	
		IListItem item = null;
			// Indexes below contents.Count are message rows; GetTotal yields at most one index
			// beyond them, which becomes the load-more row.
			if (index < contents.Count) {
				item = listView.DequeueReusableItem(AllianceMessageToAllListItem.TypeName) as AllianceMessageToAllListItem;
				if (null == item) {
					item = listView.CreateNewItem(itemTemplate) as AllianceMessageToAllListItem;
				}
				(item as AllianceMessageToAllListItem).SetData (contents[index] as PrivateContent);
			} else {
				item = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
				// Setup and the ListEndHandler subscription happen only when an item is created,
				// so a reused loading item is not subscribed twice; its state is reset to Normal
				// on every call.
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
	
	private void ListEndHandler (object sender, ViewListItem.ItemEventArgs e)
	{
		currentPage++;
		totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(7, 12L);
		List<MessageContentVO> tmpContents = MessageProxy.Instance.GetMessageListByType(7, 12L, currentPage);
		this.contents.AddRange(tmpContents);
		listView.ReloadData ();
	}

	private int GetTotal (GKListView listView)
	{
		// Example: 20 loaded of a total of 35 gives 21 rows (20 messages plus load-more); 35 of 35
		// gives 35 rows.
		int count = 0;

		if (this.contents == null)
			count = 0;
		else if (this.contents.Count < totalCount)
			count = this.contents.Count + 1;
		else
			count = this.contents.Count;
		
		return count;
	}
	
	private float GetHeight (GKListView listView, int index)
	{
		return 200f;
	}
	
}
