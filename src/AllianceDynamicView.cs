/*
 * Shows the alliance feed as a paged GKListView whose final row is a "load more" item while
 * entries remain on the server. Show replaces the list and total and reloads, but only while this
 * object is active. Tapping the extra row sends "DynLoadMore" upward with type 5, a page number
 * and the row's GameObject.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using GKView;

public class AllianceDynamicView : MonoBehaviour
{
	public GKListView listView;
	public AllianceDynamicViewItem dynamicItemPrefab;
	public ListViewItemMore itemMoreTemplate;

	public List<ChatVO> msgList = new List<ChatVO>();	//动态列表
	public int totalMsg = 0;//动态总条数
	/// <summary>
	/// Page size used by GetPage.
	/// </summary>
	const int Limit = 10;	//一次一页

	void Awake()
	{
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
	}

	public void Show(List<ChatVO> list, int total)
	{
		if (this.gameObject.activeSelf)
		{
			msgList = list;
			totalMsg = total;
			listView.ReloadData();
		}
	}

	private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		var count = msgList.Count;
		if (index < count)
		{
			var listItem = listView.DequeueReusableItem(AllianceDynamicViewItem.TypeName) as ViewListItem;
			if (listItem == null)
			{
				listItem = listView.CreateNewItem(dynamicItemPrefab) as AllianceDynamicViewItem;
			}
			listItem.Data = msgList[index];
			return listItem;
		}
		else
		{
			// The template is switched on only while a row is dequeued or cloned from it, then
			// switched off again.
			itemMoreTemplate.gameObject.SetActive(true);
			ListViewItemMore item = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;
			if (item == null)
			{
				item = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMore;

				// The click handler is attached only to newly created rows, so reused rows do not
				// gain duplicate subscriptions.
				item.clickItemHandler += OnClickLoadMoreHandler;
			}

			item.state = ListViewItemMore.State.Normal;
			itemMoreTemplate.gameObject.SetActive(false);
			return item;
		}
	}
	void OnClickLoadMoreHandler(object sender, ViewListItem.ItemEventArgs e)
	{
		if (msgList.Count >= totalMsg)
		{
			return;
		}
		else
		{
			SendMessageUpwards("DynLoadMore", new object[]{5, GetPage(), ((ListViewItemMore)sender).gameObject});
		}
	}

	//计算下一页的页码
	public int GetPage()
	{
		// With 35 total and 10 loaded, (35 - 10) / 10 = 2.5 rounds up to page 3.
		return Mathf.CeilToInt((float)(totalMsg - msgList.Count) / Limit);
	}

	private int GetTotalNum(GKListView listView)
	{
		// Everything loaded gives one row per message. More available with some loaded gives one
		// extra load-more row. A non-zero total with nothing loaded gives 0 rows.
		if (totalMsg <= msgList.Count)
		{
			return msgList.Count;
		}
		else if(totalMsg != 0 && msgList.Count != 0)
		{
			return msgList.Count + 1;
		}
		return 0;
	}
}
