// Stand-in for GoKit's tween collections: GoTweenFlow (tweens at given start times) and GoTweenChain (one after another).
using System;
using System.Collections.Generic;

public class GoTweenCollectionConfig
{
	public int iterations = 1;

	public GoTweenCollectionConfig setIterations(int iterations) { this.iterations = iterations; return this; }
}

public abstract class AbstractGoTweenCollection : AbstractGoTween
{
	class Item { public float start, length, last = -1; public AbstractGoTween tween; }
	readonly List<Item> items = new List<Item>();
	float lastTime;

	protected AbstractGoTweenCollection(GoTweenCollectionConfig config)
	{
		setup(0, config.iterations, 0);
	}

	protected float end { get { return duration; } }

	protected void add(float startTime, AbstractGoTween tween)
	{
		Go.removeTween(tween);
		var item = new Item { start = startTime + tween.delayTime, tween = tween, length = tween.length };
		items.Insert(items.FindLastIndex(x => x.start <= item.start) + 1, item);
		extend(item.start + item.length);
	}

	protected void extend(float until) { setDuration(Math.Max(duration, until)); }

	protected override void setLocalTime(float time, bool newIteration)
	{
		// A new loop puts the tweens already played back to their start, last first.
		if (newIteration)
			for (int i = items.Count - 1; i >= 0; i--)
				if (items[i].last > 0) seek(items[i], 0);
		bool forward = newIteration || time >= lastTime;
		lastTime = time;
		for (int n = 0; n < items.Count; n++)
		{
			var item = items[forward ? n : items.Count - 1 - n];
			float local = Math.Max(0, Math.Min(time - item.start, item.length));
			if (local != item.last && (item.last >= 0 || local > 0)) seek(item, local);
		}
	}

	static void seek(Item item, float local)
	{
		item.last = local;
		item.tween.goTo(local);
	}
}

public class GoTweenFlow : AbstractGoTweenCollection
{
	public GoTweenFlow(GoTweenCollectionConfig config) : base(config) { }

	public GoTweenFlow insert(float startTime, AbstractGoTween tween) { add(startTime, tween); return this; }
}

public class GoTweenChain : AbstractGoTweenCollection
{
	public GoTweenChain(GoTweenCollectionConfig config) : base(config) { }

	public GoTweenChain append(AbstractGoTween tween) { add(end, tween); return this; }
	public GoTweenChain appendDelay(float delay) { extend(end + delay); return this; }
}
