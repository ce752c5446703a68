/*
 * Pages through a list of troops. The list view shows each troop's description, while one shared
 * TroopGroup and TroopInfoPage show the focused troop's image and stats, and the window title
 * shows its name. currentIndex is the shared state. It changes on drag end, on the left and right
 * buttons and on page-dot clicks, and each change refocuses the list and refreshes the shared
 * panels and dots. SetData must come first, because everything else indexes troops with
 * currentIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using WelveLia;
using System;

[ContentID("troopinfo"), SELSAVIO.MVC.RegisterAttribute(typeof(TroopInfoMediator)), RequireComponent(typeof(__RegisterMediator))] public class TroopInfo : GKContent
{
   
	public GKListView listView;
	public TroopInfoItem itemTemplate;
	public TroopGroup group;
	public TroopInfoPage troopInfo;
	public UISprite[] points;
	/// <summary>
	/// Index into troops. Every lookup assumes it lies between 0 and Count-1.
	/// </summary>
	private int currentIndex; 
	private List<WelveLia.TroopVO> troops = new List<WelveLia.TroopVO>();
	
	public void Awake() {
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.onListViewDragBegin = HandleOnDragBegin;
		listView.onListViewDragFinished = HandleOnFinished;
		listView.onMoveFinished = OnFinished;
	}

	public void SetData(List<WelveLia.TroopVO> troops, int curretIndex){
		this.troops = troops;
		currentIndex = curretIndex;
		listView.ReloadData();
		UpdateData(true);
		ShowMask();
	}

	/// <summary>
	/// SetData passes true so the first focus jumps without animation.
	/// </summary>
	private void UpdateData (bool instant = false) {
		WelveLia.TroopVO vo = troops[currentIndex];
		group.SetData(vo);
		troopInfo.SetData(vo);
		window.head.title = vo.name;
		listView.Focus(currentIndex,0.5f, instant); 
		UpdateLight();
	}

	private void UpdateLight()
	{
		// Dots are matched by position. Dots past the last troop stay off, and troops beyond the
		// dot count have no dot.
		for (int i = 0; i < points.Length; i++)
		{
			if (currentIndex == i)
			{
				points[i].spriteName = "common_lighton";
			}
			else{
				points[i].spriteName = "common_lightoff";
			}
		}
	}

	private IListItem GetItems (GKListView listView, int index) {
		Debug.LogWarning("getitems");
		TroopInfoItem item = listView.DequeueReusableItem (TroopInfoItem.TypeName) as TroopInfoItem;
		if (item == null) {
			item = listView.CreateNewItem(itemTemplate) as TroopInfoItem;
			item.Visible = true; 
		}
		item.ItemIndex = index;
		item.SetData(troops[index]);
		// Every row build also resets the shared panels to the current troop, not to this row's
		// troop.
		group.SetData(troops[currentIndex]);
		troopInfo.SetData(troops[currentIndex]);
		return item;
	}
	
	private int GetTotal (GKListView listView) {
		return troops.Count;
	}

	private void HandleOnDragBegin(){
		HideMask();
	}
	
	private void HandleOnFinished () {
		// After a drag, the index is taken from whichever item the list settled on.
		currentIndex = listView.FocusedItemIndex;
		UpdateData();
		ShowMask();
	}

	public void OnLeft() {
		// Clamped at 0. At the first troop, UpdateData still runs with the same index.
		currentIndex --;
		if (currentIndex < 0) {
			currentIndex = 0;
		}
		UpdateData();
		HideMask();
	}
	
	public void OnRight() {
		currentIndex ++;
		if (currentIndex > troops.Count - 1) {
			currentIndex = troops.Count - 1;
		}
		UpdateData();
		HideMask();
	}

	private void OnFinished () {
		ShowMask();
	}

	private void ShowMask () {
		List<IListItem> items = listView.VisibleItems;
		if(null != items) {
			foreach(IListItem item in items) {
				if(item.ItemIndex == currentIndex) {
					break;
				}
			} 
		}
	}
	
	private void HideMask () {
		List<IListItem> items = listView.VisibleItems;
		if(null != items) {
			foreach(IListItem item in items) {
			} 
		}
	}

	public void OnClickPagePoint(GameObject go)
	{
		// The dot's GameObject name must be its numeric index; Convert.ToInt32 throws on a
		// non-numeric name.
		int index = Convert.ToInt32(go.name);
		if (index != currentIndex)
		{
			// Refreshes the panels directly rather than through UpdateData.
			listView.Focus(index, 0.5f);
			currentIndex = index;
			UpdateLight();
			group.SetData(troops[currentIndex]);
			troopInfo.SetData(troops[currentIndex]);
			window.head.title = troops[currentIndex].name;
		}
	}
}
