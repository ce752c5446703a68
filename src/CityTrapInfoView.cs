/*
 * Lists the player's traps with totals for trap count and capacity. initData sets the localized
 * headings once, then setDatas rebuilds datas from CityProxy and reloads the list.
 * ItemForRowAtIndexPath fills each row, and clickTrapDismiss receives a row's dismiss message and
 * opens the dismiss window.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;

[ContentID("city_trap_info_view")]
[RegisterAttribute(typeof(CityTrapInfoViewMediator))]
[RequireComponent(typeof(__RegisterMediator))] 
public class CityTrapInfoView : BaseListView
{
	public UILabel overviewLabel;
	public UILabel totalTrapsLabel;
	public UILabel trapCapacityLabel;
	
	public UILabel total_traps;
	public UILabel trap_capacity;

	public int tab { get; set; }

	public void Awake()
	{
		base.Awake ();
		datas = new List<WelveLiaVO>();
	}
	
	public void initData()
	{
		initUI ();

		// isInitUI keeps the headings from being rewritten on every later initData.
		if (!isInitUI) {
			isInitUI=true;
			overviewLabel.text = I18n.T ("common.overview");
			totalTrapsLabel.text = I18n.T ("common.totaltraps");
			trapCapacityLabel.text = I18n.T ("common.trap.capacity");
		}


		setDatas ();
	}

	public void setDatas()
	{
		if (datas.Count > 0) {
			// datas is cleared and refilled on each call, so repeated refreshes do not duplicate
			// rows.
			datas.Clear();
		}
		
		List<TroopVO> list = CityProxy.Instance.City.FIndPalyerTraps();
		foreach (TroopVO trapVO in list)
		{
			datas.Add (trapVO);
		}
		
		total_traps.text = CityProxy.Instance.getTotalCityTrap().FormatWithComma();
		// The capacity is converted to an int before it is formatted.
		trap_capacity.text = Convert.ToInt32(CityProxy.Instance.getTotalTrapCapacity()).FormatWithComma();
		
		// The empty warning and the reload run after datas is filled, so both see the new count.
		setEmptyWarning();
		listView.ReloadData();
	}

	public override ViewListItem ItemForRowAtIndexPath(GKListView listView , int index)
	{
		CityTrapInfoItem item = base.ItemForRowAtIndexPath(listView, index) as CityTrapInfoItem;
		item.initData(datas[index] as TroopVO);
		return item;
	}

	public void clickItem(string id)
	{
		Debug.Log ("-----Click item: " + id);
	}
	
	public void clickTrapDismiss(TroopVO troopVO)
	{
		// The id matches DismissTroopWindow's ContentID, and the clicked TroopVO goes along as its
		// data.
		QuickWindow.instance.Show("dismisstroop_content",troopVO);
	}

}
