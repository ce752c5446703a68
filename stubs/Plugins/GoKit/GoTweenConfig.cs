// Stand-in for GoKit's GoTweenConfig: the properties to move and the tween settings.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	internal int iterations = 1;
	internal float delay;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal Action<AbstractGoTween> onCompleteHandler;

	GoTweenConfig add(AbstractTweenProperty p) { properties.Add(p); return this; }

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return add(new VectorTweenProperty(0, endValue, isRelative)); }
	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return add(new VectorTweenProperty(1, endValue, isRelative)); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return add(new VectorTweenProperty(2, endValue, isRelative)); }
	public GoTweenConfig scale(float endValue, bool isRelative = false) { return scale(new Vector3(endValue, endValue, endValue), isRelative); }
	public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false) { return add(new RotationTweenProperty(false, endValue, null, isRelative)); }
	public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false) { return add(new RotationTweenProperty(true, Vector3.zero, endValue, isRelative)); }
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return add(new FloatTweenProperty(propertyName, endValue, isRelative)); }
	public GoTweenConfig materialColor(Color endValue, string colorName = "_Color", bool isRelative = false) { return add(new MaterialColorTweenProperty(colorName, endValue, isRelative)); }

	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	/// <summary>
	/// Only the count is taken. GoKit's setIterations also accepts a loop type, and this stub has
	/// no field for one.
	/// </summary>
	public GoTweenConfig setIterations(int iterations) { this.iterations = iterations; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { onCompleteHandler = handler; return this; }
}
