/*
 * Sets up the military research content. On creation it titles the window, clears the view, and
 * fills it with the passed Worker and category value 2, where the resource mediator passes 1. It
 * subscribes to no notifications, so the content changes only when created again.
 */
using System;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class ResearchMilitaryViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchMilitaryViewMediator";

    public ResearchMilitaryViewMediator(object viewComponent) : base(NAME, viewComponent) { }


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
        SetTitle(I18n.T("common.military"));

        this.ResearchMilitaryView.clearData();
        this.ResearchMilitaryView.setData(data as Worker, 2);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() { 

                                                             };
    }

    public ResearchMilitaryView ResearchMilitaryView
    {
        get { return (ViewComponent as ResearchMilitaryView); }
    }
}
