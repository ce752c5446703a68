/*
 * Controls StoreNavigation. When created, it builds the tabs and, if data is given, jumps to the
 * tab that data names. It subscribes to no notifications.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

public class StoreNavigationMediator : GKContentMediator
{
    public new const string NAME = "StoreNavigationMediator";
    public StoreNavigationMediator(object viewComponent)
		: base(NAME, viewComponent) {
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
        StoreNavigation.initData();
        // data is optional. When present it must be a boxed int, because jumpStoreTargetPoint
        // casts it.
        if (data != null)
            StoreNavigation.jumpStoreTargetPoint(data);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {

        // An empty map means this mediator handles no notifications.
        Dictionary<string, Action<INotification>> notifications = new Dictionary<string, Action<INotification>>();
        return notifications;

    }

    public StoreNavigation StoreNavigation
    {
        // This is null if the view component is not a StoreNavigation.
        get { return ViewComponent as StoreNavigation; }
    }
}
