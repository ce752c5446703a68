/*
 * Displays the payment activity log as a recycled list. Show picks the description text by event
 * type and raises RequestData with the activity id. The mediator fetches the log and later hands
 * it to UpdateList, which stores it and reloads the list. The list view then pulls row count,
 * heights and items from the stored list through the callbacks wired in Awake.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator)), Register(typeof(ActivityTabLogViewMediator))]
public class ActivityTabLogView : MonoBehaviour
{
	public GKListView listView;

	public UILabel lblDesc;

	public ActivityLogItem logItem;

	public UISprite empty;

	private List<WelveLia.Activity_PaymentLogVO> logList;

	/// <summary>
	/// Raised by Show; the mediator subscribes to it to start the network request.
	/// </summary>
	public event Action<long> RequestData;

	private void Awake()
	{
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.ItemForRowAtIndexPath);
		this.listView.numOfRows = new GKListView.NumOfRows(this.GetTotalNum);
		this.listView.heightForRowAtIndexPath = new GKListView.ItemHeight(this.GetHeight);
	}

	public void Show(GKView.Activity_PaymentDataVO vo)
	{
		if (vo.info.event_type == 1)
		{
			this.lblDesc.text = I18N.I18n.T("event.tab.view.log.desc", null);
		}
		else if (vo.info.event_type == 2)
		{
			this.lblDesc.text = I18N.I18n.T("event.tab.view.log.alliance.desc", null);
		}
		if (this.RequestData != null)
		{
			this.RequestData(vo.id);
		}
	}

	public void UpdateList(List<WelveLia.Activity_PaymentLogVO> list)
	{
		// The empty-state sprite shows only when the list has no entries.
		this.empty.gameObject.SetActive((list.Count <= 0) ? true : false);
		this.logList = list;
		this.listView.ReloadData();
	}

	public void ResetScrollPos()
	{
		this.listView.ResetPosition();
	}

	private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		// Reuses an off-screen item of the same type when one is available, and creates one from
		// the logItem template otherwise.
		IListItem item = listView.DequeueReusableItem(ActivityLogItem.TypeName);
		if (item == null)
		{
			item = (listView.CreateNewItem(this.logItem) as ActivityLogItem);
		}
		item.Data = this.logList[index];
		return item;
	}

	private int GetTotalNum(GKListView listView)
	{
		return this.logList.Count;
	}

	private float GetHeight(GKListView listView, int index)
	{
		return this.logItem.getHeight(this.logList[index]);
	}
}
