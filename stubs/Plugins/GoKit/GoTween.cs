// Stand-in for GoKit's GoTween: moves the configured properties of one target.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoTween : AbstractGoTween
{
	readonly GoEaseType easeType;
	readonly List<AbstractTweenProperty> properties;
	bool prepared;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		easeType = config.easeType;
		setup(duration, config.iterations, config.delay);
		properties = config.properties.Select(p => p.copy()).ToList();
		onCompleteHandler = config.onCompleteHandler;
	}

	public object target { get; private set; }

	internal override void update(float deltaTime)
	{
		// A destroyed Unity target ends the tween without its handlers.
		if (target is UnityEngine.Object o && o == null)
			Go.removeTween(this);
		else
			base.update(deltaTime);
	}

	protected override void setLocalTime(float time, bool newIteration)
	{
		if (!prepared)
		{
			prepared = true;
			properties.RemoveAll(p => !p.prepare(target));
		}
		float eased = ease(easeType, duration > 0 ? time / duration : 1f);
		foreach (var p in properties)
			p.tick(target, eased);
	}

	internal static Transform transformOf(object target)
	{
		return target as Transform ?? (target as GameObject)?.transform ?? (target as Component)?.transform;
	}
}
