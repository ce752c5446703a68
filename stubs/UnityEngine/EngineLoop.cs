// Stand-in for the Unity player loop: the host API (frames, posted actions, resources folder, reset) that the Player and the tests drive.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float FrameStep = 1f / 30f;
		// Debug.Log* lines are not written to the console when set (env var UNITY_QUIET=1); the log events are still raised.
		public static bool Quiet = Environment.GetEnvironmentVariable("UNITY_QUIET") == "1";
		// Host side of Input: the key is down during the next frame.
		public static void PressKey(KeyCode key) => Input.Press(key);
		// Host side of Input: the key is held from the next frame until it is released.
		public static void HoldKey(KeyCode key, bool down) => Input.Hold(key, down);
		static string resourcesPath;
		public static string ResourcesPath { get => resourcesPath ??= FindResources(); set => resourcesPath = value; }
		// Host side of scene files: applies the description Resources/<path>.prefab (if there is one) to a scene root being built.
		public static bool Describe(GameObject go, string path)
		{
			var f = System.IO.Path.Combine(ResourcesPath, path + ".prefab");
			if (!System.IO.File.Exists(f)) return false;
			Builder.Describe(go, f, path);
			return true;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		internal static int mainThreadId = Environment.CurrentManagedThreadId;

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }

		public static void Post(Action a) { if (a != null) posted.Enqueue(a); }

		/// <summary>
		/// Frames here never call FixedUpdate or OnGUI, unlike Unity's player loop, which calls
		/// FixedUpdate on each physics step and OnGUI for GUI events; only Start, Update, invokes,
		/// coroutines and LateUpdate run.
		/// </summary>
		public static void Frame()
		{
			mainThreadId = Environment.CurrentManagedThreadId;
			SceneManagement.SceneManager.ProcessPending();
			while (posted.TryDequeue(out var a)) Safe(a);
			Time.Advance(FrameStep);
			Input.BeginFrame();

			foreach (var d in delayedDestroys.Where(d => d.at <= Time.time).ToList()) { delayedDestroys.Remove(d); Object.Destroy(d.obj); }
			var snap = behaviours.ToArray();
			foreach (var b in snap)
				if (!b.started && b.awoken && Runs(b)) { b.started = true; Messages.Call(b, "Start"); }
			foreach (var b in snap)
				if (b.started && Runs(b)) Messages.Call(b, "Update");
			foreach (var i in invokes.ToArray())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				if (i.repeat < 0) invokes.Remove(i); else i.at += i.repeat > 0 ? i.repeat : FrameStep;
				if (!Object.Alive(i.owner)) { invokes.Remove(i); continue; }
				if (i.owner.gameObject.activeInHierarchy) Messages.Call(i.owner, i.method);
			}
			StepCoroutines(false);
			foreach (var b in snap)
				if (b.started && Runs(b)) Messages.Call(b, "LateUpdate");
			StepCoroutines(true);
			FlushDestroys();
			behaviours.RemoveAll(b => b.destroyed);
		}
		static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		static void StepCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
				if (c.Ready(endOfFrame)) Coroutines.Step(c);
			coroutines.RemoveAll(c => c.done);
		}
		internal static void FlushDestroys()
		{
			while (pendingDestroys.Count > 0)
			{
				var list = pendingDestroys.ToArray(); pendingDestroys.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}
		static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Pause(bool paused)
		{
			foreach (var b in behaviours.ToArray()) if (Object.Alive(b) && b.gameObject.activeInHierarchy) Messages.Call(b, "OnApplicationPause", paused);
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (var r in roots.ToArray())
				foreach (var g in r.SelfAndDescendants(true))
					if (!g.destroyed) yield return g;
		}
		internal static IEnumerable<GameObject> LiveRoots() => roots.Where(r => !r.destroyed).ToArray();

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject g)
			{
				if (g.activeInHierarchy) Lifecycle.BecameInactive(g);
				DestroyTree(g);
				g.transform.Detach();
			}
			else if (obj is Transform) Debug.LogWarning("Can't destroy Transform component of " + obj.name);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b) EndBehaviour(b);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject g)
		{
			foreach (var ch in g.transform.children.ToArray()) DestroyTree(ch.gameObject);
			foreach (var c in g.components.ToArray())
			{
				if (c is MonoBehaviour b) EndBehaviour(b);
				c.destroyed = true;
			}
			g.destroyed = true;
		}
		static void EndBehaviour(MonoBehaviour b)
		{
			if (b.enableCalled) { b.enableCalled = false; Messages.Call(b, "OnDisable"); }
			Coroutines.Stop(c => c.owner == b);
			invokes.RemoveAll(i => i.owner == b);
			if (b.awoken) Messages.Call(b, "OnDestroy");
			b.destroyed = true;
		}

		public static void Reset()
		{
			foreach (var r in roots.ToArray()) { try { DestroyNow(r); } catch (Exception e) { Debug.LogException(e); } }
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); delayedDestroys.Clear();
			while (posted.TryDequeue(out _)) { }
			SceneManagement.SceneManager.ResetState();
			Resources.ClearCache();
			PlayerPrefs.ClearCache();
			Time.ResetTime();
			Input.Reset();
			Application.ResetQuit();
		}

		static string FindResources()
		{
			var env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
			if (!string.IsNullOrEmpty(env)) return env;
			foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					var p = Path.Combine(d.FullName, "Resources");
					if (Directory.Exists(p)) return p;
				}
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}
	}
}
