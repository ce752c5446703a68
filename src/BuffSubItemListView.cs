/*
 * Holds the buff definitions for one mix type, keeping only those the item proxy allows to be got
 * or used. For whichever of these items has an active worker, it shows a progress panel with a
 * slider and the remaining time. The mediator drives it: initData builds the rows, setBuffInfo and
 * hideBuffInfo switch the progress panel and the blue marker on cells, and setChangeItem refreshes
 * one cell. Only cells currently visible in the list are updated by these calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;

[RequireComponent(typeof(__RegisterMediator))]
[ContentID("player_buff_sub")]
[SELSAVIO.MVC.Register(typeof(BuffSubItemListMediator))]
public class BuffSubItemListView : BaseListView
{
	public UISlider buffPercent;
	public UILabel buffTime;
	public UILabel buffDesc;
	
	public GameObject lockGO;

	private int currentTime;

	// buffitem列表
	private Dictionary<long, int> itemDic;
	private int mixType;
    public void Awake()
    {
        base.Awake();
        this.datas = new List<WelveLiaVO>();
		itemDic = new Dictionary<long, int>();
    }

	public void initData(List<BuffGDS> itemList, int mixType)
	{
		this.initUI();

		this.mixType = mixType;
		foreach(BuffGDS buffGDS in itemList)
		{
			// 过滤可购买的道具
			if(ItemProxy.Instance.isShowGetOrUseItem(buffGDS.ID)){
				this.datas.Add(buffGDS);
				// Dictionary.Add throws on an ID already present, so clearData must run before
				// initData is called again.
				itemDic.Add(buffGDS.ID, buffGDS.SUBTYPE);
			}
		}

		this.listView.ReloadData();

		// 初始进来就是隐藑的
		hideBuffSetting();
	}

	#region 工作信息
	public void setBuffInfo(long itemID, float percent, int lefttime)
	{
		if(!isHasItem(itemID)){
			return;
		}

		if(!this.buffPercent.gameObject.activeSelf){
			showBuffSetting(mixType);
		}

		this.buffPercent.value = percent;
		this.buffTime.text = Formatter.FormatTime(lefttime, false);

		// 清除所有
		clearAllBuffTime();

		// 设置当前显示的
		BuffSubItem item = this.getVisibleItem(itemID);

		// The marker is removed from every visible cell and then set on the matching one, so at
		// most one visible cell shows it; null means that row is scrolled out of view.
		if(item != null){
			item.showBlueTime();
		}
	}
	
	public void hideBuffInfo(long itemID)
	{
		foreach(BuffGDS buffGDS in this.datas)
		{
			if(itemID == buffGDS.ID){
				hideBuffSetting();

				BuffSubItem item = this.getVisibleItem(itemID);

				if(item != null){
					item.hideBlueTime();
				}
				break;
			}
		}
	}

	private void hideBuffSetting(){

		this.buffPercent.gameObject.SetActive(false);
		lockGO.SetActive(true);
		// 重新定位时间和状态的位置

		listView.gameObject.SetActive(false);
		listView.gameObject.SetActive(true);

		setDesc(mixType);
	}

	private void showBuffSetting(int mixType){

		this.buffPercent.gameObject.SetActive(true);
		lockGO.SetActive(false);
		// 重新定位时间和状态的位置
		listView.gameObject.SetActive(false);
		listView.gameObject.SetActive(true);

		setDesc(mixType);
	}

	private void setDesc(int mixType){
		// The mix type is mapped through getMixType before the description lookup.
		this.buffDesc.text = BuffProxy.Instance.getBuffDesc(BuffProxy.Instance.getMixType(mixType));
				 
	}
	#endregion

	/// <summary>
	/// 初始化列表初始化cell的值
	/// </summary>
	/// <param name="listView">List view.</param>
	/// <param name="index">Index.</param>
	public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		BuffSubItem item = (BuffSubItem)base.ItemForRowAtIndexPath(listView, index);

		item.initData((BuffGDS)this.datas[index]);

		return item;
	}

	public bool isHasItem(long itemID)
	{
		return itemDic.ContainsKey(itemID);
	}


	public void setChangeItem(WelveLia.ItemVO itemVO)
	{
		if(!isHasItem(itemVO.id)){
			return;
		}
		
		// 设置那个可以见着的cell
		BuffSubItem item = this.getVisibleItem(itemVO.id);;
		

		if(item != null){
			item.setUse(itemVO);
		}
	}

	public void clickItem(string id)
	{
		Debug.Log("-----Click item: " + id);
	}

	public override void clearData()
	{
		base.clearData();
		this.itemDic.Clear();
	}

	/// <summary>
	/// Searches only the visible cells and returns null when the item's row is not on screen; every
	/// visible item is cast to BuffSubItem.
	/// </summary>
	private BuffSubItem getVisibleItem(long itemID)
	{
		BuffSubItem item = null;
		foreach( IListItem i in listView.VisibleItems )
		{
			BuffSubItem current = (BuffSubItem)i;

			if(current.id == itemID){
				item = current;
				break;
			}
		}
		return item;
	}
	
	// 清除所有时间
	private void clearAllBuffTime()
	{
		foreach( IListItem l in listView.VisibleItems )
		{
			BuffSubItem item = (BuffSubItem)l;
			
			item.hideBlueTime();
		}
	}
}
