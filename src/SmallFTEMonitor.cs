using SELSAVIO.MVC;
using System;
using UnityEngine;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(SmallFTEMonitorMediator))]
public class SmallFTEMonitor : MonoBehaviour {

	/// <summary>
	/// First delay, in seconds, used when the timer is reset; after the first raise it drops to 2,
	/// so later resets wait 2 s instead of 5.
	/// </summary>
	private int time = 5;
	public event Action OnInactivityTimeElapsed;
	

    // Use this for initialization
    void Start () {
        ResetInactivityTimer();
    }

	// Update is called once per frame
	void Update () {
        // Resetting every frame while a window is open means the event never fires until all
        // windows are closed and the full delay has passed.
        if (MainGame.Instance.frame.HaveOpenWindows)
        {
            ResetInactivityTimer();
        }
    }

    /// <summary>
    /// Resets a timer to RaiseOnInactivityTimerElapsed - e.g. when player so something (building, clicking a timer etc...)
    /// </summary>
    private void ResetInactivityTimer()
    {
        if (PlayerProxy.Instance == null)
        {
            return;
        }

        // Until the FTE is complete the timer is never started, so no inactivity event is raised.
        if (!PlayerProxy.Instance.FTEComplete)
        {
            return;
        }

        this.CancelInvoke("RaiseOnInactivityTimerElapsed");
        // InvokeRepeating reads time now, so a change to time only takes effect on the next reset.
        this.InvokeRepeating("RaiseOnInactivityTimerElapsed", time, time);
    }

    /// <summary>
    /// Called repeatedly by the inactivity timer.
    /// </summary>
    private void RaiseOnInactivityTimerElapsed()
    {
        // Shortens the delay for later resets only; the current repeat keeps its interval.
        time = 2;
        if (OnInactivityTimeElapsed != null)
            OnInactivityTimeElapsed();
    }

}
