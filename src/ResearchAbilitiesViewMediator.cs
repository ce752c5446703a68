/*
 * Mediator for the abilities research content. On creation it sets the title, clears the view and
 * passes it the creation data as a worker, together with type number 5. It registers for no
 * notifications.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
public class ResearchAbilitiesViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchAbilitiesViewMediator";
    public ResearchAbilitiesViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }



    public ResearchAbilitiesView ResearchAbilitiesView
    {
        get { return ViewComponent as ResearchAbilitiesView; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override  void OnCreate(object data)
    {
        SetTitle(I18n.T("common.abilities"));
        ResearchAbilitiesView.clearData();
        // The data comes from ResearchBoardView.onAbilitiesClick and is null when no research
        // worker was busy; the as cast also yields null for any other type.
        ResearchAbilitiesView.setData(data as WelveLia.Worker, 5);
    }
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        var dict = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>
        { 
            
        };
        return dict;
    }
}
