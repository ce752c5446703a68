/*
 * Shows a titled list of troops in a GKListView. Awake installs the row factory and row-count
 * callbacks. setData converts each TroopVO into a MapTabVO and reloads, and the list then asks for
 * rows by index, reusing recycled MapInfoItem rows or creating them from itemTemplate.
 */
using UnityEngine;
using WelveLia;
using System.Collections.Generic;

public class MapTroopInfoContent : MonoBehaviour {

	public MapInfoItem itemTemplate;
	public GKListView listView;
	public UILabel lblTitle;
	public UILabel lblDesc;

	List<MapTabVO> list;

	public void Awake(){
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = HandleNumOfRows;
	}

	IListItem ItemForRowAtIndexPath (GKListView listView, int index) {
		// Recycled rows are looked up by type name; a new one is created only when none is free.
		MapInfoItem item = listView.DequeueReusableItem(MapInfoItem.TypeName) as MapInfoItem;
		if(item == null){
			item = listView.CreateNewItem(itemTemplate) as MapInfoItem;
		}
		
		item.Data = list [index];
		return item;
	}

	int HandleNumOfRows ( GKListView listView) {
		// Before the first setData the list is null, so the view shows no rows.
		return list == null?0:list.Count;
	}

	public void setData(List<TroopVO> troops, string title, string desc){
		lblTitle.text = title;
		lblDesc.text = desc;
        // The list is rebuilt on each call.
        list = new List<MapTabVO>();
		foreach(TroopVO vo in troops){
        	string icoPath=vo.getTroopIcoPath();
			list.Add( new MapTabVO(icoPath, vo.name, vo.count, vo.Level));
        }
        
		listView.ReloadData();
	}
}
