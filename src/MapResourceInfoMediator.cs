/*
 * Mediates the map resource panel. It sets the title and passes the cell to the panel once, at
 * creation.
 */
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;
using System.Collections.Generic;
using System;

public class MapResourceInfoMediator : GKContentMediator {
    public new const string NAME = "MapResourceInfoMediator";

    public MapResourceInfo MapResourceInfo {
        get {
            return ViewComponent as MapResourceInfo;
        }
    }

    public MapResourceInfoMediator(object viewComponent) : base(NAME, viewComponent){
    }

    public override void OnRegister(){
        base.OnRegister();
    }

    public override void OnRemove(){
        base.OnRemove();
    }

    protected override void OnCreate(object data) {
        var mapcell = data as MapCellVO;
        SetTitle(SELSAVIO.I18N.I18n.T("dialogs.mapresource.title"));

        MapResourceInfo.SetData(mapcell);

    }

    /// <summary>
    /// Returns an empty map, so this mediator handles no notifications and the text never changes
    /// after OnCreate.
    /// </summary>
    public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests(){
        var dic = new System.Collections.Generic.Dictionary<string, Action<INotification>>();
        return dic;
    }
}
