/*
 * Shows map-tower reports as a header row, a paged list of entries and a trailing load-more row,
 * titled from message.title. Show stores the type, resets to page 1 and reads the category-1 total
 * for that type. ListEndHandler appends each further page and reloads. Row 0 is the header, rows 1
 * to Count show contents[index - 1], and row Count + 1 loads more while fewer items are loaded
 * than the total.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using WelveLia;
using GKView;
using UnityEngine;

public class MapTowerTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public ListViewItemMoreLoading itemMoreTemplate;
	public MessageHeadItem headItemTemplate;
	public MapTowerListItem itemTemplate;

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

		this.SetTitle(message.title);
		this.type = message.type;
		this.contents = message.contentList;
		this.currentPage = 1;
		totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(1, type);
		// With a null or empty list, neither ResetPosition nor ReloadData is called.
		if ( null == this.contents || this.contents.Count == 0) {
		} else {
			this.listView.ResetPosition();
			this.listView.ReloadData();
		}
	}
	
	private IListItem GetItems (GKListView listView, int index)
	{	
		IListItem item = null;
		// Up to contents.Count the index is the header or an entry; the only index past that is
		// the load-more row GetTotal adds.
		if (index <= contents.Count) {
			if (index == 0) {
				item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
				if (null == item) {
					item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
				}
				(item as MessageHeadItem).SetData (this.message.headbg);
			} else {
				item = listView.DequeueReusableItem(MapTowerListItem.TypeName) as MapTowerListItem;
				if (null == item) {
					item = listView.CreateNewItem(itemTemplate) as MapTowerListItem;
				}
				(item as MapTowerListItem).SetData (contents[index - 1] as MapTowerContent);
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
	
	private void ListEndHandler (object sender, ViewListItem.ItemEventArgs e)
	{
		// The page number advances before the fetch, so the first click asks for page 2 after
		// Show's page 1.
		currentPage++;
		totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(1, type);
		List<MessageContentVO> tmpContents = MessageProxy.Instance.GetMessageListByType(1, type, currentPage);
		this.contents.AddRange(tmpContents);
		listView.ReloadData ();
	}

	private int GetTotal (GKListView listView)
	{
		// Example: 40 loaded of 50 gives 42 rows; 50 of 50 gives 51, with no load-more row.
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
		// Heights follow the same split as GetItems: header MessageHeadItem.height, entry 175,
		// load-more 130.
		if (index <= contents.Count) {
			if (index == 0) {
				return MessageHeadItem.height;
			}
			return 175f;
		} else
			return 130f;
	}
	
}
