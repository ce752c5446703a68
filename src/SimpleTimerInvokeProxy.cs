/*
 * Runs delayed callbacks off the BestHTTP heartbeat: registering the proxy subscribes it to
 * HTTPManager heartbeats, and removing it unsubscribes. A heartbeat is ignored unless more than
 * one second of Time.time has passed since the last processed one. On a processed tick, each
 * queued TimerTask is either decremented or, once its count is at or below zero, has its callback
 * run and is dropped.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using SELSAVIO.MVC;
using UnityEngine;

public class SimpleTimerInvokeProxy : Proxy, IHeartbeat
{
	public const string NAME = "SimpleTimerInvokeProxy";
	private float m_lastHeartBeat = 0.0f;
	private List<TimerTask> m_timerList = new List<TimerTask>();
    
	public SimpleTimerInvokeProxy() : base(NAME)
	{
	}
    
	public override void OnRegister()
	{
		HTTPManager.Heartbeats.Subscribe(this);
	}
    
	public override void OnRemove()
	{
		HTTPManager.Heartbeats.Unsubscribe(this);
	}
    
	public static SimpleTimerInvokeProxy Instance
	{
		get { return Facade.Instance.RetrieveProxy(SimpleTimerInvokeProxy.NAME) as SimpleTimerInvokeProxy; }
	}

	public void OnHeartbeatUpdate(TimeSpan diff)
	{
		float now = Time.time;
		// Because m_lastHeartBeat starts at 0, the first tick is processed only once Time.time
		// exceeds 1.
		if (Mathf.Abs(now - m_lastHeartBeat) <= 1)
		{
			return;
		}
        
		// Tasks for which ExecuteCountDown returns true are removed in the same pass that runs
		// their callbacks.
		m_timerList.RemoveAll((TimerTask i) => { return ExecuteCountDown(i); });
		m_lastHeartBeat = now;
	}

	/// <summary>
	/// The time is counted in processed ticks, not seconds: time 3 becomes 2, 1 and then 0, and the
	/// callback fires on the fourth tick, while time 0 fires on the next tick.
	/// </summary>
	public void AddTimerTask(int time, Action callback)
	{
		TimerTask task = new TimerTask();
		task.m_count = time;
		task.m_callBack = callback;
		m_timerList.Add(task);
	}

	/**
     * execute count down method, use in delegate
     * @param: task, a TimerTask object
     * @return: is remove this timer from timer waitlist
     */
	private bool ExecuteCountDown(TimerTask Task)
	{
		if (Task.m_count <= 0)
		{
			Task.m_callBack();
			return true;
		}
		else
		{
			Task.m_count--;
		}
		return false;
	}

	public void OnDispose()
	{
		Facade.RemoveProxy(ProxyName);
	}
}
