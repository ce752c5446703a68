/*
 * Mediator for the research board. On creation it titles the window, clears the view's remembered
 * sub-panel and then reloads the busy worker, so no panel from before is redrawn against new data.
 * It forwards player_research_change to the view.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

public class ResearchBoardViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchBoardViewMediator";
    public ResearchBoardViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }



    public ResearchBoardView ResearchBoardView
    {
        get { return ViewComponent as ResearchBoardView; }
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
        SetTitle(I18n.T("common.research"));
        ResearchBoardView.clearData();
        ResearchBoardView.initData();
    }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>> {
            {"player_research_change", playerResearchChange},
        };
    }

    private void playerResearchChange(SELSAVIO.MVC.INotification obj)
    {
        // The notification is dropped while the board is missing or inactive, so only a visible
        // board redraws its open sub-panel.
        if (ResearchBoardView == null || ResearchBoardView.gameObject.activeSelf == false)
            return;
        ResearchBoardView.playerResearchChange();
    }
}
