/*
 * Mediator for the city development research content. On creation it titles the window, clears the
 * view and passes the creation data to it as a worker with type number 3. Its notification list is
 * empty.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
public class ResearchCityDevViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchCityDevViewMediator";
    public ResearchCityDevViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }



    public ResearchCityDevView ResearchCityDevView
    {
        get { return ViewComponent as ResearchCityDevView; }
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
        SetTitle(I18n.T("city.development"));
        ResearchCityDevView.clearData();
        // The worker comes from ResearchBoardView.onCityDevClick and is null when no research
        // worker was busy, or when the data is of another type.
        ResearchCityDevView.setData(data as WelveLia.Worker, 3);
    }
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        var dict = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>
        { 
            
        };
        return dict;
    }
}
