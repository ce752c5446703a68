/*
 * Builds a two-tab page in initData, instantiating the troop list (tab 1) and the trap list (tab
 * 2) from prefabs. It takes over the tab bar's ToggleSelected event so that its own handler opens
 * the right page. OnDestroy unhooks that handler and destroys both instantiated pages.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;

[ContentID("city_troop_navigation")]
[RegisterAttribute(typeof(CityTroopInfoNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))] 
public class CityTroopInfoNavigation : GKContent
{
	
	public TabPanel tabPage;

	public CityTroopInfoView troopInfoPrefab;
	public CityTrapInfoView trapInfoPrefab;

	private CityTroopInfoView troopInfo;
	private CityTrapInfoView trapInfo;

	private int currentIndex;

	public void initData()
	{
		troopInfo = GameObject.Instantiate (troopInfoPrefab) as CityTroopInfoView;
		if (troopInfo != null) {
			troopInfo.tab = 1;
			tabPage.AddPage (troopInfo.tab.ToString(), I18n.T("common.mytroop"), troopInfo.gameObject);
			troopInfo.gameObject.transform.Reset();
		}
		
		trapInfo = GameObject.Instantiate (trapInfoPrefab) as CityTrapInfoView;
		if (trapInfo != null) {
			trapInfo.tab = 2;
			tabPage.AddPage (trapInfo.tab.ToString(), I18n.T("common.mytrap"), trapInfo.gameObject);
			trapInfo.gameObject.transform.Reset();
			// Only the troop page starts visible; the trap page stays hidden until its tab is
			// chosen.
			trapInfo.gameObject.SetActive(false);
		}
		tabPage.tab.setColorButtonColor (0);
		tabPage.DrawLayout();
		// The tab panel's own handler is removed so that only Tab_ToggleSelected opens pages.
		tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
		tabPage.tab.ToggleSelected += Tab_ToggleSelected;
		// Starting at -1 keeps the first selection from being skipped as a repeat of the current
		// index.
		currentIndex = -1;
	}

	public void Tab_ToggleSelected(int index,string id)
	{
		if (currentIndex == index)
			return;
		currentIndex = index;
		int _id = Convert.ToInt32(id);

		// The tab id string picks the page, "1" for troops. Any id other than troopInfo.tab opens
		// the trap page.
		if (_id == troopInfo.tab) {
			tabPage.OpenPageAt (index, troopInfo.gameObject);
		} else {
			tabPage.OpenPageAt(index,trapInfo.gameObject);
		}
	}

	public void OnDestroy()
	{
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
		// Both pages were instantiated here, so they are destroyed here along with this content.
		GameObject.Destroy (troopInfo.gameObject);
		GameObject.Destroy (trapInfo.gameObject);
	}
}
