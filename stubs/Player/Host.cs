// Stand-in for the player's input and display: typed commands (tap, drag, type, key, wait, screen, quit) delivered the way the Unity player's mouse, NGUI's camera and EasyTouch would.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.Linq;
using System.Reflection;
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
					return "tapped " + PathOf(Tap(go));
				}
				case "drag":
				{
					var (target, by) = SplitTarget(rest);
					var xy = by.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx) || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
						return "usage: drag <object path or name> <dx> <dy>";
					var go = Find(target);
					if (go == null) return "no such object: " + target;
					Drag(go, new Vector2(dx, dy));
					return "dragged " + PathOf(go);
				}
				case "key":
				{
					if (!Enum.TryParse(rest, true, out KeyCode key) || key == KeyCode.None) return "no such key: " + rest;
					EngineLoop.PressKey(key);
					return "pressed " + key;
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
				default: return "unknown command: " + cmd + " (tap, drag, type, key, wait, screen, quit)";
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

		// An object by a '/'-separated path of names from a root (or the end of such a path), else by name among active objects (the last one found, i.e. the newest);
		// "#n" after it names the n-th of such objects in the order the screen lists them.
		public static GameObject Find(string pathOrName)
		{
			if (string.IsNullOrEmpty(pathOrName)) return null;
			var active = EngineLoop.AllObjects().Where(g => g.activeInHierarchy).ToList();
			int n = 0, hash = pathOrName.LastIndexOf('#');
			if (hash > 0 && int.TryParse(pathOrName.Substring(hash + 1), out n) && n > 0) pathOrName = pathOrName.Substring(0, hash);
			else n = 0;
			if (pathOrName.Contains('/'))
			{
				string p = pathOrName.Trim('/');
				if (n > 0) return active.Where(g => PathOf(g) == p || PathOf(g).EndsWith("/" + p)).ElementAtOrDefault(n - 1);
				return active.FirstOrDefault(g => PathOf(g) == p) ?? active.LastOrDefault(g => PathOf(g).EndsWith("/" + p));
			}
			return n > 0 ? active.Where(g => g.name == pathOrName).ElementAtOrDefault(n - 1) : active.LastOrDefault(g => g.name == pathOrName);
		}

		public static string PathOf(GameObject go)
		{
			var parts = new List<string>();
			for (var t = go.transform; t != null; t = t.parent) parts.Add(t.gameObject.name);
			parts.Reverse();
			return string.Join("/", parts);
		}

		// A tap as the Unity player reports it: the mouse button pressed over the object in one frame and released in the next,
		// with NGUI's press and click (UICamera.current, hoveredObject and lastHit set) and EasyTouch's touch-down and tap.
		public static GameObject Tap(GameObject go) => Touch(go, Vector2.zero, 0);

		// A drag by an offset in screen pixels: pressed over the object, moved over a few frames (NGUI's drag), then released.
		public static GameObject Drag(GameObject go, Vector2 offset) => Touch(go, offset, 5);

		// Returns the object the touch reached.
		static GameObject Touch(GameObject go, Vector2 move, int steps)
		{
			var uiCam = UICamera.list.FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy);
			Vector3 pos = ScreenPoint(go, out Camera cam, out bool ui);
			// a tap on an overlay that takes no input itself (a tutorial highlight) reaches the object under the same point in the scene below it
			if (steps == 0 && go.GetComponentInChildren<Collider>() == null && !TakesMessages(go))
			{
				var under = EngineLoop.AllObjects().Where(g => g.transform.root != go.transform.root && g.activeInHierarchy && g.GetComponents<Collider>().Any(c => c.enabled))
					.Select(g => (g, d: ((Vector2)ScreenPoint(g, out _, out bool u) - (Vector2)pos).magnitude, u)).Where(x => x.d < 4f)
					.OrderBy(x => x.u ? 0 : 1).ThenBy(x => x.d).Select(x => x.g).FirstOrDefault();
				if (under != null) { go = under; ScreenPoint(go, out cam, out ui); }
			}
			Input.mousePosition = pos;
			var before = UICamera.current;
			UICamera.current = uiCam;
			UICamera.currentCamera = cam;
			UICamera.currentTouchID = -1;
			UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = go };
			UICamera.lastTouchPosition = pos;
			// a world object (the map's tiles, the city's slots) is not NGUI's: NGUI reports nothing under the touch and sends it nothing
			UICamera.hoveredObject = ui ? go : null;
			UICamera.selectedObject = go;
			UICamera.lastHit = new RaycastHit { point = go.transform.position, distance = 0, collider = go.GetComponent<Collider>() };
			try
			{
				EngineLoop.HoldKey(KeyCode.Mouse0, true);
				EngineLoop.Frame();
				Send(go, ui, "OnPress", true);
				for (int i = 0; i < steps; i++)
				{
					Vector2 d = move / steps;
					Input.mousePosition += (Vector3)d;
					UICamera.currentTouch.delta = d;
					if (i == 0) Send(go, ui, "OnDragStart", null);
					Send(go, ui, "OnDrag", d);
					EngineLoop.Frame();
				}
				EngineLoop.HoldKey(KeyCode.Mouse0, false);
				EngineLoop.Frame();
				if (steps > 0) Send(go, ui, "OnDragEnd", null);
				// EasyTouch's tap first (the world views read it while NGUI input is still on), then NGUI's release and click.
				// EasyTouch picks the collider under the finger: the object's own, else the first inside it
				if (steps == 0 && go != null)
					try { EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = go.GetComponent<Collider>() != null ? go : go.GetComponentInChildren<Collider>()?.gameObject ?? go, position = pos }); }
					catch (Exception e) { Debug.LogException(e); }
				Send(go, ui, "OnPress", false);
				if (steps == 0) Send(go, ui, "OnClick", null);
			}
			finally { UICamera.current = before; UICamera.currentTouch = null; }
			return go;
		}

		// NGUI hands on a touch only to its own objects, and only while its camera takes mouse or touch input (the tutorial turns it off between steps).
		static void Send(GameObject go, bool ui, string message, object arg)
		{
			if (!ui || go == null || UICamera.current != null && !UICamera.current.useMouse && !UICamera.current.useTouch) return;
			if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Where the object shows on the screen: through the world camera beside one of its parents (the map's, the city's), else NGUI's camera.
		// NGUI takes the touch (reports it under the touch and sends it its messages) when it is a widget (or inside one), takes NGUI's messages or is on the UI layer.
		static Vector3 ScreenPoint(GameObject go, out Camera cam, out bool ui)
		{
			ui = go.GetComponentInParent<UIRect>() != null || TakesMessages(go) || go.layer == LayerMask.NameToLayer("UI");
			var root = go.GetComponentInParent<UIRoot>();
			var uiCam = (root != null ? root.GetComponentInChildren<UICamera>() : null) ?? UICamera.list.FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy);
			cam = WorldCamera(go) ?? (uiCam != null ? uiCam.GetComponent<Camera>() : null) ?? Camera.main;
			return cam != null ? cam.WorldToScreenPoint(go.transform.position) : new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
		}

		// A UIEventTrigger alone does not count: a tutorial marker adds one to any target, the map's tiles among them, which take their taps from the map.
		static readonly string[] messages = { "OnClick", "OnPress", "OnDrag" };
		static bool TakesMessages(GameObject go) =>
			go.GetComponents<MonoBehaviour>().Any(b => !(b is UIEventTrigger) && b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => messages.Contains(m.Name)));

		// The camera that shows a world object: the one beside the nearest of its parents that has one (the map's, the city's).
		static Camera WorldCamera(GameObject go)
		{
			for (var t = go.transform.parent; t != null; t = t.parent)
				foreach (Transform ch in t)
				{
					var c = ch.GetComponent<Camera>();
					if (c != null && c.enabled && ch.gameObject.activeInHierarchy && ch.GetComponent<UICamera>() == null) return c;
				}
			return null;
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
