/*
 * Scrollable reward list driven by GKListView callbacks. The list view asks for the row count,
 * each row's height and a filled item, and this class answers from the list last given to
 * UpdateList. UpdateList stores that list and reloads the view.
 */
using UnityEngine;
using SELSAVIO.MVC;
using System.Collections.Generic;

[SELSAVIO.MVC.Register(typeof(ActivityRewardDisplayViewMediator))]
[ContentID("activity_payment_reward_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityRewardDisplayView : GKContent {

	public UILabel lblNotice;
	
	public GKListView listView;
	
	public ActivityRewardDisplayItem itemTemplate;
	
	public List<GKView.Activity_PaymentRewardViewVO> list;
	
	void Awake()
	{
		//绑定回掉函数
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
		listView.heightForRowAtIndexPath = GetHeight;
		lblNotice.text = SELSAVIO.I18N.I18n.T("event.rewardlist.name");
	}
	
	public void UpdateList(List<GKView.Activity_PaymentRewardViewVO> list)
	{
		this.list = list;
		listView.ReloadData();
	}
	
	private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		//获取重复利用 Item
		IListItem item = listView.DequeueReusableItem(ActivityRewardDisplayItem.TypeName);
		// No recycled item is available, so a new one is created from the template.
		if (null == item) {
			//如果未利用 Item 则创建新Item
			item = listView.CreateNewItem(itemTemplate) as ActivityRewardDisplayItem;
		}
		
		item.Data = list[index];
		
		return item;
	}
	
	//获取 Item 总数
	private int GetTotalNum(GKListView listView)
	{
		// The stored list is read each time it is needed, so replacing it takes effect at the next
		// ReloadData.
		return list.Count;
	}
	
	//传递 Item 高度
	private float GetHeight(GKListView listView, int index)
	{
		// Each entry's height is measured through the template, so rows can differ in height.
		return itemTemplate.getHeight(list[index]);
	}
}
