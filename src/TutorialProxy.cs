/*
 * Holds the running tutorial task and its step index and turns them into notifications. StartTask
 * resets the index to -1, sends StartTutorial and triggers the first step. Each TriggerNextStep
 * sends TriggerTutorialStep carrying the next step, or StopTutorial once the list runs out. A task
 * is just an ordered list of steps.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class TutorialProxy : Proxy
{
    #region Instance
    public const string NAME = "Tutorial";
    #endregion

    #region Data Members
    /// <summary>
    /// This is a static flag, so it is shared across instances; OnRemove clears it when the proxy
    /// is removed.
    /// </summary>
    public static bool initFTE = false;

    TutorialTaskVO currentTask;
    /// <summary>
    /// The index is -1 before the first trigger, so the first increment selects step 0.
    /// </summary>
    int currentStepIndex = -1;
    #endregion

    #region Constructor
    public TutorialProxy() : base(NAME) { }
    #endregion

    public override void OnRemove()
    {
        initFTE = false;
    }

    #region Public Methods
    public void TriggerNextStep(bool isPrevStepCompletedByNotification = false)
    {
        if (currentTask == null)
            return;

        ++currentStepIndex;
        if (isPrevStepCompletedByNotification)
        {
            string completeStepIfReceived;

            //連續上一個step都有設定CompleteStepIfReceived, 則同樣不用再點擊了, 因此在這裡一次就將currentStepIndex推往下個step.
            TutorialStepVO prevStep = currentTask[currentStepIndex - 1];
            completeStepIfReceived = prevStep.Notifications.CompleteStepIfReceived;
            for (int i = currentStepIndex; i < currentTask.Count; ++i)
            {
                TutorialStepVO step = currentTask[i];
                if (step.Notifications.CompleteStepIfReceived == completeStepIfReceived)
                    ++currentStepIndex;
                else
                    break;
            }
        }

        if (currentStepIndex < currentTask.Count)
        {
            TutorialStepVO step = currentTask[currentStepIndex];
            SendNotification(new TriggerTutorialStepNotification(step));
        }
        else
        {
            // Running past the last step ends the task the same way an explicit stop does.
            StopCurrentTask();
        }
    }

    public void StartTask(TutorialTaskVO task, bool isTaskAbordable = false)
    {
        currentTask = task;
        currentStepIndex = -1;
        SendNotification(new StartTutorialNotification(isTaskAbordable));
        TriggerNextStep();
    }

    public TutorialTaskVO CurrentTask { get { return currentTask; } }
    public int GetCurrentStepIndex() { return currentStepIndex; }

    public void StopCurrentTask()
    {
        TutorialTaskVO task = currentTask;
        // The task is cleared before the notification is sent, so StopTutorial handlers that call
        // TriggerNextStep return early; the stopped task travels as the notification body.
        currentTask = null;
        SendNotification(new Notification("StopTutorial", task));
    }
    #endregion
}

#region Tutorial Task
public class TutorialTaskVO : List<TutorialStepVO>
{

}
#endregion

#region Tutorial Notification
public class StartTutorialNotification : Notification
{
    bool m_IsTaskAbordable;

    public StartTutorialNotification(bool isTaskAbordable = false)
        : base("StartTutorial")
    {
        m_IsTaskAbordable = isTaskAbordable;
    }

    public bool IsTaskAbordable { get { return m_IsTaskAbordable; } }
}

public class TriggerTutorialStepNotification : Notification
{
    TutorialStepVO step;

    public TriggerTutorialStepNotification(TutorialStepVO step)
        : base("TriggerTutorialStep")
    {
        this.step = step;
    }

    public TutorialStepVO Step { get { return step; } }
}
#endregion
