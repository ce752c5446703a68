/*
 * A store page built on GridItemListView. initData keeps only unlocked store entries and passes
 * them to the base grid. Each list row is a grid cell filled with the group of entries that datas
 * holds at that row's index.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Linq;
using WelveLia;
using UnityEngine;

[RegisterAttribute(typeof(StoreItemListMediator))]
[ContentIDAttribute("store")]
[RequireComponent(typeof(__RegisterMediator))]
public class StoreItemListView : GridItemListView
{
	public StoreItemListView() : base()
	{
	}
	
	public void Awake()
	{
		base.Awake();
		// The row delegate is replaced after base.Awake, so this class's ItemForRowAtIndexPath
		// builds the rows.
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;	
	}

    public void initData(List<WelveLia.StoreVO> storeList){
        List<WelveLiaVO> clientVOs = getItems(storeList);
        base.initData(clientVOs);
    }

    public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        ListGridItem listGridItem = initListViewCell(listView, index);
        // datas[index] is the group of entries for one row, not a single entry.
        listGridItem.addItemIntoGrid(datas[index]);
        return listGridItem;
    }

    

    public void clickItem(string id)
    {
        // id must parse as an int, or Convert.ToInt32 throws.
        int _id = Convert.ToInt32(id);
        // Clicking the item that is already selected does nothing.
        if( _id == currItem)
            return;

        base.clickItem(id);
    }

   
    
    public void OnDestroy()
    {
        clearData();
    }

    public WelveLia.StoreVO getItem(int id)
    {
        // This is a linear search through every entry in every row. It returns the first match by
        // store goods ID, or null if none matches.
        foreach(List<WelveLiaVO> cur in datas){
            foreach(WelveLiaVO listings in cur){
                WelveLia.StoreVO curStore = (WelveLia.StoreVO)listings;
                if(curStore.storeGds.ID == id)
                    return curStore;    
            }
        }
        return null;
    }

    private List<WelveLiaVO> getItems(List<WelveLia.StoreVO> storeList){
         // The capacity is the full list size, but only unlocked entries are kept, in their
         // original order.
         List<WelveLiaVO> clientVOs = new List<WelveLiaVO>(storeList.Count);
        foreach (WelveLia.StoreVO vo in storeList)
        {
            if (ItemProxy.Instance.isItemUnlock(vo.storeGds.ID))
                    clientVOs.Add(vo);
        }
        return clientVOs;
    }
}
