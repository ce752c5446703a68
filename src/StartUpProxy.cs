/*
 * Reports loading progress: each assignment to LoadingStep adds an equal share of 100 to a running
 * total and sends it with the step name in lowercase.
 */
using System;
using SELSAVIO.MVC;
using UnityEngine;

public class StartUpProxy : Proxy
{
    public const string NAME = "StartUpProxy";

    private float count;
    private LoadingStep step;
    /// <summary>
    /// With four LoadingStep values each step adds 25. The total is never capped, so assigning more
    /// times than there are values passes 100.
    /// </summary>
    private float stepCount = 100f / Enum.GetValues(typeof(LoadingStep)).Length;

    public StartUpProxy() : base(NAME)
    {
    }

    public LoadingStep LoadingStep
    {
        get { return step; }
        set
        {
            step = value;
            ProcessStep();
        }
    }

    private void ProcessStep()
    {
        // Convert.ToInt32 rounds the float: with three values the steps send 33, 67 and 100.
        this.SendNotification(new LoadingNotication(Convert.ToInt32(count += stepCount), step.ToString().ToLower()));
    }

    public static StartUpProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(StartUpProxy.NAME) as StartUpProxy; }
    }
}
