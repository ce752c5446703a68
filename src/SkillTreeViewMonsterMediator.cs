/*
 * Mediator for the monster tree: on create it clears the view, then setData loads the player's
 * monster skills and fixes the scroll bounds. It lists no notification interests, so skill changes
 * reach this tree only through SkillNavigation calling its playerSkillChange. Both properties
 * return the view component cast to SkillTreeViewMonster, or null for any other view type.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public partial class SkillTreeViewMonsterMediator : GKContentMediator
{
    new public const string NAME = "SkillTreeViewMonsterMediator";
    public SkillTreeViewMonsterMediator(object viewComponent) : base(NAME, viewComponent)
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
        // Calls are typed as SkillTreeViewMonster, so the derived setData with the scroll bounds
        // runs rather than the base one.
        SkillAttackMonsterListView.clearData();
        SkillAttackMonsterListView.setData();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
		Dictionary<string,Action<INotification>> dic = new Dictionary<string,Action<INotification>>();
        return dic;
    }
    private void playerSkillChange(INotification obj)
    {
        if (SkillAttackMonsterListView.gameObject.activeSelf)
        {
            SkillAttackMonsterListView.setData();
        }
    }

    public SkillTreeViewMonster SkillAttackMonsterListView
    {
        get { return ViewComponent as SkillTreeViewMonster; }
    }

    public SkillTreeViewMonster SkillTreeViewMonster
    {
        get
        {
            return ViewComponent as SkillTreeViewMonster;
        }
    }
}
