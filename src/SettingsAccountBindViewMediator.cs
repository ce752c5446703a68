/*
 * Handles the bind screen's Google and Facebook events, binding an account that is not yet bound
 * and unbinding one that is. Binding goes through the platform login first and then a NetProxy
 * bind request. Unbinding disables the button, sends the request, and re-enables the button when
 * it succeeds. Each success shows a toast and refreshes the view, with a null check because the
 * view may be gone when the callback fires. Handlers are attached in OnRegister and detached in
 * OnRemove.
 */
using SELSAVIO.MVC;
using System.Collections;
using UnityEngine;

using System;
using System.Collections.Generic;
public class SettingsAccountBindViewMediator : GKContentMediator
{
    public new const string NAME = "SettingsAccountBindViewMediator";

    public SettingsAccountBindViewMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        View.BindGoogleHandler += BindGoogle;
        View.BindFacebookHandler += BindFacebook;
    }

    public override void OnRemove()
    {
        base.OnRemove();

        View.BindGoogleHandler -= BindGoogle;
        View.BindFacebookHandler -= BindFacebook;
    }

    protected override void OnCreate(object data)
    {
        base.SetTitle(SELSAVIO.I18N.I18n.T("settings.account.bindaccount"));

        View.InitUI();
        // The labels are set only after account info returns, so they show the bind state from
        // that request.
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

    private void BindGameCenter()
    {
       
    }

    private void BindFacebook()
    {
        // One button both binds and unbinds, and the current bind state picks the branch.
        if(! AccountProxy.isBindFB())
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            // A null, errored or cancelled result, or one with an empty raw result, ends with no
            // toast; only a non-empty result reaches the logged-in check.
            Facebook.Unity.FB.LogInWithReadPermissions(perms, delegate(Facebook.Unity.ILoginResult result) {
                if (result == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(result.RawResult))
                {
                    if (Facebook.Unity.FB.IsLoggedIn)
                    {
                        // The profile data fetched by AccountProxy becomes the bind request, and
                        // the toast and refresh wait for the server's answer.
                        AccountProxy.Instance.getFBInfo(delegate(Dictionary<string, object> receive)
                        {
                            NetProxy.Instance.OnBindFacebook(receive, delegate()
                            {
                                ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.account.bind.success"), "facebook_logo");
                                if (View != null)
                                    View.UpdateUI();
                            });
                        });
                    }
                    else
                    {
                        ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.account.login.failed"), "facebook_logo");
                    }
                }
        });
        }
        else
        {
            // The button stays disabled while the unbind request is pending and is re-enabled only
            // in its success callback; the request names the account by the fb_id key and the
            // stored Facebook ID.
            Utils.disabledButton(View.btnFacebook);
            NetProxy.Instance.OnUnbindAccount("fb_id", AccountProxy.FacebookID, delegate() {
                ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.account.unbind.success"), "facebook_logo");
                if (View != null) Utils.enabledButton(View.btnFacebook);
                if (View != null)
                    View.UpdateUI();
            });
        }
    }

    private void BindGoogle()
    {
        if(! AccountProxy.isBindGP())
        {
            AccountProxy.Instance.GoogleAuthenticate((result) =>
            {
                // On success, the bind request and the achievement seeding both start without
                // waiting for each other, and the achievement check runs after seeding whatever
                // the bind outcome.
                if (result == true)
                {
                    NetProxy.Instance.OnBindGoogle(delegate ()
                    {
                        ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.account.bind.success"), "google_plus_logo");
                        if (View != null)
                            View.UpdateUI();
                    });
                    AccountProxy.Instance.SeedGoogleAchievements(() =>
                    {
                        AccountProxy.Instance.CheckGoogleAchievements();
                    });
                }
                else
                {
                    ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.account.login.failed"), "google_plus_logo");
                }
            });
        }
        else
        {
            // Follows the same unbind pattern as Facebook, keyed gg_id with the stored Google ID.
            Utils.disabledButton(View.btnGoogle);
            NetProxy.Instance.OnUnbindAccount("gg_id", AccountProxy.GooglePlusID, delegate() {
                ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.account.unbind.success"), "google_plus_logo");
                if (View != null) Utils.enabledButton(View.btnGoogle);
                if (View != null)
                    View.UpdateUI();
            });
            
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, Action<INotification>>
        {
            
        };
        return dic;
    }

    public SettingsAccountBindView View
    {
        get
        {
            // Casts on every access and returns null when the component is not this view type.
            return ViewComponent as SettingsAccountBindView;
        }
    }
}
