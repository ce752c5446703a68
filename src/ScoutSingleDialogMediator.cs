/*
 * Opens a report of being scouted. OnCreate sets the title and asks NetProxy for the report whose
 * id is the first entry of the string array passed as data. CallBack passes the reply as
 * ScoutContent to the ScoutSingleDialog view, if that view is present.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;
using System;

public class ScoutSingleDialogMediator : GKContentMediator
{
    public new const string NAME = "ScoutSingleDialogMediator";

    public string[] valueList = null;

    public ScoutSingleDialogMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    protected override void OnCreate(object data)
    {
        SetTitle(SELSAVIO.I18N.I18n.T("dialogs.message.bescout.title"));
        Debug.Log("****" + data);
        valueList = data as string[];
        NetProxy.Instance.GetReportById(valueList[0], CallBack);
    }

    private void CallBack(MessageContentVO vo)
    {
        if (Report != null)
        {
            Report.SetData(vo as ScoutContent);
        }
    }

    /// <summary>
    /// Returns an empty map, so this mediator handles no notifications.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        Dictionary<string, Action<INotification>> dict = new Dictionary<string, Action<INotification>>();
        return dict;
    }

    public ScoutSingleDialog Report
    {
        get { return (ViewComponent as ScoutSingleDialog); }
    }
}
