/*
 * Connects ResearchInfoView to its creation data and game notifications. OnCreate keeps the
 * ResearchNode passed in, titles the window with its research name and renders the panel. The node
 * is kept because every later refresh re-runs initData with that same object. Resource changes and
 * finished workers refresh only while the view's GameObject is active. A research change first
 * reloads the node's level from ResearchProxy, and only while this content is the one showing.
 */
using System;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;

public class ResearchInfoViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchInfoViewMediator";

    private ResearchNode researchNode;

    public ResearchInfoViewMediator(object viewComponent) : base(NAME, viewComponent) { }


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
        // The creation data must be a ResearchNode; any other type makes this cast throw.
        researchNode = (ResearchNode)data;

        SetTitle(ResearchProxy.Instance.getResearchName(researchNode.ID));

		this.ResearchInfoView.initData(researchNode);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() { 
                                                                 { "resource_change", ResourceChange }, 
                                                                 { "player_research_change", playerResearchChange }, 
                                                                 { "finishworker", ResourceChange }
                                                             };
    }

    private void ResourceChange(INotification obj)
    {
        if (this.ResearchInfoView == null || !this.ResearchInfoView.gameObject.activeSelf)
        {            
            return;
        }

        this.ResearchInfoView.initData(researchNode);
    }

    public ResearchInfoView ResearchInfoView
    {
        get { return (ViewComponent as ResearchInfoView); }
    }

    private void playerResearchChange(INotification obj)
    {
        if (ResearchInfoView != null)
        {
            if (ResearchInfoView.window != null)
            {                
                if (ResearchInfoView.window.CurrentContentId == "researchinfoview_content")
                {
                    Dictionary<string, int> list = ResearchProxy.Instance.getResearchsByType(researchNode.Type);
                    string keyID = researchNode.ID.ToString();
                    
                    // A research missing from the type's level map is treated as level 0.
                    if (list.ContainsKey(keyID))
                    {
                        // Passing isChangeColor true also recolors the passed-in node's own
                        // display before the panel re-renders.
                        researchNode.set(researchNode.ID, list[keyID], researchNode.Type, false, true);
                    }
                    else
                    {
                        researchNode.set(researchNode.ID, 0, researchNode.Type, false, true);
                    }
                    ResearchInfoView.initData(researchNode);
                }
            }
        }
    }
}
