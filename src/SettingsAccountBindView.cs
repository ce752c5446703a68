/*
 * Presents the bind-account screen with Google and Facebook rows whose label text and button
 * sprite follow AccountProxy's bind state. The Facebook and Google click methods only raise
 * events, and the mediator does the work. The mediator calls InitUI once and then UpdateUI
 * whenever bind state may have changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ContentID("settings_account_bind")]
[SELSAVIO.MVC.Register(typeof(SettingsAccountBindViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsAccountBindView : GKContent
{
    public UILabel lblGameCenter;
    public UILabel lblGoogle;
    public UILabel lblFacebook;
    public UILabel lblTips;

    public UIButton btnGameCenter;
    public UIButton btnGoogle;
    public UIButton btnFacebook;

    /// <summary>
    /// Runs once on wake and passes the localized Google name as the Account_name variable of the
    /// tips template.
    /// </summary>
    private void Awake()
    {
        string googleName = SELSAVIO.I18N.I18n.T("common.googleplus");
        Dictionary<string, object> varDic = new Dictionary<string, object>();
        varDic["Account_name"] = googleName;
        lblTips.text = SELSAVIO.I18N.I18n.T("settings.account.tips.variable", varDic);
    }

    public event Action BindGameCenterHandler;
    public event Action BindFacebookHandler;
    public event Action BindGoogleHandler;

	public void InitUI()
    {
        // Deactivates the label's parent object, so the whole Game Center row disappears, not only
        // its text.
        lblGameCenter.transform.parent.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        // Each label and sprite comes from its own bind check: a bound account shows the unbind
        // text on the red sprite, and an unbound one shows the bind text on the yellow sprite.
        lblGoogle.text = AccountProxy.isBindGP() ? SELSAVIO.I18N.I18n.T("settings.account.unbind.google") : SELSAVIO.I18N.I18n.T("settings.account.bind.google");
        btnGoogle.normalSprite = AccountProxy.isBindGP() ? "common_red_btn" : "yellowbtn";

        lblFacebook.text = AccountProxy.isBindFB() ? SELSAVIO.I18N.I18n.T("settings.account.unbind.facebook") : SELSAVIO.I18N.I18n.T("settings.account.bind.facebook");
        btnFacebook.normalSprite = AccountProxy.isBindFB() ? "common_red_btn" : "yellowbtn";
    }

    public void OnClickGameCenter()
    {
       
    }

    public void OnClickFacebook()
    {
        if (BindFacebookHandler != null) BindFacebookHandler();
    }
    public void OnClickGoogle()
    {
        if (BindGoogleHandler != null) BindGoogleHandler();
    }
}
