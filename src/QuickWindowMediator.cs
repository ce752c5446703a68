/*
 * Mediator for QuickWindow that adds nothing to base registration or removal and subscribes to no
 * notifications, since it returns an empty dictionary.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using MVC = SELSAVIO.MVC;

public class QuickWindowMediator : Mediator
{
    public new const string NAME = "QuickWindowMediator";

    public QuickWindowMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    public override IDictionary<string, Action<MVC.INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, Action<MVC.INotification>>();
        return dic;
    }
}
