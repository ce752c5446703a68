/*
 * Mediator for the city defense research content. When created it sets the title, clears the view
 * and hands it the creation data as a worker, together with type number 4. No notifications are
 * registered.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
public class ResearchCityDefViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchCityDefViewMediator";
    public ResearchCityDefViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }



    public ResearchCityDefView ResearchCityDefView
    {
        get { return ViewComponent as ResearchCityDefView; }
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
        SetTitle(I18n.T("city.defense"));
        ResearchCityDefView.clearData();
        // The worker comes from ResearchBoardView.onCityDefClick and is null when no research
        // worker was busy; a non-worker object also becomes null through the as cast.
        ResearchCityDefView.setData(data as WelveLia.Worker, 4);
    }
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        var dict = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>
        { 
            
        };
        return dict;
    }
}
