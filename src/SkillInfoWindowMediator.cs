/*
 * Mediator that connects SkillInfoWindow to the MVC framework. On create it treats the data as the
 * SkillTreeView that opened the popup and passes it to initData. Afterwards it forwards
 * "player_skill_change" notifications to the window while its game object is active.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillInfoWindowMediator : GKContentMediator
{
	new public const string NAME = "SkillInfoWindowMediator";
	public SkillInfoWindowMediator(object viewComponent) : base(NAME, viewComponent)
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
        // A direct cast, so data of any other type throws InvalidCastException here.
        SkillTreeView skillTreeView = (SkillTreeView) data;
		SkillInfoWindow.initData(skillTreeView);
    }
	

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
		Dictionary<string,Action<INotification>> dic = new Dictionary<string,Action<INotification>>();
		dic.Add("player_skill_change",playerSkillChange);
		return dic;
    }
	
	private void playerSkillChange(INotification obj)
    {
        // Skips refreshes while the window is hidden or its view is not a SkillInfoWindow.
        if (SkillInfoWindow == null || !SkillInfoWindow.gameObject.activeSelf)
        {
            return;
        }
        SkillInfoWindow.playerSkillChange();
    }

    public SkillInfoWindow SkillInfoWindow
    {
        get { return ViewComponent as SkillInfoWindow; }
    }
}
