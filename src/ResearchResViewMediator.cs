/*
 * Sets up the resource research content. On creation it titles the window, clears the view, and
 * fills it with the passed Worker and category value 1. With no notification interests, it
 * refreshes only when created again.
 */
using System;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class ResearchResViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchResViewMediator";

    public ResearchResViewMediator(object viewComponent) : base(NAME, viewComponent) { }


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
        SetTitle(I18n.T("common.resource"));

        this.ResearchResView.clearData();
        this.ResearchResView.setData(data as Worker, 1);

    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() { 

                                                             };
    }

    public ResearchResView ResearchResView
    {
        get { return (ViewComponent as ResearchResView); }
    }
}
