/*
 * Passes the speedup window its GetAndUseItemData on creation. While the window is active, it
 * forwards item count changes to ChangeItem and closes the window on a 'gold_not_enough'
 * notification.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

public class SpeedupItemWindowMediator : GKContentMediator
{
	
	public new const string NAME = "SpeedupItemWindowMediator";
	
	public SpeedupItemWindowMediator (object viewComponent) : base(SpeedupItemWindowMediator.NAME, viewComponent)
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
		GetAndUseItemData itemData = (GetAndUseItemData)data;
		SpeedupItemWindow.initData(itemData);
	}

	public SpeedupItemWindow SpeedupItemWindow {
		get {
			return ViewComponent as SpeedupItemWindow;
		}
	}

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, System.Action<INotification>>(){
			{"player_item_change",ChangePlayerItem},
			{"gold_not_enough",GoldNotEnough},
		};
	}
	
	private void ChangePlayerItem (INotification obj)
	{
		// Item changes are dropped while the window is inactive.
		if (SpeedupItemWindow != null && SpeedupItemWindow.gameObject.activeSelf) {
			ItemNotication itemNotication = (ItemNotication)obj;
			SpeedupItemWindow.ChangeItem(itemNotication.item.id,itemNotication.item.count);
		}
	}

	private void GoldNotEnough (INotification obj)
	{
		if(SpeedupItemWindow != null && SpeedupItemWindow.gameObject.activeSelf){
			SpeedupItemWindow.window.OnClose();
		}
	}
	
}
