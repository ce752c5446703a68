/*
 * Mediator for the store screen. On creation it sets the title, builds the view at once if
 * PaymentProxy already holds offers, and asks PaymentProxy to reload them. The
 * "purchaseUIInitialzed" notification rebuilds the view only when the offer IDs differ from those
 * shown. "purchaseComplete" triggers another reload.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using UnityEngine;

public class IAPViewMediator : GKContentMediator
{
    public new const string NAME = "IAPViewMediator";

    public IAPViewMediator(object view)
        : base(IAPViewMediator.NAME, view)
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

    private IAPView IAPView{
    get {
        return this.m_viewComponent as IAPView;
    }
}
    protected override void OnCreate(object data)
    {
        SetTitle (SELSAVIO.I18N.I18n.T ("common.get_gold", null));

        // With no offers yet, building waits for the "purchaseUIInitialzed" notification.
        if (PaymentProxy.Instance.iapList.Count > 0) {
            this.IAPView.clearData ();
            this.IAPView.initData ();
        }
        
        UpdateIapList();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>> {
            { "purchaseUIInitialzed", InitIapList },
            { "purchaseComplete", UpdateIapList}
        };
    }

    private void InitIapList(INotification noti = null) {
        if (this.IAPView != null && this.IAPView.gameObject.activeSelf) { 
            // The list has changed if the counts differ or any ID in iapList is missing from
            // preIDList.
            bool listChanged = (this.IAPView.preIDList.Count != PaymentProxy.Instance.iapList.Count);

            // 全是对象匹配，不是简单的个数匹配
            if (!listChanged)
            {
                foreach (var iap in PaymentProxy.Instance.iapList)
                {
					if(!this.IAPView.preIDList.Contains(iap.Id))
                    {
                        listChanged = true;
                        break;
                    }
                }
            }

            if (listChanged) 
            {
     
                // Cleared first because initData appends pages and IDs to the existing lists.
                this.IAPView.clearData();
                this.IAPView.initData();
            }
        }
    }
    private void UpdateIapList(INotification noti = null)
    {
        PaymentProxy.Instance.InitIAPForUI ();
    }  
}
