// Stand-in for GoKit's tween base: time, iterations, direction and handlers.
using System;

public abstract class AbstractGoTween
{
	protected float duration, totalDuration, delay;
	protected int iterations;
	protected Action<AbstractGoTween> onCompleteHandler, onUpdateHandler;
	bool running = true;
	float totalElapsedTime;
	int lastIteration = -1;

	public bool isReversed { get; protected set; }
	internal float delayTime { get { return delay; } }
	internal float length { get { return float.IsInfinity(totalDuration) ? duration : totalDuration; } }

	protected void setup(float duration, int iterations, float delay)
	{
		this.iterations = iterations;
		this.delay = delay;
		setDuration(duration);
	}

	protected void setDuration(float d)
	{
		duration = d;
		totalDuration = iterations < 0 ? float.PositiveInfinity : d * iterations;
	}

	public void setOnCompleteHandler(Action<AbstractGoTween> handler) { onCompleteHandler = handler; }
	public void setOnUpdateHandler(Action<AbstractGoTween> handler) { onUpdateHandler = handler; }

	public void pause() { running = false; }
	public void playForward() { isReversed = false; play(); }
	public void playBackwards() { isReversed = true; play(); }

	void play()
	{
		running = true;
		Go.addTween(this);
	}

	internal void goTo(float time)
	{
		totalElapsedTime = Math.Max(0, Math.Min(time, totalDuration));
		applyAt(totalElapsedTime);
	}

	/// <summary>Moves the tween by one frame's time; the delay is waited once, before the first play.</summary>
	internal virtual void update(float deltaTime)
	{
		if (!running) return;
		if (delay > 0 && !isReversed)
		{
			delay -= deltaTime;
			if (delay > 0) return;
			deltaTime = -delay;
			delay = 0;
		}
		// deltaTime is used as given. GoKit also scales it by the tween's timeScale, which this
		// stub does not have.
		totalElapsedTime += isReversed ? -deltaTime : deltaTime;
		bool done = isReversed ? totalElapsedTime <= 0 : totalElapsedTime >= totalDuration;
		goTo(totalElapsedTime);
		if (onUpdateHandler != null) onUpdateHandler(this);
		if (!done) return;
		running = false;
		Go.removeTween(this);
		if (onCompleteHandler != null) onCompleteHandler(this);
	}

	void applyAt(float total)
	{
		int iteration = duration > 0 ? (int)Math.Min(total / duration, int.MaxValue) : 0;
		// Each loop restarts from the start here, as in GoKit's RestartFromBeginning loop type.
		// GoKit's PingPong type, where every other loop runs backwards, has no counterpart in this
		// stub.
		float local = duration > 0 ? total - iteration * duration : 0;
		if (iterations >= 0 && iteration >= iterations) { iteration = Math.Max(0, iterations - 1); local = duration; }
		bool newIteration = lastIteration >= 0 && iteration != lastIteration;
		lastIteration = iteration;
		setLocalTime(local, newIteration);
	}

	protected abstract void setLocalTime(float time, bool newIteration);

	internal static float ease(GoEaseType type, float t)
	{
		if (type == GoEaseType.Linear) return t;
		int family = ((int)type - 1) / 3, kind = ((int)type - 1) % 3;
		if (kind == 0) return easeIn(family, t);
		if (kind == 1) return 1 - easeIn(family, 1 - t);
		return t < 0.5f ? easeIn(family, 2 * t) / 2 : 1 - easeIn(family, 2 - 2 * t) / 2;
	}

	static float easeIn(int family, float t)
	{
		switch (family)
		{
			case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
			case 1: return t * t;
			case 2: return t * t * t;
			case 3: return t * t * t * t;
			case 4: return t * t * t * t * t;
			case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
			case 7: return t <= 0 || t >= 1 ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
			case 8: return t * t * (2.70158f * t - 1.70158f);
			default: return 1 - bounceOut(1 - t);
		}
	}

	static float bounceOut(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
