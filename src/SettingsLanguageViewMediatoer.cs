/*
 * Binds the language view to the framework. On register it listens for the view's switch callback,
 * and on create it sets the window title and calls InitView. When the view reports a new language,
 * it sends a restart_game notification. It registers no notification interests of its own.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsLanguageViewMediatoer : GKContentMediator
{
    new public const string NAME = "SettingsLanguageViewMediatoer";

    public SettingsLanguageViewMediatoer(object viewComponent) : base(NAME, viewComponent) { }

    /// <summary>
    /// Called when the Mediator is registered
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();

        // Added here and removed in OnRemove, so a removed mediator is no longer called by the
        // view.
        SettingsLanguageView.OnSwitchLanguageHandler += OnSwitchLanguage;
    }

    /// <summary>
    /// Called when the Mediator is removed.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        SettingsLanguageView.OnSwitchLanguageHandler -= OnSwitchLanguage;
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("common.language"));
        SettingsLanguageView.InitView();
    }

    void OnSwitchLanguage()
    {
        SendNotification(new DefaultNotication("restart_game"));
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>();
        return dic;
    }

    public SettingsLanguageView SettingsLanguageView { get { return (ViewComponent as SettingsLanguageView); } }
}
