// Stand-in for Unity's runtime services: Time, Debug, Application, PlayerPrefs, Screen, Input, SystemInfo, GUI and their enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// <summary>
	/// Time moves only when the host calls Time.Advance once per frame. Input.BeginFrame turns keys
	/// queued by the host into that frame's down, held and up sets. Debug writes to standard error
	/// unless EngineLoop.Quiet is set and passes each message to Application's log events, and
	/// PlayerPrefs keeps values in a JSON file under persistentDataPath. Many properties that Unity
	/// reads from the device or build settings return fixed values here.
	/// </summary>
	public static class Time
	{
		static double t, ut;
		public static float time => (float)t;
		public static float deltaTime { get; private set; }
		public static float unscaledTime => (float)ut;
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Unlike Unity, which reads the real clock, this grows only by the steps passed to
		/// Advance, so it stands still between frames.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		public static float timeSinceLevelLoad => time - levelLoadTime;
		public static float smoothDeltaTime => deltaTime;
		public static float fixedTime => time;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static float levelLoadTime;
		/// <summary>
		/// The step is not capped by maximumDeltaTime, unlike Unity's deltaTime, so a large step
		/// gives an equally large deltaTime.
		/// </summary>
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step; ut += step;
			deltaTime = step * timeScale; t += deltaTime;
		}
		internal static void ResetTime() { t = ut = 0; deltaTime = unscaledDeltaTime = levelLoadTime = 0; frameCount = 0; timeScale = 1f; }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		[ThreadStatic] static bool dispatching;
		public static bool isDebugBuild => true;
		public static bool developerConsoleVisible { get; set; }
		public static void Log(object message) => Write(LogType.Log, message);
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception exception)
		{
			var e = exception;
			while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e == exception ? e.StackTrace : e.StackTrace + "\n" + exception.StackTrace);
		}
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }

		static void Write(LogType type, object message, string stack = null)
		{
			string text = message?.ToString() ?? "Null";
			stack ??= type == LogType.Log ? "" : Environment.StackTrace;
			if (!EngineLoop.Quiet)
			{
				string line = (type == LogType.Log ? "" : type + ": ") + text + (type == LogType.Exception ? "\n" + stack : "");
				lock (typeof(Debug)) Console.Error.WriteLine(line);
			}
			// Like the engine, a message logged from inside a log handler is not handed to the handlers again.
			if (dispatching) return;
			dispatching = true;
			try
			{
				if (Environment.CurrentManagedThreadId == EngineLoop.mainThreadId) Application.RaiseLog(text, stack, type, false);
				Application.RaiseLog(text, stack, type, true);
			}
			catch (Exception e) { if (!EngineLoop.Quiet) Console.Error.WriteLine("Exception in log handler: " + e.Message); }
			finally { dispatching = false; }
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		public static event Action quitting;
		internal static void RaiseLog(string c, string s, LogType t, bool threaded) => (threaded ? logMessageReceivedThreaded : logMessageReceived)?.Invoke(c, s, t);

		public static RuntimePlatform platform => RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
			: RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static bool isMobilePlatform => false;
		public static bool isPlaying => true;
		public static bool isFocused => true;
		public static bool runInBackground { get; set; } = true;
		public static int targetFrameRate { get; set; } = -1;
		public static string version => "1.0";
		public static string unityVersion => "5.6.0f3";
		public static string identifier => "com.game.client";
		public static string bundleIdentifier => identifier;
		public static string productName => "Game";
		public static string companyName => "";
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage
		{
			get
			{
				var c = CultureInfo.CurrentUICulture;
				if (c.Name.StartsWith("zh")) return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				var n = c.TwoLetterISOLanguageName == "iv" ? "English" : c.Parent.EnglishName.Split(' ')[0];
				return Enum.TryParse(n, out SystemLanguage l) ? l : SystemLanguage.English;
			}
		}
		static string persistent;
		public static string persistentDataPath
		{
			get
			{
				if (persistent == null)
				{
					// Unity builds this path from the company and product names; here it comes
					// from UNITY_PERSISTENT_DATA_PATH, or else a folder in the system temp
					// directory.
					var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					persistent = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity-player-data") : env;
				}
				Directory.CreateDirectory(persistent);
				return persistent;
			}
			set => persistent = value;
		}
		public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		public static string dataPath => Path.GetDirectoryName(EngineLoop.ResourcesPath.TrimEnd('/', '\\')) ?? ".";
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		public static bool quitRequested { get; private set; }
		/// <summary>
		/// Unity closes the player, but here the program keeps running with quitRequested set,
		/// after the quitting handlers have run.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); quitting?.Invoke(); }
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		internal static void ResetQuit() { quitRequested = false; persistent = null; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Dictionary<string, string> Data
		{
			get
			{
				if (data != null) return data;
				try { data = File.Exists(FilePath) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null; } catch { data = null; }
				return data ??= new Dictionary<string, string>();
			}
		}
		internal static void ClearCache() { lock (typeof(PlayerPrefs)) data = null; }
		/// <summary>
		/// Each change rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, string v) { lock (typeof(PlayerPrefs)) { Data[key] = v; Save(); } }
		static string Get(string key, char kind) { lock (typeof(PlayerPrefs)) return Data.TryGetValue(key, out var v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null; }
		public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s:" + value);
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => int.TryParse(Get(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => float.TryParse(Get(key, 'f'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) { if (Data.Remove(key)) Save(); } }
		public static void DeleteAll() { lock (typeof(PlayerPrefs)) { Data.Clear(); Save(); } }
		public static void Save()
		{
			lock (typeof(PlayerPrefs))
			{
				try { File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Data)); }
				catch (Exception e) { Console.Error.WriteLine("PlayerPrefs: " + e.Message); }
			}
		}
	}


	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi => 160f;
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// The new size takes effect at once, while Unity applies it when the current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition, rawPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), queuedDown = new HashSet<KeyCode>(), queuedUp = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported => false;
		public static bool mousePresent => true;
		public static int touchCount => touchList.Count;
		public static Touch[] touches => touchList.ToArray();
		public static Touch GetTouch(int index) => touchList[index];
		public static bool anyKey => held.Count > 0;
		public static bool anyKeyDown => down.Count > 0;
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		/// <summary>
		/// Only KeyCode enum names parse here, and an unknown name gives false; Unity uses its own
		/// key names, such as left shift, and throws on an unknown one.
		/// </summary>
		public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKey(k);
		public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k);
		public static bool GetKeyUp(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		/// <summary>
		/// This always returns false, and GetAxis always returns 0, whatever the Input Manager
		/// defines; Unity reads the configured buttons and axes.
		/// </summary>
		public static bool GetButtonDown(string name) => false;
		public static float GetAxis(string name) => 0f;
		public static Vector3 acceleration => Vector3.zero;
		// Host side: a key pressed now is down during the next frame and released in the one after.
		internal static void Press(KeyCode k) { lock (held) { queuedDown.Add(k); queuedUp.Add(k); } }
		// Host side: a key held down from the next frame on, or released at the next frame.
		internal static void Hold(KeyCode k, bool down) { lock (held) { if (down) queuedDown.Add(k); else queuedUp.Add(k); } }
		internal static void BeginFrame()
		{
			lock (held)
			{
				down.Clear();
				foreach (var k in up) held.Remove(k);
				up.Clear();
				foreach (var k in queuedUp.Where(k => !queuedDown.Contains(k)).ToList()) { up.Add(k); queuedUp.Remove(k); }
				foreach (var k in queuedDown) { down.Add(k); held.Add(k); }
				queuedDown.Clear();
			}
		}
		internal static void Reset() { lock (held) { held.Clear(); down.Clear(); up.Clear(); queuedDown.Clear(); queuedUp.Clear(); touchList.Clear(); } }
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Desktop (" + RuntimeInformation.OSArchitecture + ")";
		public static string deviceName => Environment.MachineName;
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
		public static int processorCount => Environment.ProcessorCount;
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static string deviceUniqueIdentifier
		{
			get
			{
				var bytes = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(bytes).ToLowerInvariant();
			}
		}
	}

	// No rendering here: immediate-mode GUI calls draw nothing.
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) => false;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
