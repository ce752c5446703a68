/*
 * Connects IAPRewardView to the MVC framework. On creation, the data it receives, an IapVO passed
 * from IAPView.OnClickPaymentMore, is cast, and the view is cleared and refilled.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using UnityEngine;

public class IAPRewardViewMediator : GKContentMediator
{
    public new const string NAME = "IAPRewardViewMediator";

    public IAPRewardViewMediator(object viewComponent)
        : base(IAPRewardViewMediator.NAME, viewComponent)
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

    public IAPRewardView IAPRewardView
    {
        get
        {
            return this.ViewComponent as IAPRewardView;
        }
    }

    protected override void OnCreate(object data)
    {
        // A data object of another type makes this cast throw InvalidCastException; clearing comes
        // first because initData appends gifts.
        WelveLia.IapVO iapVO = (WelveLia.IapVO)data;
        this.IAPRewardView.clearData();
        this.IAPRewardView.initData(iapVO);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // Empty, so this mediator reacts to no notifications.
        var dic = new Dictionary<string, Action<INotification>>();
        return dic;
    }
}
