/*
 * Connects TaskView to the MVC facade. On registration it subscribes to the view's events, turning
 * a finished claim transition into the "taskViewClaimItemTransitionComplete" notification and a
 * tab change into a window title suffixed with the mission text. OnCreate sets the base title and
 * builds the view through initData. The three notifications it listens for rerun initData or start
 * the refresh animation, but only while the view exists and is active.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

/// <summary>
/// 任务主窗口Mediator
/// </summary>
public class TaskViewMediator : GKContentMediator
{
    public const string NAME = "TaskViewMediator";

    public TaskViewMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();

        (m_viewComponent as TaskView).OnClaimKingdomItemTransitionComplete += OnClaimKingdomItemTransitionComplete;
        TaskView.onTitleChange += onTitleChange;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        (m_viewComponent as TaskView).OnClaimKingdomItemTransitionComplete -= OnClaimKingdomItemTransitionComplete;
        // Removes the handlers that OnRegister added, so they are detached once the mediator is
        // removed.
        TaskView.onTitleChange -= onTitleChange;
    }

    private void OnClaimKingdomItemTransitionComplete()
    {
        Facade.SendNotification(new Notification("taskViewClaimItemTransitionComplete"));
    }

    private void onTitleChange(string str)
    {
        // The tab label from TaskView is joined with the localized mission text by one space.
        SetTitle(str + " " + I18n.T("common.mission"));
    }
    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("common.mission"));
        TaskView.initData();
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>
        {
            { "updateTaskListNotification", updateTaskList },
            { "updateAllianceTaskListNotification", updateAllianceTaskList },
            { "alliance_task_refresh_begin", allianceTaskRefreshBegin }
        };
    }

    private void updateTaskList(INotification obj)
    {
		// Both list notifications rerun initData, which rebuilds whichever tab is currently
		// active.
		if (TaskView != null && TaskView.gameObject.activeSelf) {
			TaskView.initData ();
		}
    }

    private void updateAllianceTaskList( INotification obj )
    {
        if (TaskView != null && TaskView.gameObject.activeSelf)
        {
            TaskView.initData();
        }
    }

    private void allianceTaskRefreshBegin( INotification obj )
    {
        if(TaskView != null && TaskView.gameObject.activeSelf)
        {
            TaskView.refreshBegin();
        }
    }

    /// <summary>
    /// Null when the view component is not a TaskView, which the handlers check before use.
    /// </summary>
    public TaskView TaskView
    {
        get { return ViewComponent as TaskView; }
    }
} // class TaskViewMediator
