using SELSAVIO.MVC;
using System.Collections.Generic;

public class SkillTreeViewMonsterMediator : GKContentMediator
{
    public const string NAME = "SkillTreeViewMonsterMediator";
    public SkillTreeViewMonster SkillTreeViewMonster
    {
        get
        {
            return ViewComponent as SkillTreeViewMonster;
        }
    }

    public SkillTreeViewMonsterMediator(object viewComponent)
        : base(NAME, viewComponent)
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

    /// <summary>
    /// Clears the view before filling it, so data from an earlier open does not carry over.
    /// </summary>
    protected override void OnCreate(object data)
    {
        SkillTreeViewMonster.clearData();
        SkillTreeViewMonster.setData();
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        // The dictionary is returned empty, so this mediator subscribes to no notifications and
        // playerSkillChange is never reached through it.
        IDictionary<string, System.Action<INotification>> list = new Dictionary<string, System.Action<INotification>>(); 
        return list; 
    }

    private void playerSkillChange(INotification obj)
    {
        // Refreshes only while the view is active; a hidden view is filled again by OnCreate
        // instead.
        if (SkillTreeViewMonster.gameObject.activeSelf)
            SkillTreeViewMonster.setData();
    }


}
