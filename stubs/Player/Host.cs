// Stand-in for the player's input and display: typed commands (tap, type, wait, screen, quit) delivered the way NGUI's camera and EasyTouch would.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Host
	{
		// When set, "wait" keeps frames at the pace of the wall clock (the interactive player sets it; tests may leave it off).
		public static bool RealTime;
		public static bool QuitRequested { get; private set; }

		// Runs one command line and returns what it prints.
		public static string Execute(string line)
		{
			line = (line ?? "").Trim();
			if (line.Length == 0) return "";
			int sp = line.IndexOf(' ');
			string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant(), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd)
			{
				case "tap":
				{
					var go = Find(Unquote(rest));
					if (go == null) return "no such object: " + rest;
					Tap(go);
					return "tapped " + PathOf(go);
				}
				case "type":
				{
					var (target, text) = SplitTarget(rest);
					var go = Find(target);
					if (go == null) return "no such object: " + target;
					var input = go.GetComponent<UIInput>() ?? go.GetComponentInChildren<UIInput>();
					if (input == null) return "no input field: " + PathOf(go);
					Type(input, text);
					return "typed into " + PathOf(input.gameObject);
				}
				case "wait":
				{
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0) return "usage: wait <seconds>";
					Wait(s);
					return "";
				}
				case "screen": return Screen();
				case "quit": case "exit": QuitRequested = true; return "";
				default: return "unknown command: " + cmd + " (tap, type, wait, screen, quit)";
			}
		}

		static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
		static (string, string) SplitTarget(string rest)
		{
			if (rest.StartsWith("\""))
			{
				int q = rest.IndexOf('"', 1);
				if (q > 0) return (rest.Substring(1, q - 1), rest.Substring(q + 1).TrimStart());
			}
			int sp = rest.IndexOf(' ');
			return sp < 0 ? (rest, "") : (rest.Substring(0, sp), rest.Substring(sp + 1));
		}

		// Runs frames for that much game time.
		public static void Wait(float seconds)
		{
			if (!RealTime) { EngineLoop.Run(seconds); return; }
			int n = Math.Max(1, (int)Math.Round(seconds / EngineLoop.FrameStep));
			var sw = Stopwatch.StartNew();
			for (int i = 0; i < n && !QuitRequested; i++)
			{
				EngineLoop.Frame();
				double ahead = (i + 1) * EngineLoop.FrameStep - sw.Elapsed.TotalSeconds;
				if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
			}
		}

		// Runs frames at the wall clock's pace until the condition holds or the game time runs out; true if it held.
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			var sw = Stopwatch.StartNew();
			for (int i = 0; i * EngineLoop.FrameStep < timeoutSeconds; i++)
			{
				if (condition()) return true;
				EngineLoop.Frame();
				double ahead = (i + 1) * EngineLoop.FrameStep - sw.Elapsed.TotalSeconds;
				if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
			}
			return condition();
		}

		// An object by a '/'-separated path of names from a root (or the end of such a path), else by name among active objects (the last one found, i.e. the newest).
		public static GameObject Find(string pathOrName)
		{
			if (string.IsNullOrEmpty(pathOrName)) return null;
			var active = EngineLoop.AllObjects().Where(g => g.activeInHierarchy).ToList();
			if (pathOrName.Contains('/'))
			{
				string p = pathOrName.Trim('/');
				return active.FirstOrDefault(g => PathOf(g) == p) ?? active.LastOrDefault(g => PathOf(g).EndsWith("/" + p));
			}
			return active.LastOrDefault(g => g.name == pathOrName);
		}

		public static string PathOf(GameObject go)
		{
			var parts = new List<string>();
			for (var t = go.transform; t != null; t = t.parent) parts.Add(t.gameObject.name);
			parts.Reverse();
			return string.Join("/", parts);
		}

		// A tap as NGUI's camera delivers it (OnPress down/up, OnClick with UICamera.current, hoveredObject and lastHit set), then EasyTouch's touch-down and tap.
		public static void Tap(GameObject go)
		{
			var uiCam = UICamera.list.FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy);
			var cam = uiCam != null ? uiCam.GetComponent<Camera>() : Camera.main;
			Vector3 pos = cam != null ? cam.WorldToScreenPoint(go.transform.position) : new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
			Input.mousePosition = pos;
			var before = UICamera.current;
			UICamera.current = uiCam;
			UICamera.currentCamera = cam;
			UICamera.currentTouchID = -1;
			UICamera.lastTouchPosition = pos;
			UICamera.hoveredObject = go;
			UICamera.selectedObject = go;
			UICamera.lastHit = new RaycastHit { point = go.transform.position, distance = 0, collider = go.GetComponent<Collider>() };
			// EasyTouch's tap first (the world views read it while NGUI input is still on), then NGUI's press and click.
			try { EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = go, position = pos }); }
			catch (Exception e) { Debug.LogException(e); }
			try
			{
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			finally { UICamera.current = before; }
		}

		// Sets a UIInput's value and submits it, as typing and pressing Enter would.
		public static void Type(UIInput input, string text)
		{
			UICamera.selectedObject = input.gameObject;
			input.value = text;
			input.Submit();
		}

		// The active objects as an indented tree, with each label's text, sprite name, toggle, slider/progress and input value.
		public static string Screen()
		{
			var sb = new StringBuilder();
			foreach (var root in EngineLoop.AllObjects().Where(g => g.transform.parent == null)) Dump(sb, root, 0);
			return sb.ToString().TrimEnd('\n');
		}
		static void Dump(StringBuilder sb, GameObject g, int depth)
		{
			if (!g.activeInHierarchy) return;
			sb.Append(' ', depth * 2).Append(g.name);
			foreach (var c in g.GetComponents<Component>())
				switch (c)
				{
					case UILabel l: sb.Append(" label=").Append(Quote(l.text)); break;
					case UISprite s: sb.Append(" sprite=").Append(Quote(s.spriteName)); break;
					case UIToggle t: sb.Append(" toggle=").Append(t.value ? "on" : "off"); break;
					case UISlider s: sb.Append(" slider=").Append(s.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
					case UIProgressBar p: sb.Append(" progress=").Append(p.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
					case UIInput i: sb.Append(" input=").Append(Quote(i.value)); break;
				}
			sb.Append('\n');
			foreach (Transform ch in g.transform) Dump(sb, ch.gameObject, depth + 1);
		}
		static string Quote(string s) => "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "") + "\"";
	}
}
