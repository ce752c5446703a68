/*
 * Binds the WatchtowerDetails view to the MVC framework. On creation it takes the incoming data as
 * a WatchTowerVO, sets the localized window title and hands the VO to the view's SetData, and it
 * subscribes to no notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class WatchtowerDetailsMediator : GKContentMediator
{
    public new const string NAME = "WatchtowerDetailsMediator";

    public WatchtowerDetailsMediator(object viewComponent)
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
        // The cast yields null when data is not a WatchTowerVO.
        GKView.WatchTowerVO vo = data as GKView.WatchTowerVO;
        SetTitle(I18n.T("common.watchtower"));

        WatchtowerDetails.SetData(vo);
    }

    public WatchtowerDetails WatchtowerDetails
    {
        get
        {
            return ViewComponent as WatchtowerDetails;
        }
    }


    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, Action<INotification>> dict =
                                              new Dictionary<string, Action<INotification>>();

        return dict;
    }
}
