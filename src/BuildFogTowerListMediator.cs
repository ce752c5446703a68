/*
 * Mediator for the fog tower list. When the content is created, it sets the title and hands the
 * list of map points to the view. When a row is clicked, it closes both fog tower dialogs and
 * sends a map search for the chosen point. It subscribes to the view's search event while
 * registered and listens to no notifications.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GKView;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;

public class BuildFogTowerListMediator : GKContentMediator
{
    public new const string NAME = "BuildFogTowerListMediator";
    public BuildFogTowerListMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
        this.view.SearchMapHandler += SearchMap;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        this.view.SearchMapHandler -= SearchMap;
    }

    protected override void OnCreate(object data)
    {
        this.SetTitle(I18n.T("common.towerlist"));
        // The create data must be a List<MapViewPoint>; any other type reaches the view as null.
        view.SetData(data as List<MapViewPoint>);
    }

    void SearchMap(int[] arr)
    {
        GKFrameManager.Instance.Hide("build_fog_tower_dialog");
        GKFrameManager.Instance.Hide("build_fog_tower_list_dialog");
        // arr holds x, y and the id added by BuildFogTowerItem, in that order, so it needs three
        // entries.
        this.SendNotification(new SearchMapNotification(arr[0], arr[1], arr[2], true, false));
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, System.Action<INotification>> dic = new Dictionary<string, System.Action<INotification>>();
        return dic;
    }

    public BuildFogTowerList view
    {
        get
        {
            return ViewComponent as BuildFogTowerList;
        }
    }
}
