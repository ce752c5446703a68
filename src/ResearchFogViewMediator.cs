/*
 * Mediator for the fog research content. On creation it titles the window, clears the view and
 * gives it the creation data as a worker with type number 6. It listens to no notifications.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
public class ResearchFogViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchFogViewMediator";
    public ResearchFogViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }



    public ResearchFogView ResearchFogView
    {
        get { return ViewComponent as ResearchFogView; }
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
        SetTitle(I18n.T("common.fog"));
        ResearchFogView.clearData();
        // The worker comes from ResearchBoardView.onFogClick and is null when no research worker
        // was busy, or when the data is of another type.
        ResearchFogView.setData(data as WelveLia.Worker, 6);
    }
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        var dict = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>
        { 
            
        };
        return dict;
    }
}
