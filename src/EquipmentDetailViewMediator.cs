/*
 * Turns the detail view's equip, unequip and break delegates into NetProxy requests that show an
 * indicator on the pressed button. The delegates are subscribed in OnRegister and unsubscribed in
 * OnRemove. Any player_equip_change notification closes the popup through the view's reverse
 * animation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;

public class EquipmentDetailViewMediator : GKContentMediator
{
    public const string NAME = "EquipmentDetailViewMediator";

    public EquipmentDetailView DetailView { get { return ViewComponent as EquipmentDetailView; } }

    public EquipmentDetailViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    #region override method
    public override void OnRegister()
    {
        base.OnRegister();

        DetailView.EquipHandler += OnEquip;
        DetailView.UnEquipHandler += OnUnEquip;
        DetailView.BreakEquipmenthandler += OnBreak;
    }
    public override void OnRemove()
    {
        base.OnRemove();

        DetailView.EquipHandler -= OnEquip;
        DetailView.UnEquipHandler -= OnUnEquip;
        DetailView.BreakEquipmenthandler -= OnBreak;
    }

    private void OnEquip(long EquipID)
    {
        // The indicator attaches to the pressed button, and the other button goes in the mutex
        // array alongside it.
        NetProxy.Instance.OnEquipItem(EquipID, new NetIndicatorVO()
        {
            trigger = DetailView.btnEquip.gameObject,
            mutexArray = new GameObject[] { DetailView.btnBreak.gameObject },
            POS = INDICATOR_POS.BUTTON,
        });
    }

    private void OnUnEquip(long EquipID, int type)
    {
        NetProxy.Instance.OnUnEquipItem(EquipID, type, new NetIndicatorVO()
        {
            trigger = DetailView.btnEquip.gameObject,
            mutexArray = new GameObject[] { DetailView.btnBreak.gameObject },
            POS = INDICATOR_POS.BUTTON,
        });
    }

    private void OnBreak(long EquipID)
    {
        NetProxy.Instance.OnEquipmentDecompose(EquipID, new NetIndicatorVO()
        {
            trigger = DetailView.btnBreak.gameObject,
            mutexArray = new GameObject[] { DetailView.btnEquip.gameObject },
            POS = INDICATOR_POS.BUTTON,
        });
    }

    protected override void OnCreate(object data)
    {
        EquipmentDetailData equipmentData = (EquipmentDetailData)data;
        DetailView.InitUI(equipmentData.equipVO, equipmentData.type);
        // Routes the window's custom close to OnClose so closing plays the reverse scale
        // animation.
        DetailView.window.OnCustomCloseHandler += DetailView.OnClose;
    }

    private void OnUpdateEquipment(SELSAVIO.MVC.INotification noti)
    {
        // Has no effect if the opening animation has not finished, because OnClose returns while
        // isReverse is false.
        DetailView.OnClose();
    }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>
        {
          {"player_equip_change", OnUpdateEquipment}
        };
    }
    #endregion

}
