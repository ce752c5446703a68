/*
 * Connects the login chest view to ActivityLoginProxy and other managers. On creation it either
 * fills the view from cached chests or requests the list, and the 'get_login_chest_list'
 * notification fills the view later. The three view actions are subscribed on register and
 * unsubscribed on remove. Opening rewards or a chest shows a network indicator and calls the
 * proxy. The callback updates the view only if the view still exists.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using UnityEngine;

public class ActivityLoginViewMediator : GKContentMediator
{
	public const string NAME = "ActivityLoginViewMediator";

	public ActivityLoginViewMediator (object viewComponent) : base(NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		this.View.OpenRewardsHandler += OpenRewardsHandler;
		this.View.OpenChestHandler += OpenChestHandler;
		this.View.OpenLockHandler += OpenLockHandler;
	}

	public override void OnRemove ()
	{
		this.View.OpenRewardsHandler -= OpenRewardsHandler;
		this.View.OpenChestHandler -= OpenChestHandler;
		this.View.OpenLockHandler -= OpenLockHandler;
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		SetTitle (I18n.T ("dialogs.loginchest.title"));
		// Cached chests are used directly; otherwise the view stays empty until GetChestList
		// receives the list.
		if (ActivityLoginProxy.Instance.LoginChests == null) {
			ActivityLoginProxy.Instance.GetLoginChestList (null);
		} else {
			View.SetData (ActivityLoginProxy.Instance.LoginChests);
		}
	}

	#region 初始化 开启的时候更新内容,开启礼包


	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> {
			{ "get_login_chest_list", GetChestList },
			
		};
	}

	private void GetChestList (INotification noti)
	{
		if (ActivityLoginProxy.Instance.LoginChests != null && View != null) {
			View.SetData (ActivityLoginProxy.Instance.LoginChests);
		}
	}

	#endregion

	private void OpenRewardsHandler (LoginChestVO chest)
	{
		// The rewards panel appears before the request returns. Hide cleared its slots, so it
		// starts out empty.
		View.rewards.Show ();
		
		NetIndicatorManager.Instance.ShowIndicator (13313, new NetIndicatorVO {
			POS = INDICATOR_POS.LIST,
			trigger = View.rewards.scrollView.gameObject,
			Mask = true
		});
		ActivityLoginProxy.Instance.GetChestRewardsList (chest.chest_id, vo => {
			if (View != null) {
				// Each reward id resolves to a table of rows, and each int[] row becomes one
				// LoginChestRewardsVO, so a reward with three rows yields three entries.
				int[][] currentRewardsArray = GDSManager.Instance.getRewardGDSVO (vo.reward).getRewardList ();
				int[][] nextRewardsArray = GDSManager.Instance.getRewardGDSVO (vo.next_reward).getRewardList ();
				List<LoginChestRewardsVO> currentRewards = new List<LoginChestRewardsVO> ();
				List<LoginChestRewardsVO> nextRewards = new List<LoginChestRewardsVO> ();
				for (int i = 0; i < currentRewardsArray.Length; i++) {
					LoginChestRewardsVO item = new LoginChestRewardsVO (currentRewardsArray [i]);
					currentRewards.Add (item);
				}
				for (int i = 0; i < nextRewardsArray.Length; i++) {
					LoginChestRewardsVO item = new LoginChestRewardsVO (nextRewardsArray [i]);
					nextRewards.Add (item);
				}
                View.rewards.SetData(chest, currentRewards, nextRewards, null);
			}
		});
	}

	private void OpenChestHandler (LoginChestVO chest)
	{
		BronzeLoginChest loginChest = null;
		// Silver and gold chests derive from BronzeLoginChest, so one variable can hold whichever
		// component matches the chest type.
		switch ((LoginChestType)chest.chest_type) {
		    case LoginChestType.bronze:
			    loginChest = View.bronzeChest;
			    break;
		    case LoginChestType.silver:
			    loginChest = View.silverChest;
			    break;
		    case LoginChestType.gold:
			    loginChest = View.goldChest;
			    break;
		}
		NetIndicatorManager.Instance.ShowIndicator (13311, new NetIndicatorVO {
			trigger = loginChest.btnOpen.gameObject
		});
		ActivityLoginProxy.Instance.OpenChest (chest.chest_type, (rewards) => 
		{
			if (View != null) {
				// The reward effect starts from the position of the chest's timer label.
				Vector3 pos = loginChest.lblTime.transform.position;
				SendNotification (new OpenRewardsEffectNotication (pos, rewards));
				if (chest.chest_type == (int)LoginChestType.bronze)
				{
					ActivityProxy.Instance.showHelpshiftRate (); 
				}
			} 
		});
	}

	private void OpenLockHandler (LoginChestVO chest)
	{
	    var temp = ItemProxy.Instance.getLoginChestItemData(chest.chest_type);
		// Players who already hold a matching chest item get the use-item window; everyone else is
		// sent to the payment dialog.
		if (ItemProxy.Instance.HaveLoginChestItem(temp.ids))
		{
			QuickWindow.instance.Show("getanduse_item_content", temp);
		}
		else
		{
			GKFrameManager.Instance.Show("paymentDialog", "iapview", null, "popbigwindow");
		}
	}

	public ActivityLoginView View {
		get{ return ViewComponent as ActivityLoginView; }
	}
}
