/*
 * Mediator for the store list view. OnCreate converts its data to an int to pick the mode: 0 loads
 * the loyalty store from AllianceStoreProxy with the player's loyalty, and anything else loads the
 * funds catalog from NetProxy with alliance funds. Purchases and UI notice notifications repeat
 * that same load and call SetData. A building update only re-filters the loaded items by castle
 * level.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using SELSAVIO.I18N;
using GKServer;
using WelveLia;
using System;

public class AllianceStoreListMediator : GKContentMediator 
{
	public const string NAME = "AllianceStoreListMediator";

	/// <summary>
	/// Mode taken from OnCreate's data. RefreshStore reads it, while click handling uses the type
	/// sent by the view.
	/// </summary>
	private int type;

	public AllianceStoreListMediator(object viewComponent) : base(NAME, viewComponent)
	{
		
	}
	
	public override void OnRegister()
	{
		base.OnRegister ();
		AllianceStoreList.OnStoreHistoryHandler += OnStoreHistoryHandler;
		AllianceStoreList.OnClickItemHandler += OnClickItemHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		base.OnCreate (data);
		type = Convert.ToInt32(data);
		// Shows a masked loading indicator over the list during the first load. ResetData clears
		// stale rows from the previous mode.
		NetIndicatorManager.Instance.ShowIndicator (16080, new NetIndicatorVO ()
        {
			trigger = AllianceStoreList.listView.gameObject,
			POS = INDICATOR_POS.LIST,
			Mask = true
        });
		this.AllianceStoreList.ResetData (type);
		if (type == 0)
		{
			SetTitle(I18n.T("store.item.title"));
			this.AllianceStoreList.SetHelp(new string[]{I18n.T("common.loyalty"),I18n.T("alliance.store.loyalty.helpcontent")});
			AllianceStoreProxy.Instance.GetStoreList((List<AllianceStoreVO> itemList) =>
                                        {
				this.AllianceStoreList.SetData(type, PlayerProxy.Instance.Loyalty, itemList);
			});
		}
		else
		{
			SetTitle(I18n.T("common.catalog"));
			this.AllianceStoreList.SetHelp(new string[]{I18n.T("common.funds"),I18n.T("alliance.store.funds.helpcontent")});

			// Catalog items arrive as API records and are turned into list rows by GetCataLogList
			// before display.
			NetProxy.Instance.GetAllianceStoreList(PlayerProxy.Instance.allianceID, (List<ApiShopItemVO> itemList) =>
                                        {
				this.AllianceStoreList.SetData(type, AllianceProxy.Instance.AllianceFunds, AllianceStoreProxy.Instance.GetCataLogList(itemList));
			});

		}
	}

	private void OnStoreHistoryHandler()
	{
		AllianceStoreList.window.ShowContent("alliance_store_history_content");
	}

	private void OnClickItemHandler(AllianceStoreItemVO vo, int type)
	{
		if (type == 0)
		{
			// A loyalty purchase sends the id, type, loyalty price and stock number. Its callback
			// reloads the store so that stock and loyalty are shown afresh.
			AllianceStoreProxy.Instance.BuyAllianceStoreItem(vo.id, type, vo.loyalty_price, vo.number, () =>
			{
				AllianceStoreProxy.Instance.GetStoreList((List<AllianceStoreVO> itemList) =>
                                          {
					this.AllianceStoreList.SetData(type, PlayerProxy.Instance.Loyalty, itemList);
				});
			});

		} else
		{
			// Only the R4 and R5 positions can buy with alliance funds. Any other position gets a
			// notice and no request is sent.
			AlliancePosition alliancePos = (AlliancePosition)PlayerProxy.Instance.alliancePos;
			if (alliancePos == AlliancePosition.R4 || alliancePos == AlliancePosition.R5) 
			{
				AllianceStoreProxy.Instance.BuyAllianceStoreItem (vo.id, type, vo.funds_price, vo.number, () => {
					NetProxy.Instance.GetAllianceStoreList (PlayerProxy.Instance.allianceID, (List<ApiShopItemVO> itemList) => {
						this.AllianceStoreList.SetData (type, AllianceProxy.Instance.AllianceFunds, AllianceStoreProxy.Instance.GetCataLogList (itemList));
					});
				});
			} else 
			{
				GKAlert.Show (I18n.T ("alliancestore.buyitem.warning"), string.Empty, ALERT_LEVEL.NOTICE, ALERT_BUTTONS.OK, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);		
			}
		}
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		IDictionary<string, Action<INotification>> dic = base.ListNotificationInterests ();
		// A UI notice reloads the current mode. A building update re-filters items by castle level
		// without sending a request.
		dic.Add(ShowUINoticeNotication.SHOW_UI_NOTICE, RefreshStore);
		dic.Add("UpdateBuildingNotication", UpdateItem);
		return dic;
	}

	private void UpdateItem(INotification obj)
	{
		AllianceStoreList.UpdateItems ();
	}

	/// <summary>
	/// Reloads the list for the mode set in OnCreate.
	/// </summary>
	private void RefreshStore(INotification noti)
	{
		if (type == 0)
		{
			AllianceStoreProxy.Instance.GetStoreList((List<AllianceStoreVO> itemList) =>
			                                         {
				this.AllianceStoreList.SetData(type, PlayerProxy.Instance.Loyalty, itemList);
			});
		}
		else
		{			
			NetProxy.Instance.GetAllianceStoreList (PlayerProxy.Instance.allianceID, (List<ApiShopItemVO> itemList) => {
				this.AllianceStoreList.SetData (type, AllianceProxy.Instance.AllianceFunds, AllianceStoreProxy.Instance.GetCataLogList (itemList));
			});
		}
	}

	private AllianceStoreList AllianceStoreList
	{
		get
		{
			return ViewComponent as AllianceStoreList;
		}
	}
}
