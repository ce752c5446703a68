/*
 * Mediator for the development tree: on create it clears the view and fills it through setData. It
 * lists no notification interests, so skill changes reach this tree only through SkillNavigation
 * calling its playerSkillChange.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillTreeViewDevelopMediator : GKContentMediator
{
	new public const string NAME = "SkillTreeViewDevelopMediator";
	public SkillTreeViewDevelopMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}
	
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
        SkillDevelopListView.clearData();
        SkillDevelopListView.setData();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        Dictionary<string, Action<INotification>> dic = new Dictionary<string, Action<INotification>>();

        return dic;
    }

    private void playerSkillChange(INotification obj)
    {
        // The view's data is reloaded only while its game object is active.
        if (SkillDevelopListView.gameObject.activeSelf)
        {
            SkillDevelopListView.setData();
        }
    }

    public SkillTreeViewDevelop SkillDevelopListView
    {
        get { return ViewComponent as SkillTreeViewDevelop; }
    }
}
