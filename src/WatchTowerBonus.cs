/*
 * Popup that lists bonus property ids as rows of a GKListView. Awake links the list's row count
 * and row factory to propList, so Show sets propList before ReloadData. Tapping the mask runs the
 * optional callback from SetAttr and then hides the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;
using GKView;

public class WatchTowerBonus : MonoBehaviour {
	public UILabel lblTitle;
	public Action callback;
	public GKListView listView;
	public WatchTowerBonusItem lblTemplate;
	private List<int> propList;

	void Awake() {
		lblTitle.text = I18n.T("dialogs.report.bonusdetails.title");
		listView.itemForRowAtIndexPath = new GKListView.GetItem(ItemForRowAtIndexPath);
		listView.numOfRows = new GKListView.NumOfRows(GetTotalNum);
	}

	private IListItem ItemForRowAtIndexPath(GKListView listView, int index) {
		// Reuses a row queued under this key, or creates one from the template when none is free.
		var item = listView.DequeueReusableItem("watchTower_lblTemplate") as WatchTowerBonusItem;
		if (item == null) {
			item = listView.CreateNewItem(lblTemplate) as WatchTowerBonusItem;
		}
		item.SetData(propList[index]);
		return item;
	}

	private int GetTotalNum(GKListView listView) {
		return propList.Count;
	}

	public void SetAttr(Action callback) {
		this.callback = callback;
	}

	//be binded to mask
	public void OnClickMask() {
		if (callback != null) {
			callback.Invoke();
		}
		Hide();
	}

	public void Show(List<int> propIDs) {
		gameObject.SetActive(true);
		propList = propIDs;
		listView.ReloadData();
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
