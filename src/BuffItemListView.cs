/*
 * Grid list of player buffs. Entries are filtered down to the types the store says to show,
 * registered with their workers, and passed to the base grid, which groups them into rows. Rows
 * are built on demand through ItemForRowAtIndexPath. Updates from the mediator either patch an
 * entry and reload, or reach into the visible rows to show, fill or hide a cell's progress bar.
 */
using SELSAVIO;
using System;
using System.Collections.Generic;
using System.Linq;


[ContentID("player_buff")]
[SELSAVIO.MVC.Register(typeof(BuffItemListMediator))]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class BuffItemListView : GridItemListView
{
	private bool isInitUI;
	
	public BuffItemListView()
	{
	}

    public void Awake()
    {
		base.Awake();
		// Rows for the list view are produced by this class.
		listView.itemForRowAtIndexPath = this.ItemForRowAtIndexPath;
    }

	public void initData(List<WelveLia.BuffVO> buffList)
	{
		List<WelveLiaVO> dList = new List<WelveLiaVO>(buffList.Count); 
		foreach(WelveLia.BuffVO bVO in buffList)
		{
			int type = BuffProxy.Instance.getMixType(bVO.subType);
			// Hidden buff types are dropped before the grid sees them.
			if (BuffProxy.Instance.isSHowBuff(type))
			{
				BuffProxy.Instance.setBuffWorkers(bVO);
				dList.Add((WelveLiaVO)bVO);	
			}
		}
		initData(dList);
	}

    public override void initListView()
    {
		base.initListView();
		// The flag makes the cell size shrink only once; without it, every call would subtract
		// again.
		if (!this.isInitUI)
		{
			this.isInitUI = true;
            if (listView.movement == UIScrollView.Movement.Horizontal)
			{
                // blank >> 1 is half the blank, so a blank of 20 reduces the cell size by 10.
                listView.cellWidth = listView.cellWidth - (listGridItem.blank >> 1);
			}
			else
			{
                listView.cellHeight = listView.cellHeight - (listGridItem.blank >> 1);
			}
		}
    }
	
	public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		ListGridItem item = initListViewCell(listView, index);
		// datas[index] is the list of entries for that row.
		item.addItemIntoGrid(datas[index]);
		return item;
	}

    public void clickItem(string id)
    {
		base.clickItem(id);
        window.ShowContent("player_buff_sub", id);
    }

    public void setChangeItem(GKServer.ApiBuffVO apiBuffVO)
    {
		foreach(List<WelveLiaVO> l in datas)
		{
			foreach(WelveLiaVO v in l)
			{
				WelveLia.BuffVO bVO = (WelveLia.BuffVO)v;
				if (bVO.subType == apiBuffVO.sub_type)
				{
					bVO.ApiBuffVO = apiBuffVO;
					BuffProxy.Instance.setBuffWorkers(bVO);
					// break leaves only the inner loop, so later rows are still searched.
					break;
				}
			}
		}
        listView.ReloadData();
    }

	public void setPercent(int mixType, float percent, int lefttime)
	{
		// Only visible rows are searched, so a cell scrolled out of view is not updated, and the
		// search stops at the first matching cell.
		List<IListItem> items = listView.VisibleItems;
		foreach (IListItem i in items)
		{
			BuffListGridItem item = (BuffListGridItem)i;
			BuffItem	buffItem = item.getBuffItem(mixType);
			if (buffItem != null)
			{
				buffItem.showPercent();
				buffItem.setPercent(percent, lefttime);
				return;
			}
		}
	}
	
	public void hidePercent(int mixType)
	{
		List<IListItem> items = listView.VisibleItems;
		foreach (IListItem i in items)
		{
			BuffListGridItem item = (BuffListGridItem)i;
			BuffItem buffItem = item.getBuffItem(mixType);
			if (buffItem != null)
			{
				buffItem.hidePercent();
				return;
			}
		}
	}
}
