/*
 * Connects the settings menu's buttons to navigation. Most clicks replace the window content with
 * another screen by content ID, How to Play opens the Helpshift FAQs, and Leaderboard is gated by
 * castle level. All eight view events are attached in OnRegister and detached in OnRemove.
 * OnCreate sets the title and calls initData, which starts the view's server clock.
 */
using SELSAVIO.MVC;
using System;
using System.Collections;
using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;

public class SettingsDialogMediator : GKContentMediator
{
    public new const string NAME = "SettingsDialogMediator";

    public SettingsDialogMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        SettingsDialog.OnClickAccountHandler += ClickAccount;
        SettingsDialog.OnClickOptionsHandler += ClickOptions;
        SettingsDialog.OnClickSearchHandler += ClickSearch;
        SettingsDialog.OnClickBlockedUsersHandler += ClickBlockedUsers;
		SettingsDialog.OnClickHowToPlayHandler += ClickHowToPlay;		
		SettingsDialog.OnClickLeaderboardHandler += ClickLeaderboard;
		SettingsDialog.OnClickNotificationsHandler += ClickNotifications;
        SettingsDialog.OnClickLanguageHandler += ClickLanguage;
    }

    public override void OnRemove()
    {
        base.OnRemove();

        SettingsDialog.OnClickAccountHandler -= ClickAccount;
        SettingsDialog.OnClickOptionsHandler -= ClickOptions;
        SettingsDialog.OnClickSearchHandler -= ClickSearch;
        SettingsDialog.OnClickBlockedUsersHandler -= ClickBlockedUsers;
		SettingsDialog.OnClickHowToPlayHandler -= ClickHowToPlay;		
		SettingsDialog.OnClickLeaderboardHandler -= ClickLeaderboard;
		SettingsDialog.OnClickNotificationsHandler -= ClickNotifications;
        SettingsDialog.OnClickLanguageHandler -= ClickLanguage;
    }

    protected override void OnCreate(object data)
    {
        SetTitle(SELSAVIO.I18N.I18n.T("common.settings"));
        SettingsDialog.initData();
    }

    private void ClickAccount()
    {
        // The string must match a ContentID on a view, as settings_account does for
        // SettingsAccountView.
        SettingsDialog.window.ShowContent("settings_account");
    }

    private void ClickOptions()
    {
        SettingsDialog.window.ShowContent("settings_options_content");
    }

    private void ClickSearch()
    {
        SettingsDialog.window.ShowContent("settings_search_content");
    }

    private void ClickBlockedUsers()
    {
        SettingsDialog.window.ShowContent("settings_blockedPlayers");
    }

	private void ClickHowToPlay()
	{
        // Opens the FAQs through HelpshiftProxy instead of switching window content.
        HelpshiftProxy.Instance.showFAQs();
	}
	
	private void ClickLeaderboard()
	{
        // This game config entry sets the minimum castle level for the leaderboard; without that
        // entry there is no gate. For example, with a value of 10 a level-9 castle gets the
        // warning and the rank page does not open.
        if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.LEADER_BORDER_LIMIT_LEVEL) && CityProxy.Instance.City.getCastleBuilding().level < Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.LEADER_BORDER_LIMIT_LEVEL]))
        {
            // The warning passes an empty title and button text and null callbacks, so it only
            // informs.
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.warning.rank.limitlevel", null), string.Empty, WelveLia.ALERT_LEVEL.NOTICE, WelveLia.ALERT_ICOM.Exclamation, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
            return;
        }
		// Runs when the config has no limit entry or the castle level is at least the limit, for
		// example level 10 against a limit of 10.
		SettingsDialog.window.ShowContent("settings_rank");
	}
	
	private void ClickNotifications()
	{
		SettingsDialog.window.ShowContent("settings_notifications");
	}

    private void ClickLanguage()
    {
        SettingsDialog.window.ShowContent("settings_language");
    }
    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, System.Action<INotification>>
        {
            
        };
        return dic;
    }

    /// <summary>
    /// The property shares its type's name, so SettingsDialog.X calls in this class resolve to this
    /// view instance, not to static members.
    /// </summary>
    public SettingsDialog SettingsDialog
    {
        get
        {
            return ViewComponent as SettingsDialog;
        }
    }
}
