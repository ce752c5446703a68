/*
 * Lists alliance invitation messages without paging: every entry in the summary's contentList
 * becomes one AllianceListItem of fixed height. New rows are subscribed to view, reject and accept
 * callbacks. View opens the alliance dialog. Reject and accept go through AllianceProxy, then
 * store the returned status both in MessageProxy and on the entry before redrawing.
 */
using System;
using System.Collections.Generic;
using WelveLia;
using GKView;
using UnityEngine;

public class AllianceTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public AllianceListItem itemTemplate;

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
		if (null != this.contents && this.contents.Count == 0) {
		}
		this.listView.ReloadData();
	}
	
	private IListItem GetItems (GKListView listView, int index)
	{	
		IListItem item = null;
		// Handlers are added only when a row is created, so a reused row keeps a single
		// subscription; SetData runs on every call so a recycled row shows its current entry.
		item = listView.DequeueReusableItem(AllianceListItem.TypeName) as AllianceListItem;
		if (null == item) {
			item = listView.CreateNewItem(itemTemplate) as AllianceListItem;
			(item as AllianceListItem).OnViewHandler += OnViewHandler;
			(item as AllianceListItem).OnRejectHandler += OnRejectHandler;
			(item as AllianceListItem).OnAcceptHandler += OnAcceptHandler;
		}
		(item as AllianceListItem).SetData (contents[index] as AllianceContent);
		
		return item;
	}

	/// <summary>
	/// 查看联盟
	/// </summary>
	/// <param name="alliance">Alliance.</param>
	private void OnViewHandler(AllianceContent alliance)
	{
		Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();
		data["id"] = alliance.allianceId;
		data["from"] = 0;
		// The dialog is opened with a data dictionary holding the alliance id and a "from" value
		// of 0.
		GKFrameManager.Instance.Show("alliance_dialog", "alliance_dialog", data, "popbigwindow");
	}

	private void OnRejectHandler(AllianceContent alliance)
	{
		// The status callback writes into the clicked invitation's content entry, and then
		// redraws the list.
		AllianceProxy.Instance.RejectInvite(alliance, status => {
			MessageProxy.Instance.UpdateMessageStatus(alliance.id, alliance.category, alliance.type, status);
			alliance.status = status;
			this.listView.ReloadData();
		});
	}

	private void OnAcceptHandler(AllianceContent alliance)
	{
		// Same flow as OnRejectHandler but through AcceptInvite; the status is applied only when
		// AllianceProxy invokes the callback.
		AllianceProxy.Instance.AcceptInvite(alliance, status => {
			MessageProxy.Instance.UpdateMessageStatus(alliance.id, alliance.category, alliance.type, status);
			alliance.status = status;
			this.listView.ReloadData();
		});
	}

	private int GetTotal (GKListView listView)
	{
		// A null list yields 0 rows, so GetItems is never asked to index into it.
		if (this.contents == null)
			return 0;
		else
			return this.contents.Count;
	}
	
	private float GetHeight (GKListView listView, int index)
	{
			return 196f;
	}
}
