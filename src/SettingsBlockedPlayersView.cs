/*
 * List of blocked players; a row's unblock click arrives by SendMessageUpwards at
 * OnClickUnblockMessage, which raises OnClickUnblock for the mediator. Each page added also
 * rewrites the header with the count of loaded rows.
 */
using WelveLia;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;


/**
 * View for Blocked Player List (from Setting scene)
 **/

[ContentID("settings_blockedPlayers")]
[Register(typeof(SettingsBlockedPlayersMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsBlockedPlayersView : SimpleListView
{
    public UILabel HeaderLabel;

	public SettingsBlockedPlayersView ()
	{
	}

    public event Action<PlayerVO> OnClickUnblock;

    private void OnClickUnblockMessage(PlayerVO player)
    {
        // With no subscriber, the click is ignored.
        if (OnClickUnblock != null)
            OnClickUnblock(player);
    }

    public override void AddItemsPage(System.Collections.IList items, int totalNumItemsOnServer)
    {
        base.AddItemsPage(items, totalNumItemsOnServer);
        // ListData.Count is read after the base add, so it includes the new page.
        HeaderLabel.text = string.Format(I18N.T("alliance.block.players") + " ({0})", ListData.Count);
    }
}
