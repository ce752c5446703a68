/*
 * Builds the settings menu view: it sets localized labels on wake, shows the user id and a server
 * time refreshed each second, and raises one event per menu button for its mediator. The mediator
 * calls initData after Awake, because initData formats the templates built there.
 */
using System;
using UnityEngine;

[ContentID("settings_content")]
[SELSAVIO.MVC.Register(typeof(SettingsDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsDialog : GKContent
{
    public UILabel lblAccount;
    public UILabel lblOption;
    public UILabel lblSearch;
    public UILabel lblBlockUser;
    public UILabel lblHowtoPlay;
    public UILabel lblLeaderBoard;
    public UILabel lblNotifications;
    public UILabel lblLanguage;

    public UISprite language_icon;

    public UILabel idLabel;
    public UILabel serverTimeLabel;
    private string serverTime;
    private string userID;

    private void Awake()
    {
        lblAccount.text = SELSAVIO.I18N.I18n.T("settings.ui.account");
        lblOption.text = SELSAVIO.I18N.I18n.T("settings.ui.option");
        lblSearch.text = SELSAVIO.I18N.I18n.T("settings.ui.search");
        lblBlockUser.text = SELSAVIO.I18N.I18n.T("settings.ui.block.user");
        lblHowtoPlay.text = SELSAVIO.I18N.I18n.T("settings.ui.howtoplay");
        lblLeaderBoard.text = SELSAVIO.I18N.I18n.T("settings.ui.leader.board");
        lblNotifications.text = SELSAVIO.I18N.I18n.T("settings.ui.notifications");

        // Builds the format templates once, and initData and updateServerTime fill {0} later; the
        // bracketed values are NGUI color tags.
        serverTime = "[242217]" + SELSAVIO.I18N.I18n.T("common.server_time") + ": [0C629E]{0}";
        userID = SELSAVIO.I18N.I18n.T("common.userid") + ": {0}";
        lblLanguage.text = SELSAVIO.I18N.I18n.T("common.language");
        // The flag sprite name is the current language enum's name, so each language needs a
        // sprite with exactly that name.
        language_icon.spriteName = LanguageManager.currentLanguage.ToString();

    }

    public void initData()
    {
        idLabel.text = string.Format(userID,PlayerProxy.Instance.UserId);
        // The IsInvoking check keeps repeated initData calls from stacking several repeating
        // invokes; the first update runs at once and then every second.
        if (!IsInvoking("updateServerTime"))
        {
            InvokeRepeating("updateServerTime", 0, 1);
        }
    }

    /// <summary>
    /// Runs by name through InvokeRepeating, so renaming it would silently stop the clock.
    /// </summary>
    protected void updateServerTime()
    {
        serverTimeLabel.text = string.Format(serverTime, Utils.formatterServerTime());
    }

    public void OnDestroy()
    {
        // Cancels every Invoke on this behaviour, which stops the clock when the dialog is
        // destroyed.
        CancelInvoke();
    }

    public event Action OnClickAccountHandler;
    public event Action OnClickOptionsHandler;
    public event Action OnClickSearchHandler;
    public event Action OnClickBlockedUsersHandler;
    public event Action OnClickHowToPlayHandler;
    public event Action OnClickLeaderboardHandler;
    public event Action OnClickNotificationsHandler;
    public event Action OnClickLanguageHandler;

    /// <summary>
    /// Each click method raises its event only if a handler is attached, and the mediator decides
    /// what to open.
    /// </summary>
    public void OnClickAccount()
    {
        if (OnClickAccountHandler != null)
            OnClickAccountHandler();
    }

    public void OnClickOptions()
    {
        if (OnClickOptionsHandler != null)
            OnClickOptionsHandler();
    }
    public void OnClickSearch()
    {
        if (OnClickSearchHandler != null)
            OnClickSearchHandler();
    }
    public void OnClickBlockedUsers()
    {
        if (OnClickBlockedUsersHandler != null)
            OnClickBlockedUsersHandler();
    }

    public void OnClickHowToPlay()
    {
        if (OnClickHowToPlayHandler != null)
            OnClickHowToPlayHandler();
    }

    public void OnClickLeaderboard()
    {
        if (OnClickLeaderboardHandler != null)
            OnClickLeaderboardHandler();
    }

    public void OnClickNotifications()
    {
        if (OnClickNotificationsHandler != null)
            OnClickNotificationsHandler();
    }

    public void OnClickLanguage()
    {
        if (OnClickLanguageHandler != null)
            OnClickLanguageHandler();
    }
}
