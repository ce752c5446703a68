/*
 * Drives the account overview. OnCreate fills the static text and then refreshes bind state after
 * account info arrives. The three view events open the switch screen, open the bind screen or
 * start a new game. The New Game button is disabled while its confirm alert is open, and it is
 * re-enabled either by cancel or when a window with ID alert closes.
 */
using SELSAVIO.MVC;
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class SettingsAccountViewMediator : GKContentMediator
{
    public new const string NAME = "SettingsAccountViewMediator";

    public SettingsAccountViewMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        View.BindAccountHandler += BindAccount;
        View.NewGameHandler += NewGame;
        View.SwitchAccountHandler += SwitchAccount;
    }

    public override void OnRemove()
    {
        base.OnRemove();

        View.BindAccountHandler -= BindAccount;
        View.NewGameHandler -= NewGame;
        View.SwitchAccountHandler -= SwitchAccount;
    }

    protected override void OnCreate(object data)
    {
        base.SetTitle(SELSAVIO.I18N.I18n.T("settings.ui.account"));

        View.InitUI();

        NetProxy.Instance.OnGetAccountInfo(() =>
        {
            if (View != null)
                View.UpdateUI();
        });
    }
    private void SwitchAccount()
    {
        if (View != null)
            View.window.ShowContent("settings_account_switch");
    }
    private void BindAccount()
    {
        if (View != null)
            View.window.ShowContent("settings_account_bind");
    }
    private void NewGame()
    {
        // Finds the button by walking up from its label and disables it before showing the alert;
        // the notice text differs when any platform is bound.
        UIButton newGameBtn = View.lblNewGame.GetComponentInParent<UIButton>();
        Utils.disabledButton(newGameBtn); 
        bool isBind = AccountProxy.isBindGP() || AccountProxy.isBindFB();
        string notice = SELSAVIO.I18N.I18n.T(isBind ? "settings.account.newgame.bind.notice" : "settings.account.newgame.unbind.notice");

        GKAlert.Show(notice,
          SELSAVIO.I18N.I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE,
          WelveLia.ALERT_ICOM.Exclamation, SELSAVIO.I18N.I18n.T("common.restart"),
          () =>
          {                
              // Confirm starts a new game with a null callback and leaves the button disabled.
              NetProxy.Instance.OnStartNewGame(null);
          },
          () =>
          {
              if (View != null)
                  Utils.enabledButton(newGameBtn);
          },
          SELSAVIO.I18N.I18n.T("common.cancel"),
          NGUIText.Alignment.Center);
    }

    void CloseWin(INotification obj)
    {
        CloseWindowNotication closeObj = obj as CloseWindowNotication;
        // Closing any window with ID alert re-enables New Game, which also covers dismissing the
        // alert without pressing cancel; passing true lets the lookup find an inactive button.
        if(closeObj.ID == "alert")
        {    
            UIButton newGameBtn = View.lblNewGame.GetComponentInParent<UIButton>(true);
            Utils.enabledButton(newGameBtn);
           
        }
    }
    
    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, System.Action<INotification>>
        {
          { "CloseWindowNotication", CloseWin}
        };
        return dic;
    }

    public SettingsAccountView View
    {
        get
        {
            return ViewComponent as SettingsAccountView;
        }
    }
}
