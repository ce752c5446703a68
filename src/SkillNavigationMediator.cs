/*
 * Mediator for SkillNavigation: on create it sets the window title and builds the tabs through
 * initData. It forwards "player_skill_change" notifications to the navigation only while its game
 * object is active, so point labels and the visible tree stay current.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class SkillNavigationMediator : GKContentMediator
{
    new public const string NAME = "SkillNavigationMediator";
    public SkillNavigationMediator(object viewComponent) : base(NAME, viewComponent)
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
		SetTitle(I18n.T("common.skills"));
        // initData returns at once if already initialised, so creating this content again does not
        // add more pages.
        SkillNavigation.initData();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
		Dictionary<string,Action<INotification>> dic = new Dictionary<string,Action<INotification>>();
		dic.Add("player_skill_change",playerSkillChange);
        return dic;
    }
    private void playerSkillChange(INotification obj)
    {
        if (SkillNavigation == null || !SkillNavigation.gameObject.activeSelf)
            return;
        SkillNavigation.playerSkillChange();
    }
    public SkillNavigation SkillNavigation
    {
        get { return ViewComponent as SkillNavigation; }
    }
}
