/*
 * Connects the backpack list view to notifications. On creation it clears the view and reloads it
 * from the proxy's backpack items. It refreshes the view when items change or a building
 * notification qualifies. It re-enables the use button when a window with ID 'alert' closes.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

public class PlayerItemListMediator : GKContentMediator
{
	public new const string NAME = "PlayerItemListMediator";
	
	public PlayerItemListMediator (object viewComponent) : base(PlayerItemListMediator.NAME, viewComponent)
	{
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
	}
	
	protected override void OnCreate (object data)
	{
		PlayerItemListView.clearData();
		PlayerItemListView.initData(ItemProxy.Instance.getBackPackShowItems());
	}
	
	public PlayerItemListView PlayerItemListView {
		get {
			return ViewComponent as PlayerItemListView;
		}
	}
	
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, System.Action<INotification>>(){
			{"player_item_change",ChangePlayerItem},
			{"UpdateBuildingNotication",UpdateBuilding},
			{"CloseWindowNotication",updateButton}
		};
	}
	
	public void ChangePlayerItem (INotification obj)
	{
		// Item changes that arrive while the view is inactive are ignored.
		if (PlayerItemListView != null && PlayerItemListView.gameObject.activeSelf) {
			ItemNotication itemNotication = (ItemNotication)obj;
			WelveLia.ItemVO iv = PlayerItemListView.getItem(itemNotication.item.id);
			// If the item is not listed or its count reaches zero, the set of rows changes, so the
			// whole list is rebuilt. Otherwise only the count on the cached VO is updated and the
			// rows are reloaded.
			if (iv == null || itemNotication.item.count == 0) {
				PlayerItemListView.resetListView(ItemProxy.Instance.getBackPackShowItems());
			} else {
				iv.count = itemNotication.item.count;
				PlayerItemListView.setChangeItem();
			}
		}
	}
	
	void UpdateBuilding (INotification obj)
	{
		if (PlayerItemListView != null && PlayerItemListView.gameObject.activeSelf) {
			if (obj != null) {
				UpdateBuildingNotication notication = (UpdateBuildingNotication)obj;
				// Only a building whose type_id is 1 causes a rebuild; a null building or a null
				// notification is ignored.
				if (notication.BuildingVO != null && notication.BuildingVO.type_id == 1) {
					PlayerItemListView.resetListView (ItemProxy.Instance.getBackPackShowItems ());
				}
			}
		}
	}
	
	void updateButton (INotification obj)
	{
		if (PlayerItemListView != null) {
			CloseWindowNotication itemNotication = (CloseWindowNotication)obj;
			// Only a closed window with ID 'alert' re-enables the use button, which clickItemUse
			// may have disabled.
			if (itemNotication.ID == "alert") {
				Utils.enabledButton(PlayerItemListView.btn_use);
			}
		}
	}
}
