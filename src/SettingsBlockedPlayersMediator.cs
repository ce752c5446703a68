/*
 * Fills the blocked-players list from the BlockList proxy's PlayerBlockList when the content is
 * created, and again whenever REFRESH_MESSAGE_BLACK_LIST arrives. Unblock clicks from the view are
 * forwarded to the proxy's UnBlockPlayer.
 */
using SELSAVIO;
using WelveLia;
using System;
using System.Collections.Generic;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

public class SettingsBlockedPlayersMediator : SimpleListViewMediator
{
	public new const string NAME = "SettingsBlockedPlayers";

    // viewComponent type: SimpleListView
	public SettingsBlockedPlayersMediator(SimpleListView viewComponent)
		: base (NAME, viewComponent)
	{

	}

    private SettingsBlockedPlayersView BlockedPlayersView
    {
        get { return m_viewComponent as SettingsBlockedPlayersView; }
    }

    public override void OnRegister ()
	{
        base.OnRegister();

        BlockedPlayersView.OnClickUnblock += HandleOnClickUnblock;
	}

    public override void OnRemove ()
    {
        base.OnRemove();

        BlockedPlayersView.OnClickUnblock -= HandleOnClickUnblock;
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18N.T("common.manage.block.list"));
        ReloadList();
    }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        // Extends the base dictionary so the base class's interests stay registered.
        var dic = base.ListNotificationInterests();

        dic.Add("REFRESH_MESSAGE_BLACK_LIST", arg =>
            {
                ReloadList();
            });

        return dic;
    }

    private void ReloadList()
    {
        BlockListProxy proxy = this.Facade.RetrieveProxy("BlockList") as BlockListProxy;
        // Clearing first makes a reload replace the rows instead of appending to them.
        ListView.ClearList();
        ListView.AddItemsPage(proxy.PlayerBlockList);
    }

    private void HandleOnClickUnblock(PlayerVO obj)
    {
        BlockListProxy proxy = this.Facade.RetrieveProxy("BlockList") as BlockListProxy;

        // Nothing is reloaded here; the list changes only when the refresh notification arrives.
        proxy.UnBlockPlayer(obj.id, obj.name);
    }


}
