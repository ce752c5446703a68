/*
 * Drives the watchtower list screen. On creation it shows a network indicator over the list and
 * requests march info, and the callback feeds WatcherTowerProxy's list into the view. The
 * update_watch_tower notification repeats the same fetch, and an item click opens the
 * watch_tower_details content with the clicked VO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class WatchtowerListMediator : GKContentMediator
{
    public new const string NAME = "WatchtowerListMediator";

    public WatchtowerListMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();

        // Subscribes to view clicks once the mediator is registered.
        WatchtowerList.ClickItemHandler += ClickItemHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("common.watchtower"));

        NetIndicatorManager.Instance.ShowIndicator(13060, new NetIndicatorVO()
        {
            POS = INDICATOR_POS.LIST,
            Mask = true,
            trigger = WatchtowerList.listView.gameObject,
        });

        NetProxy.Instance.OnGetWaterTowerMarchInfo(() =>
            {
                List<GKView.WatchTowerVO> list = WatcherTowerProxy.Instapnce.WatchtowerList;
                // The view property is a cast of ViewComponent, so the callback skips the update
                // when that cast yields null.
                if (WatchtowerList != null)
                {
                    WatchtowerList.SetData(list);
                }
            });
    }


    public WatchtowerList WatchtowerList
    {
        get
        {
            return ViewComponent as WatchtowerList;
        }
    }


    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, Action<INotification>> dict =
                                              new Dictionary<string, Action<INotification>>();

        dict["update_watch_tower"] = UpdateData;
        return dict;
    }

    private void UpdateData(INotification noti)
    {
      NetProxy.Instance.OnGetWaterTowerMarchInfo(() =>
           {
               List<GKView.WatchTowerVO> list = WatcherTowerProxy.Instapnce.WatchtowerList;
               if (WatchtowerList != null)
               {
                   WatchtowerList.SetData(list);
               }
           });
    }

    void ClickItemHandler(GKView.WatchTowerVO obj)
    {
        // Opens the content registered under watch_tower_details, the ID that WatchtowerDetails
        // declares, passing the clicked VO as its data.
        WatchtowerList.window.ShowContent("watch_tower_details", obj);
    }
}
