/*
 * Shows the account overview: avatar, player name with server id, castle level and a bind-state
 * line. The Switch, Bind and New Game buttons only raise events for the mediator. Name and castle
 * level are read once on wake, so later changes appear only when the view wakes again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;

[ContentID("settings_account")]
[SELSAVIO.MVC.Register(typeof(SettingsAccountViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsAccountView : GKContent
{
    public UILabel lblSwitchAccount;
    public UILabel lblBindAccount;
    public UILabel lblNewGame;
    public UILabel lblTips;

    public UITexture avatar;
    public UILabel lblPlayerName;
    public UILabel lblCastleLevel;

    public UILabel lblState;

    private void Awake()
    {
        string googleName = SELSAVIO.I18N.I18n.T("common.googleplus");
        Dictionary<string, object> varDic = new Dictionary<string, object>();
        varDic["Account_name"] = googleName;
        lblTips.text = SELSAVIO.I18N.I18n.T("settings.account.tips.variable", varDic);

        // Fills the name, server id and castle level through named template variables, reading
        // PlayerProxy and CityProxy at wake time.
        lblPlayerName.text = SELSAVIO.I18N.I18n.T("setting.account.playerinfo", 
            new Dictionary<string, object>() { { "name", PlayerProxy.Instance.Name}, { "svr_id", GKGameVO.kid } });
        lblCastleLevel.text = SELSAVIO.I18N.I18n.T("setting.account.castleinfo", 
            new Dictionary<string, object>() { { "level", CityProxy.Instance.City.getCastleBuilding().level } });
    }

    public event Action BindAccountHandler;
    public event Action SwitchAccountHandler;
    public event Action NewGameHandler;

    public void InitUI()
    {
        // Loads the avatar texture from Resources at the path PlayerProxy returns for the avatar
        // id.
        avatar.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(PlayerProxy.Instance.Avatar));
        lblSwitchAccount.text = SELSAVIO.I18N.I18n.T("settings.account.switchacount");
        lblBindAccount.text = SELSAVIO.I18N.I18n.T("settings.account.bindaccount");
        lblNewGame.text = SELSAVIO.I18N.I18n.T("settings.account.newgame");
    }

    public void UpdateUI()
    {
        // The account counts as bound if either Google or Facebook is bound, and each state text
        // carries its own NGUI color tag prefix.
        bool isBind = AccountProxy.isBindGP() || AccountProxy.isBindFB();

        lblState.text = isBind ? "[2A5E2F]" + SELSAVIO.I18N.I18n.T("settings.account.bind.success") : "[9D1E0C]" + SELSAVIO.I18N.I18n.T("settings.account.unbind");
    }

    public void OnClickBindAccount()
    {
        if (BindAccountHandler != null) BindAccountHandler();
    }

    public void OnClickNewGame()
    {
        if (NewGameHandler != null) NewGameHandler();
    }

    public void OnClickSwitchAccount()
    {
        if (SwitchAccountHandler != null) SwitchAccountHandler();
    }
}
