/*
 * Connects EquipTypeListView to notifications. On create it sets the title and initializes the
 * view, and on back it only restores the title. Resource, worker and equip-change notifications
 * refresh the view only while its GameObject is active. Worker notifications affect only crafting
 * mode (type 0).
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using I18N = SELSAVIO.I18N;
using WelveLia;

public class EquipTypeListViewMediator : GKContentMediator
{
    public const string NAME = "EquipTypeListViewMediator";

    public EquipTypeListView EquipTypeListView { get { return ViewComponent as EquipTypeListView; } }

    /// <summary>
    /// Set once a busy equipment-craft worker has caused a reload, so later worker_doing
    /// notifications skip reloading; nothing in this class resets it.
    /// </summary>
    private bool isDoingWork = false;
    public EquipTypeListViewMediator(object viewComponent)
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
        EquipTypeListData equipTypeListData = (EquipTypeListData)data;
        // The title key is "common." plus the lowercased enum member name, e.g. a member named Foo
        // gives "common.foo".
        SetTitle(I18N.I18n.T("common." + ((EquipTypeConstants)(equipTypeListData.equipType)).ToString().ToLower()));
        // Clearing first matters because initData appends rows to the view's list.
        EquipTypeListView.clearData();
        EquipTypeListView.initData(equipTypeListData.equipType, equipTypeListData.viewType, equipTypeListData.playerEquipmentID);
    }


    protected override void OnBack(object data)
    {
        EquipTypeListData equipTypeListData = (EquipTypeListData)data;
        SetTitle(I18N.I18n.T("common." + ((EquipTypeConstants)(equipTypeListData.equipType)).ToString().ToLower()));
    }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>
        {
            { "resource_change", UpdateResourceChange},
            { "worker_doing", DoingWork},
            { "finishworker", UpdateWork},
            { "cancelWorker", UpdateWork},
            { WorkerNotication.WORKER_REACH_ENDTIME, UpdateWork},
            { "player_equip_change", PlayerEquipChange}
        };
    }

    private void UpdateResourceChange(SELSAVIO.MVC.INotification noti)
    {
        if (EquipTypeListView != null && EquipTypeListView.gameObject.activeSelf)
        {
            EquipTypeListView.setSliverValue();
        }        
    }

    private void DoingWork(SELSAVIO.MVC.INotification obj)
    {
        if (EquipTypeListView == null || !EquipTypeListView.gameObject.activeSelf)
        {
            return;
        }
        if (EquipTypeListView.type == 0)
        {
            if (!isDoingWork)
            {
                var worker = CityProxy.Instance.getEquipCraftWorker();
                // Reloads only when a craft worker exists, has equipment assigned and is busy.
                if (worker != null && worker.equipWorker != null && worker.status == WorkerStatus.BUSY)
                {
                    EquipTypeListView.listView.ReloadData();
                    isDoingWork = true;
                }
            }
        }
    }
    private void UpdateWork(SELSAVIO.MVC.INotification obj)
    {
        if (EquipTypeListView == null || !EquipTypeListView.gameObject.activeSelf)
        {
            return;
        }
        if (EquipTypeListView.type == 0)
        {
            WorkerNotication wn = (WorkerNotication)obj;
            WelveLia.Worker worker = wn.worker;
            if (worker.type == WorkerType.EQUIPMENT)
            {
                // A finished or timed-out equipment job closes the list and sends a
                // MoveSlotNotication for the blacksmith building if one exists. A cancelled one is
                // marked idle locally and the rows reload.
                if (wn.Name == "finishworker"
                    || wn.Name == WorkerNotication.WORKER_REACH_ENDTIME)
                {
                    GKFrameManager.Instance.Hide(EquipTypeListView.window.id);
                    var blackSmith = CityProxy.Instance.City.FindBlackSmithBuilding();
                    if (blackSmith != null)
                    {
                        SendNotification(new MoveSlotNotication(blackSmith.slot, 0.5f));
                    }
                }
                else
                {
                    worker.status = WorkerStatus.IDLE;
                    EquipTypeListView.listView.ReloadData();
                }
            }
        }
    }


    private void PlayerEquipChange(SELSAVIO.MVC.INotification obj)
    {
        if (EquipTypeListView == null || !EquipTypeListView.gameObject.activeSelf)
        {
            return;
        }
        EquipNotication equipNotication = (EquipNotication)obj;
        if (equipNotication.equip != null)
        {
            // A non-null equip refreshes only when its EQUIP_TYPE equals the view's `type`; a null
            // equip always refreshes.
            if (equipNotication.equip.equipmentGDS.EQUIP_TYPE == EquipTypeListView.type)
            {
                EquipTypeListView.updatePlayerEquipList(true);
            }
        }
        else
        {
            EquipTypeListView.updatePlayerEquipList(true);
        }
    }

}
