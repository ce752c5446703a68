/*
 * Watches for player inactivity with two repeating Unity invokes that raise events. An inactivity
 * timer fires every 6 s once the FTE is complete, and a claim monitor fires every 3 s while it is
 * started. A left click or an open window restarts both in every such frame, so each event fires
 * only after a full quiet interval. Stopping a started claim monitor also stops the tutorial's
 * current task.
 */
using UnityEngine;
using System;
using  SELSAVIO.MVC;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(QuestTutorialMonitorMediator))]
public class QuestTutorialMonitor : MonoBehaviour
{
    /// <summary>
    /// When this flag is set, ResetInactivityMonitor restarts the 3 s repeat; while it is clear, a
    /// reset only cancels.
    /// </summary>
    bool startClaimMonitor;

    public event Action OnInactivityTimeElapsed;
    public event Action OnInactivityMonitorElapsed;

    protected virtual void Start()
    {
        ResetInactivityTimer();
    }

    public void StartClaimMonitor()
    {
        startClaimMonitor = true;
        ResetInactivityMonitor();
    }

    private void ResetInactivityMonitor()
    {
        CancelInvoke("RaiseOnInactivityMonitorElapsed");
        if(startClaimMonitor)
            InvokeRepeating("RaiseOnInactivityMonitorElapsed", 3.0f, 3.0f);
    }

    public void StopClaimMonitor()
    {
        if (startClaimMonitor)
        {
            // The flag is cleared first, so a second call does not stop the tutorial task again
            // and only cancels the invoke.
            startClaimMonitor = false;
            ( Facade.Instance.RetrieveProxy(TutorialProxy.NAME) as TutorialProxy ).StopCurrentTask();
        }
        CancelInvoke("RaiseOnInactivityMonitorElapsed");
    }

    public void ModifyFTERate()
    {
        CancelInvoke("RaiseOnInactivityTimerElapsed");
        // The first event fires at once and then every 1 s, whatever the FTE state. The next reset
        // from Update brings the interval back to 6 s, but only when the FTE is complete.
        InvokeRepeating("RaiseOnInactivityTimerElapsed", 0.0f, 1.0f);
    }

    private void ResetInactivityTimer()
    {
        if( PlayerProxy.Instance == null )
            return;

        // Before the FTE is complete, no timer is started or restarted here, so a timer already
        // running keeps its old schedule.
        if( !PlayerProxy.Instance.FTEComplete )
            return;

        CancelInvoke("RaiseOnInactivityTimerElapsed");
        InvokeRepeating("RaiseOnInactivityTimerElapsed", 6.0f, 6.0f);
    }

    private void RaiseOnInactivityTimerElapsed()
    {
        if (OnInactivityTimeElapsed != null)
            OnInactivityTimeElapsed();
    }

    private void RaiseOnInactivityMonitorElapsed()
    {
        if( OnInactivityMonitorElapsed != null )
            OnInactivityMonitorElapsed();
    }

    protected virtual void Update()
    {
        // While any window stays open, both timers are restarted every frame and so never elapse.
        if(Input.GetMouseButtonDown(0) ||
		  MainGame.Instance.frame.HaveOpenWindows)
        {
            ResetInactivityTimer();
            ResetInactivityMonitor();
        }

		if (Input.GetKeyDown (KeyCode.Alpha3)) {
			// Pressing the 3 key replaces the recommended task with one built from this fixed task
			// id.
			WelveLia.TaskVO task = new WelveLia.TaskVO (new GKServer.ApiTaskVO { id = 1010012 });
			TaskProxy.Instance.RecommendedTaskOverride = task;
		}
    }
}
