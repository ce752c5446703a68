/*
 * Opens a single battle report. OnCreate sets the title, keeps the string array passed as data,
 * and asks NetProxy for the report whose id is the array's first entry. CallBack then passes the
 * reply as ReportContent to the ReportSingleDialog view, if that view is present.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;
using System;

public class ReportSingleDialogMediator : GKContentMediator
{
    public new const string NAME = "ReportSingleDialogMediator";

    public string[] valueList = null;

    public ReportSingleDialogMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    protected override void OnCreate(object data)
    {
        SetTitle(SELSAVIO.I18N.I18n.T("dialogs.message.report"));
        Debug.Log("****" + data);
        valueList = data as string[];
        NetProxy.Instance.GetReportById(valueList[0], CallBack);
    }

    private void CallBack(MessageContentVO vo)
    {
        if (Report != null)
        {
            // The third entry of valueList sets the flag: any value other than "0" gives true.
            Report.SetData(vo as ReportContent, valueList[2] != "0");
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        Dictionary<string, Action<INotification>> dict = new Dictionary<string, Action<INotification>>();
        return dict;
    }

    public ReportSingleDialog Report
    {
        get { return (ViewComponent as ReportSingleDialog); }
    }
}
