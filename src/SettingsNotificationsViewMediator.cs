/*
 * Sets the notifications window title and fills the view from stored settings when the content is
 * created. Registering and removal only call the base class, and no notifications are listened
 * for. The view reaches NetProxy and PushNotificationProxy on its own.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsNotificationsViewMediator : GKContentMediator
{
    new public const string NAME = "SettingsNotificationsViewMediator";

    public SettingsNotificationsViewMediator(object viewComponent) : base(NAME, viewComponent) { }

    /// <summary>
    /// Called when the Mediator is registered
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// Called when the Mediator is removed.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("settings.notifications"));

        // Runs after the title is set; initData reads the proxy on each creation, so the toggles
        // show the values stored at that time.
        SettingsNotificationsView.initData();
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>();
        return dic;
    }

    public SettingsNotificationsView SettingsNotificationsView { get { return (ViewComponent as SettingsNotificationsView); } }
}
