/*
 * Counts Value from from to to in invokes repeated every 0.033 seconds, running onChange on each
 * step and onFinish once at the end; set or the inspector fields supply the range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TweenNumber : MonoBehaviour
{
	public long from;
	public long to = 10;
	public float duration = 2f;
	public bool ignoreTimeScale;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onFinish = new List<EventDelegate>();

	public long Value 
	{ 
		get;
		set; 
	}

	private const float TIME_SPACE = 0.033f;

	private float tweenTime;

	private float amountPerDelta;
	
	public void set(long from, long to, float duration = 2f) 
	{
		this.from = from;
		this.to = to;
		this.duration = duration;
	}

	public void play()
	{
		tweenTime = 0f;
		amountPerDelta = 1f / this.duration;
		InvokeRepeating("tweenNumber", 0f, TIME_SPACE);
	}

	public void tweenNumber()
	{
		float durationSpace = ignoreTimeScale ? RealTime.deltaTime : TIME_SPACE;
		// Progress grows by step/duration: a duration of 2 adds 0.0165 per tick and reaches 1
		// after about 61 ticks; with ignoreTimeScale the real frame delta is the step.
		Value = System.Convert.ToInt64(Mathf.Lerp(from, to, tweenTime += amountPerDelta * durationSpace));
		EventDelegate.Execute(this.onChange);

		if(tweenTime >= 1f)
		{
			Value = this.to;
			EventDelegate.Execute(this.onFinish);
			CancelInvoke();
		}
	}
}
