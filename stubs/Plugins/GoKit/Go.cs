// Stand-in for GoKit's Go: the tween list, run every frame over game time by a hidden behaviour.
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType
{
	Linear,
	SineIn, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut, CubicIn, CubicOut, CubicInOut,
	QuartIn, QuartOut, QuartInOut, QuintIn, QuintOut, QuintInOut, ExpoIn, ExpoOut, ExpoInOut,
	CircIn, CircOut, CircInOut, ElasticIn, ElasticOut, ElasticInOut, BackIn, BackOut, BackInOut,
	BounceIn, BounceOut, BounceInOut
}

public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static GoKitRunner runner;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractGoTween tween)
	{
		if (runner == null)
		{
			tweens.Clear();
			var go = new GameObject("GoKit") { hideFlags = HideFlags.HideInHierarchy };
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<GoKitRunner>();
		}
		if (!tweens.Contains(tween)) tweens.Add(tween);
	}

	public static bool removeTween(AbstractGoTween tween) { return tweens.Remove(tween); }

	public static void killAllTweensWithTarget(object target)
	{
		tweens.RemoveAll(t => t is GoTween g && Equals(g.target, target));
	}

	internal static void update(float deltaTime)
	{
		foreach (var t in tweens.ToArray())
			if (tweens.Contains(t)) t.update(deltaTime);
	}

	internal static void clear() { tweens.Clear(); }
}

internal class GoKitRunner : MonoBehaviour
{
	/// <summary>
	/// Tweens advance only here, by scaled Time.deltaTime; GoKit's other update types (LateUpdate,
	/// FixedUpdate, time-scale independent) are not offered.
	/// </summary>
	void Update() { Go.update(Time.deltaTime); }
	void OnDestroy() { Go.clear(); }
}
