/*
 * Mediator for SelectRallyTime whose registration, removal and creation add nothing to the base,
 * and which listens for no notifications. The SelectRallyTime property casts the view component
 * with as, so it returns null for any other type.
 */
using SELSAVIO;
using WelveLia;
using System;
using System.Collections.Generic;
using UnityEngine;
using MVC = SELSAVIO.MVC;

public class SelectRallyTimeMediator : GKContentMediator
{
    public new const string NAME = "SelectRallyTimeMediator";

    public SelectRallyTimeMediator(object viewComponent)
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

    protected override void OnCreate(object data)
    {
    }

    public override IDictionary<string, Action<MVC.INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, Action<MVC.INotification>>();
        return dic;
    }

    public SelectRallyTime SelectRallyTime
    {
        get { return this.ViewComponent as SelectRallyTime; }
    }
}
