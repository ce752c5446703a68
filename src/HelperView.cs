/*
 * Shows the list of helper workers together with an overall busy/total ratio. Awake connects
 * GKListView to GetItem and GetTotal, which the list view uses to pull its rows. UpdateData stores
 * the list, refreshes the summary and reloads the rows. Goto receives requests sent upward from
 * row items and passes them to GotoHandler, which HelperViewMediator subscribes to.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;
using System;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.RegisterAttribute(typeof(HelperViewMediator))]
[ContentID("help_content")]
public class HelperView : GKContent 
{
	public Action<GKView.HelperVO> GotoHandler;

	public UISlider buffPercent;
	public UILabel helperRatio;
	public UILabel helperDesc;

	public GKListView listView;
	public HelperViewItem helperItemPrefab;

	private List<GKView.HelperVO> helpList;

	void Awake()
	{
		listView.itemForRowAtIndexPath = GetItem;
		listView.numOfRows = GetTotal;
		helperDesc.text = I18n.T("dialog.helper.desc");
	}	

	public void RefreshUI()
	{
		int busy = 0;
		int sum = 0;
		// helpList must be set before this runs; UpdateData sets it first.
		foreach(var vo in helpList)
		{
			busy += vo.busyCount;
			sum += vo.totalCount;
		}

		helperRatio.text = string.Format("{0}/{1}",busy,sum);
		// Example: 3 busy out of 4 total gives the label "3/4" and a slider value of 0.75.
		buffPercent.value = busy*1f/sum;
	}

	public void UpdateData(List<GKView.HelperVO> list)
	{
		helpList = list;
		RefreshUI();
		listView.ReloadData();
	}

	public void Goto(GKView.HelperVO vo)
	{
		if (GotoHandler != null)
			GotoHandler(vo);
	}

	private IListItem GetItem(GKListView listView, int index)
	{
		// A pooled item of this type is reused when one is available; otherwise a new one is
		// created from the prefab.
		HelperViewItem item = listView.DequeueReusableItem(HelperViewItem.TypeName) as HelperViewItem;
		if (item == null)
			item = listView.CreateNewItem(helperItemPrefab) as HelperViewItem;
		item.SetData(helpList[index]);
		return item;
	}
	
	private int GetTotal(GKListView listView)
	{
		return helpList.Count;
	}
}
