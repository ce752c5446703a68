/*
 * Presents the switch-account screen, whose Google and Facebook click methods only raise events
 * for the mediator to act on.
 */
using SELSAVIO;
using System;
using System.Collections.Generic;
using UnityEngine;

[ContentID("settings_account_switch")]
[SELSAVIO.MVC.Register(typeof(SettingsAccountSwitchViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsAccountSwitchView : GKContent
{
    public UILabel lblGameCenter;
    public UILabel lblGoogle;
    public UILabel lblFacebook;
    public UILabel lblTips;

    /// <summary>
    /// Sets the tips text once and fills the Account_name variable with the localized Google name.
    /// </summary>
    private void Awake()
    {
        string googleName = SELSAVIO.I18N.I18n.T("common.googleplus");
        Dictionary<string, object> varDic = new Dictionary<string, object>();
        varDic["Account_name"] = googleName;
        lblTips.text = SELSAVIO.I18N.I18n.T("settings.account.switch.tips.variable", varDic);
    }

    public event Action SwitchGameCenterHandler;
    public event Action SwitchFacebookHandler;
    public event Action SwitchGoogleHandler;

    public void InitUI()
    {
        // Hides the whole Game Center row by deactivating the label's parent.
        lblGameCenter.transform.parent.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        // Unlike the bind screen, these labels are fixed text that does not depend on bind state.
        lblGoogle.text = SELSAVIO.I18N.I18n.T("settings.account.switch.google");
        lblFacebook.text = SELSAVIO.I18N.I18n.T("settings.account.switch.facebook");
    }

    public void OnClickGameCenter()
    {
        
    }

    public void OnClickGoogle()
    {
        if (SwitchGoogleHandler != null) SwitchGoogleHandler();
    }

    public void OnClickFacebook()
    {
        if (SwitchFacebookHandler != null) SwitchFacebookHandler();
    }
}
