/*
 * Mediator for the history view. When the view reports a tab, it hides the empty marker, shows a
 * masked loading indicator over the list, sets the column headers and asks AllianceStoreProxy for
 * the matching records. Index 1 loads purchase records (member, count, time). Any other index
 * loads totals (member, funds earned, loyalty spent). Either way the records become string triples
 * passed to the page's UpdateData.
 */
using System;
using UnityEngine;
using System.Collections;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using SELSAVIO.I18N;
using GKServer;
using WelveLia;

public class AllianceStoreHistoryMediator : GKContentMediator 
{
	public const string NAME = "AllianceStoreHistoryMediator";

	public AllianceStoreHistoryMediator(object viewComponent) : base(NAME, viewComponent)
	{
		
	}
	
	public override void OnRegister()
	{
		base.OnRegister ();
		AllianceStoreHistory.SelectTabHandler += OpenPageHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		base.OnCreate (data);
		SetTitle(I18n.T("common.history"));
	}

	private void OpenPageHandler(int index)
	{
		// Hides the empty marker left over from the previous tab while the new request is pending.
		AllianceStoreHistory.historyPage.empty.gameObject.SetActive(false);

		NetIndicatorManager.Instance.ShowIndicator("ALLIANCE_STORE_HISTORY", new NetIndicatorVO()
		                                           {
			trigger = AllianceStoreHistory.historyPage.listView.gameObject,
			POS = INDICATOR_POS.LIST,
			Mask = true
		});
		
		if (index == 1)
		{
			// Built before the request and captured by the callback. It stays empty on a null or
			// empty result, so UpdateData shows the empty state.
			List<string[]> titles = new List<string[]> ();
			AllianceStoreHistory.historyPage.SetData(I18n.T("alliancestore.history.membername"), I18n.T("alliancestore.history.itempurchased"), I18n.T("alliancestore.history.time"));
			AllianceStoreProxy.Instance.GetBuyHistory((List<ApiAllianceShopBuyVO> list) =>
			                                          {
				if (list != null && list.Count > 0)
				{
					foreach (ApiAllianceShopBuyVO vo in list)
					{
						// Each record becomes one row: name, count with thousands separators, and
						// formatted time.
						titles.Add(new string[]{vo.player_name, ExtraMethods.FormatWithComma(vo.item_count), Utils.FormatTime(vo.time)});
					}
				}
				AllianceStoreHistory.historyPage.UpdateData(titles);
			});
		}
		else//index == 0
		{
			List<string[]> titles = new List<string[]> ();
			AllianceStoreHistory.historyPage.SetData(I18n.T("alliancestore.history.membername"), I18n.T("alliancestore.history.fundsearned"),I18n.T("alliancestore.history.loyaltyspent"));

			AllianceStoreProxy.Instance.GetTotalHistory((List<ApiAllianceShopVO> list) =>
                                      {
				if (list != null && list.Count > 0)
				{
					foreach (ApiAllianceShopVO vo in list)
					{
						// Column order matches the headers: alliance_point goes under funds earned
						// and clan_point under loyalty spent.
						titles.Add(new string[]{vo.player_name, ExtraMethods.FormatWithComma(vo.alliance_point), ExtraMethods.FormatWithComma(vo.clan_point)});
					}
				}

				AllianceStoreHistory.historyPage.UpdateData(titles);
			});
		}

	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		IDictionary<string, Action<INotification>> dic = base.ListNotificationInterests ();

		return dic;
	}

	/// <summary>
	/// Typed view accessor that returns null if the view component is some other type.
	/// </summary>
	private AllianceStoreHistory AllianceStoreHistory
	{
		get
		{
			return ViewComponent as AllianceStoreHistory;
		}
	}
}
