/*
 * Runs player searches. A trimmed name that passes VerifyPlayerName goes to
 * PlayerProxy.SearchPlayer. Each searchPlayerResult notification replaces the list, or shows an
 * alert when there are no results. Load-more requests reuse the last name with the next page, and
 * an item click asks NetProxy for that player's info.
 */
using SELSAVIO;
using WelveLia;
using System;
using System.Collections.Generic;
using UnityEngine;
using MVC = SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;


public class SettingsSearchPlayerViewMediator : SimpleListViewMediator
{
    public new const string NAME = "SettingsSearchPlayer";

    /// <summary>
    /// Kept so later pages search the same name.
    /// </summary>
    private string currentSearchPlayerName;
    private static Action bit;

    // viewComponent type: SimpleListView
    public SettingsSearchPlayerViewMediator(SimpleListView viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
        SearchPlayerView.OnClickSearch += OnClickSearch;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        SearchPlayerView.OnClickSearch -= OnClickSearch;
    }

    public override IDictionary<string, Action<MVC.INotification>> ListNotificationInterests()
    {
        var dic = base.ListNotificationInterests();
        dic.Add("searchPlayerResult", OnSearchResultReceived);
        return dic;
    }


    private void OnClickSearch(string playerName)
    {
        string item = playerName.Trim();
        // Names that fail verification are dropped with no message.
        if (PlayerProxy.Instance.VerifyPlayerName(item))
        {
            this.SearchPlayer(item);
        }
    }

    private void OnSearchResultReceived(MVC.INotification note)
    {
        var payLoad = note as SearchPlayerResultNotification;
        // With zero results the current list stays and only the alert shows.
        if (payLoad.NumSearchTotalResult == 0)
        {
            GKAlert.Show(I18N.T("alert.notice.search.nothing"), I18N.T("common.notice"), ALERT_LEVEL.NOTICE, alignment: NGUIText.Alignment.Center);
            return;
        }

        SearchPlayerView.ClearList();
        SearchPlayerView.AddItemsPage(payLoad.Players, payLoad.NumSearchTotalResult);

    }

    protected override void OnClickListItem(object itemData)
    {
        NetProxy proxy = this.Facade.RetrieveProxy("NetProxy") as NetProxy;
        proxy.OnGetOtherPlayerInfo((itemData as PlayerVO).id, () =>
        {
        });
    }

    protected override void OnLoadMore(int numLoadedPages)
    {
        this.SearchPlayer(numLoadedPages);
    }

    private void SearchPlayer(string playerName, int page = 0)
    {
        PlayerProxy proxy = this.Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
        currentSearchPlayerName = playerName;
        // Pages are one-based on the request: 0 loaded pages asks for page 1, 1 loaded page for
        // page 2.
        proxy.SearchPlayer(playerName, page + 1);
    }

    private void SearchPlayer(int page)
    {
        this.SearchPlayer(currentSearchPlayerName, page);
    }

    protected SettingsSearchPlayerView SearchPlayerView
    {
        get { return m_viewComponent as SettingsSearchPlayerView; }
    }
}
