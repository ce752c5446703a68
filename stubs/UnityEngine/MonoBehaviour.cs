// Stand-in for UnityEngine.MonoBehaviour: lifecycle messages called by name, SendMessage, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Behaviours here receive lifecycle messages, SendMessage calls and coroutines started by name
	/// through a reflection lookup (Messages.Find, cached per type and name). Coroutines run as a
	/// stack of nested enumerators that EngineLoop steps each frame. Activation changes drive
	/// Awake, OnEnable and OnDisable through the awoken and enableCalled flags. Unlike Unity, an
	/// AsyncOperation finishes in one jump, and some failures that Unity reports as errors are only
	/// warnings here.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableCalled;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName);
			if (m == null) { Debug.LogWarning($"Coroutine '{methodName}' couldn't be started: no such method on {GetType().Name}"); return null; }
			var it = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
			return it == null ? null : Coroutines.Start(this, it, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(c => c.owner == this && ReferenceEquals(c.root, routine));
		public void StopCoroutine(Coroutine routine) => Coroutines.Stop(c => c.owner == this && ReferenceEquals(c, routine));
		public void StopCoroutine(string methodName) => Coroutines.Stop(c => c.owner == this && c.methodName == methodName);
		public void StopAllCoroutines() => Coroutines.Stop(c => c.owner == this);

		public void Invoke(string methodName, float time) => EngineLoop.invokes.Add(new EngineLoop.InvokeEntry { owner = this, method = methodName, at = Time.time + time, repeat = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.invokes.Add(new EngineLoop.InvokeEntry { owner = this, method = methodName, at = Time.time + time, repeat = Math.Max(0, repeatRate) });
		public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => EngineLoop.invokes.Any(i => i.owner == this);
		public bool IsInvoking(string methodName) => EngineLoop.invokes.Any(i => i.owner == this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float waitUntil;
		internal int lastFrame = -1;
		internal bool done;
		internal bool Ready(bool endOfFrame)
		{
			if (done || lastFrame == Time.frameCount) return false;
			switch (wait)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= waitUntil;
				case Coroutine c: return c.done;
				case WWW w: return w.isDone;
				case AsyncOperation a: return a.isDone;
				default: return !endOfFrame;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only 0 or 1, and allowSceneActivation and priority have no effect here; in
		/// Unity, progress climbs through values in between.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public bool allowSceneActivation = true;
		public int priority;
	}

	static class Coroutines
	{
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
			{
				// Unity logs this inactive-object case as an error, but here it is a warning, so
				// log handlers see LogType.Warning.
				Debug.LogWarning($"Coroutine couldn't be started because the game object '{owner?.name}' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = routine, methodName = name };
			c.stack.Push(routine);
			EngineLoop.coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void Stop(Predicate<Coroutine> match)
		{
			foreach (var c in EngineLoop.coroutines) if (match(c)) c.done = true;
			EngineLoop.coroutines.RemoveAll(c => c.done);
		}
		internal static void Step(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			c.wait = null;
			while (!c.done)
			{
				if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { c.done = true; break; }
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; break; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (cur is Coroutine other && other.done) continue;
				if (cur is WaitForSeconds ws) c.waitUntil = Time.time + ws.seconds;
				c.wait = cur;
				break;
			}
		}
	}

	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Find(Type type, string name)
		{
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out var m)) return m;
				for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				return cache[(type, name)] = m;
			}
		}
		// Calls a message on one behaviour; returns false if it has no such method.
		internal static bool Call(MonoBehaviour b, string name, object arg = null)
		{
			var m = Find(b.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				args = new[] { arg != null && pt.IsInstanceOfType(arg) ? arg : arg == null ? (pt.IsValueType ? Activator.CreateInstance(pt) : null) : Convert(arg, pt) };
			}
			try
			{
				if (m.Invoke(b, args) is IEnumerator it && b.gameObject.activeInHierarchy) b.StartCoroutine(it);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}
		static object Convert(object v, Type t) { try { return System.Convert.ChangeType(v, t); } catch { return t.IsValueType ? Activator.CreateInstance(t) : null; } }

		internal static void Send(GameObject[] targets, string name, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var g in targets)
			{
				if (!Object.Alive(g) || !g.activeInHierarchy) continue;
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour b && Object.Alive(b) && Call(b, name, value)) any = true;
			}
			// Unity reports a missing receiver with RequireReceiver as an error, but here it is
			// only a warning.
			if (!any && options == SendMessageOptions.RequireReceiver && targets.Length > 0)
				Debug.LogWarning($"SendMessage {name} has no receiver!");
		}
	}

	static class Lifecycle
	{
		internal static void Register(Component c) { if (c is MonoBehaviour b) EngineLoop.behaviours.Add(b); }
		internal static void Added(Component c)
		{
			Register(c);
			if (c is MonoBehaviour b && c.gameObject.activeInHierarchy) Activate(b);
		}
		static void Activate(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Messages.Call(b, "Awake"); }
			if (Object.Alive(b) && b.gameObject.activeInHierarchy && b.enabled && !b.enableCalled) { b.enableCalled = true; Messages.Call(b, "OnEnable"); }
		}
		static void Deactivate(MonoBehaviour b)
		{
			Coroutines.Stop(c => c.owner == b);
			if (b.enableCalled) { b.enableCalled = false; Messages.Call(b, "OnDisable"); }
		}
		internal static void Changed(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now) return;
			if (now) BecameActive(g); else BecameInactive(g);
		}
		static void BecameActive(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour b && Object.Alive(b) && g.activeInHierarchy) Activate(b);
			foreach (var ch in g.transform.children.ToArray())
				if (g.activeInHierarchy && ch.gameObject.activeSelf && Object.Alive(ch.gameObject)) BecameActive(ch.gameObject);
		}
		// A loaded scene's roots become active: their behaviours wake (Awake, OnEnable) in script execution order, then in hierarchy order;
		// one that is inactive by then (an earlier Awake turned it off) waits until it is activated.
		internal static void SceneActivated(IEnumerable<GameObject> roots)
		{
			var all = roots.SelectMany(r => r.SelfAndDescendants(false)).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in all.OrderBy(b => (b.GetType().GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault() as DefaultExecutionOrder)?.order ?? 0))
				if (Object.Alive(b) && b.gameObject.activeInHierarchy) Activate(b);
		}
		internal static void BecameInactive(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour b && Object.Alive(b)) Deactivate(b);
			foreach (var ch in g.transform.children.ToArray())
				if (ch.gameObject.activeSelf && Object.Alive(ch.gameObject)) BecameInactive(ch.gameObject);
		}
		internal static void EnabledChanged(Behaviour bh)
		{
			if (!(bh is MonoBehaviour b) || !Object.Alive(b) || !b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled && !b.enableCalled) { b.enableCalled = true; Messages.Call(b, "OnEnable"); }
			else if (!b.enabled && b.enableCalled) { b.enableCalled = false; Messages.Call(b, "OnDisable"); }
		}
	}
}
