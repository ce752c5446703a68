/*
 * Switches the player to another Google or Facebook account. Each click first shows a confirm
 * alert whose message depends on whether that platform is already bound. Only confirm runs the
 * sign-out and sign-in sequence, and cancel does nothing. After a successful sign-in, NetProxy is
 * asked for the other account's info; a failed sign-in shows a toast. Handlers are attached in
 * OnRegister and detached in OnRemove.
 */
using SELSAVIO.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsAccountSwitchViewMediator : GKContentMediator
{
    public new const string NAME = "SettingsAccountSwitchViewMediator";

    public SettingsAccountSwitchViewMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        View.SwitchGoogleHandler += SwitchGoogle;
        View.SwitchFacebookHandler += SwitchFacebook;
    }

    public override void OnRemove()
    {
        base.OnRemove();

        View.SwitchGoogleHandler -= SwitchGoogle;
        View.SwitchFacebookHandler -= SwitchFacebook;
    }

    protected override void OnCreate(object data)
    {
        SetTitle(SELSAVIO.I18N.I18n.T("settings.account.switchacount"));

        // Both UI calls run at once with no server request, because nothing on this screen depends
        // on account state.
        View.InitUI();
        View.UpdateUI();
    }

    private void SwitchGameCenter()
    {
        
    }
    private void SwitchFacebook()
    {
        // Logs out first, so the login that follows starts with no current Facebook session;
        // success is judged only by FB.IsLoggedIn, not by the result's error or cancel fields.
        System.Action CallFB = () =>
        {
            Facebook.Unity.FB.LogOut();
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            Facebook.Unity.FB.LogInWithReadPermissions(perms, delegate (Facebook.Unity.ILoginResult result) {
                if (Facebook.Unity.FB.IsLoggedIn)
                    NetProxy.Instance.OnGetOtherFBInfo();
                else
                    ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.account.login.failed"), "facebook_logo");
            });
        };

        // If Facebook is already bound, the alert shows step1_1 alone; otherwise it shows step1, a
        // space, then the same step1_1 text. Both confirm buttons run the same CallFB.
        if (AccountProxy.isBindFB())
        {
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.switchaccount.step1_1"),
                    SELSAVIO.I18N.I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE, 
                    WelveLia.ALERT_ICOM.Exclamation, SELSAVIO.I18N.I18n.T("common.confirm"), 
                    () =>
                    {
                        CallFB();
                    },
                    () =>
                    {
                    },
                    SELSAVIO.I18N.I18n.T("common.cancel"),
                    NGUIText.Alignment.Center);
        }
        else
        {
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.switchaccount.step1") + " " + SELSAVIO.I18N.I18n.T("alert.notice.switchaccount.step1_1"),
              SELSAVIO.I18N.I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE,
              WelveLia.ALERT_ICOM.Exclamation, SELSAVIO.I18N.I18n.T("common.confirm"),
              () => 
              {
                  CallFB();
              },
              () => 
              {
              },
              SELSAVIO.I18N.I18n.T("common.cancel"),
              NGUIText.Alignment.Center);
        }
    }

    private void SwitchGoogle()
    {
        // Signs out of Play Games before authenticating again; a true result requests the other
        // account's info, and anything else shows the failure toast.
        System.Action CallGP = () =>
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();

            AccountProxy.Instance.GoogleAuthenticate((result) =>
            {
                if (result == true)
                    NetProxy.Instance.OnGetOtherGPInfo();
                else
                    ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.account.login.failed"), "google_plus_logo");
            });
        };
       
        // Uses the same message choice as Facebook: a bound account sees step1_1 only, and an
        // unbound one gets step1 in front.
        if(AccountProxy.isBindGP())
        {

            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.switchaccount.step1_1"),
              SELSAVIO.I18N.I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE,
              WelveLia.ALERT_ICOM.Exclamation, SELSAVIO.I18N.I18n.T("common.confirm"),
              () =>
              {
                  CallGP();
              },
              () =>
              {

              },
              SELSAVIO.I18N.I18n.T("common.cancel"),
              NGUIText.Alignment.Center);
        }
        else
        {
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.switchaccount.step1") + " " + SELSAVIO.I18N.I18n.T("alert.notice.switchaccount.step1_1"),
              SELSAVIO.I18N.I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE,
              WelveLia.ALERT_ICOM.Exclamation, SELSAVIO.I18N.I18n.T("common.confirm"),
              () =>
              {
                  CallGP();
              },
              () =>
              {
              },
              SELSAVIO.I18N.I18n.T("common.cancel"),
              NGUIText.Alignment.Center);
        }
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, System.Action<INotification>>
        {
            
        };
        return dic;
    }

    public SettingsAccountSwitchView View
    {
        get
        {
            return ViewComponent as SettingsAccountSwitchView;
        }
    }
}
