// Stand-in for iTween: ValueTo, MoveTo and ShakeRotation run over game time by an iTween component on the target,
// with callbacks sent by SendMessage as iTween does.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	public bool isRunning;

	Hashtable args;
	string type, tweenName;
	float time, delayLeft;
	LoopType loopType;
	GoEaseType curve;
	float elapsed;
	bool started, reverse, killed, local;
	int kind; // value kind: 0 float, 1 Vector2, 2 Vector3, 3 Color
	Vector4 from, to;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		var h = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shake"); }

	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (var t in target.GetComponents<iTween>()) t.Kill();
	}

	public static void StopByName(GameObject target, string name)
	{
		if (target == null) return;
		foreach (var t in target.GetComponents<iTween>())
			if (t.tweenName == name) t.Kill();
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		if (target == null || args == null) return;
		var clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// A new move or shake replaces the running one of the same kind on that object.
		if (type != "value")
			foreach (var other in target.GetComponents<iTween>())
				if (other.type == type) other.Kill();
		target.AddComponent<iTween>().Init(type, clean);
	}

	void Init(string type, Hashtable a)
	{
		this.type = type;
		args = a;
		tweenName = a["name"] as string;
		time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
		delayLeft = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
		var easeType = Parse(a["easetype"], EaseType.easeOutExpo);
		loopType = Parse(a["looptype"], LoopType.none);
		local = a["islocal"] is bool b && b;
		string n = easeType.ToString();
		// The spring ease is approximated here by an elastic-out curve, and punch, which lacks the
		// "ease" prefix, runs linear. iTween has its own formulas for spring and punch.
		if (easeType == EaseType.spring) curve = GoEaseType.ElasticOut;
		else if (!n.StartsWith("ease")) curve = GoEaseType.Linear;
		else
		{
			string k = n.StartsWith("easeInOut") ? "InOut" : n.StartsWith("easeIn") ? "In" : "Out";
			curve = (GoEaseType)Enum.Parse(typeof(GoEaseType), n.Substring(4 + k.Length) + k);
		}
	}

	static T Parse<T>(object v, T fallback) where T : struct
	{
		if (v is T t) return t;
		return v is string s && Enum.TryParse(s, true, out T p) ? p : fallback;
	}

	void Kill()
	{
		killed = true;
		isRunning = false;
		Destroy(this);
	}

	void Begin()
	{
		started = isRunning = true;
		if (type == "value")
		{
			from = ToVector(args["from"], out kind);
			to = ToVector(args["to"], out kind);
		}
		else if (type == "move")
		{
			Vector3 p = local ? transform.localPosition : transform.position, end = p;
			if (args["position"] is Vector3 v) end = v;
			else if (args["position"] is Transform tr) end = local ? tr.localPosition : tr.position;
			if (args.ContainsKey("x")) end.x = Convert.ToSingle(args["x"]);
			if (args.ContainsKey("y")) end.y = Convert.ToSingle(args["y"]);
			if (args.ContainsKey("z")) end.z = Convert.ToSingle(args["z"]);
			from = p;
			to = end;
		}
		else
		{
			Vector3 amount = args["amount"] is Vector3 v ? v : Vector3.zero;
			if (args.ContainsKey("x")) amount.x = Convert.ToSingle(args["x"]);
			if (args.ContainsKey("y")) amount.y = Convert.ToSingle(args["y"]);
			if (args.ContainsKey("z")) amount.z = Convert.ToSingle(args["z"]);
			from = transform.localEulerAngles;
			to = amount;
		}
		Callback("onstart", null, false);
	}

	void Update()
	{
		if (killed) return;
		float dt = args["ignoretimescale"] is bool b && b ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			delayLeft -= dt;
			if (delayLeft > 0) return;
			dt = -delayLeft;
			Begin();
		}
		elapsed += dt;
		float pct = time > 0 ? Math.Min(1f, elapsed / time) : 1f;
		Apply(reverse ? 1 - pct : pct, pct >= 1);
		if (killed || pct < 1) return;
		if (loopType == LoopType.none)
		{
			isRunning = false;
			Callback("oncomplete", null, false);
			Kill();
		}
		else
		{
			elapsed = 0;
			if (loopType == LoopType.pingPong) reverse = !reverse;
		}
	}

	void Apply(float p, bool end)
	{
		if (type == "shake")
		{
			Vector3 offset = end ? Vector3.zero : new Vector3(to.x * Jitter(), to.y * Jitter(), to.z * Jitter()) * (1 - p);
			transform.localRotation = Quaternion.Euler((Vector3)from + offset);
			Callback("onupdate", null, false);
			return;
		}
		var v = from + (to - from) * AbstractGoTween.ease(curve, p);
		if (type == "move")
		{
			if (local) transform.localPosition = v; else transform.position = v;
			Callback("onupdate", null, false);
		}
		else
			Callback("onupdate", kind == 0 ? v.x : kind == 1 ? new Vector2(v.x, v.y) : kind == 2 ? (object)(Vector3)v : new Color(v.x, v.y, v.z, v.w), true);
	}

	static float Jitter() { return UnityEngine.Random.Range(-1f, 1f); }

	static Vector4 ToVector(object o, out int kind)
	{
		switch (o)
		{
			case Vector2 v2: kind = 1; return new Vector4(v2.x, v2.y, 0, 0);
			case Vector3 v3: kind = 2; return v3;
			case Color c: kind = 3; return new Vector4(c.r, c.g, c.b, c.a);
			default: kind = 0; return new Vector4(o == null ? 0 : Convert.ToSingle(o), 0, 0, 0);
		}
	}

	// Sends the named callback to its target (default: this object) with its params, or the tweened value for "onupdate" of ValueTo.
	void Callback(string key, object value, bool useValue)
	{
		object cb = args[key];
		if (cb == null) return;
		object param = useValue ? value : args[key + "params"];
		if (cb is string method)
		{
			var target = args[key + "target"] as GameObject ?? gameObject;
			target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		}
		else if (cb is Delegate d)
			d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : new[] { param });
	}
}
