// Stand-in for UnityEngine.SceneManagement: scenes are lists of root objects that the host defines; loading builds them at the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly string _name;
		internal Scene(string name) { _name = name ?? ""; }
		public string name => _name ?? "";
		/// <summary>
		/// The path is always built from a fixed Assets/Scenes folder plus the name, whereas Unity
		/// gives the scene asset's actual location.
		/// </summary>
		public string path => "Assets/Scenes/" + name + ".unity";
		public int buildIndex => SceneManager.IndexOf(name);
		public bool isLoaded => SceneManager.loaded.Contains(name);
		public bool IsValid() => !string.IsNullOrEmpty(_name);
		public int rootCount => GetRootGameObjects().Length;
		public GameObject[] GetRootGameObjects() { var n = name; return EngineLoop.LiveRoots().Where(r => !r.dormant && r.sceneName == n).ToArray(); }
		public static bool operator ==(Scene a, Scene b) => a.name == b.name;
		public static bool operator !=(Scene a, Scene b) => a.name != b.name;
		public override bool Equals(object o) => o is Scene s && s == this;
		public override int GetHashCode() => name.GetHashCode();
	}

	public static class SceneManager
	{
		static readonly List<(string name, Action build)> definitions = new List<(string, Action)>();
		internal static readonly List<string> loaded = new List<string>();
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
		static string active;
		internal static List<GameObject> building;
		internal static string activeSceneName => building != null ? buildingName : active ?? "";
		static string buildingName;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		// Host API: `build` creates the scene's root objects (they wake once the scene is built and their fields are filled).
		public static void DefineScene(string name, Action build)
		{
			int i = definitions.FindIndex(d => d.name == name);
			if (i >= 0) definitions[i] = (name, build); else definitions.Add((name, build));
		}
		internal static int IndexOf(string name) => definitions.FindIndex(d => d.name == name);
		internal static void ResetState() { loaded.Clear(); pending.Clear(); active = null; building = null; }

		public static int sceneCount => loaded.Count;
		public static int sceneCountInBuildSettings => definitions.Count;
		public static Scene GetActiveScene() => new Scene(active);
		public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; var old = GetActiveScene(); active = s.name; activeSceneChanged?.Invoke(old, s); return true; }
		public static Scene GetSceneByName(string name) => loaded.Contains(name) ? new Scene(name) : default;
		public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
		/// <summary>
		/// This returns a scene for any defined index, loaded or not, while Unity gives a valid
		/// Scene here only once that scene is loaded.
		/// </summary>
		public static Scene GetSceneByBuildIndex(int index) => index >= 0 && index < definitions.Count ? new Scene(definitions[index].name) : default;

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(sceneBuildIndex >= 0 && sceneBuildIndex < definitions.Count ? definitions[sceneBuildIndex].name : "#" + sceneBuildIndex, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			pending.Add((sceneName, mode, op));
			return op;
		}
		public static bool UnloadScene(string sceneName) { UnloadSceneAsync(sceneName); return true; }
		/// <summary>
		/// This always returns a finished operation and goes ahead for any name, while Unity
		/// returns null for a scene that is not loaded and won't unload the last loaded scene.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			foreach (var r in EngineLoop.LiveRoots().Where(r => r.sceneName == sceneName && !r.dontDestroy)) Object.Destroy(r);
			if (loaded.Remove(sceneName)) sceneUnloaded?.Invoke(new Scene(sceneName));
			if (active == sceneName) active = loaded.FirstOrDefault();
			return new AsyncOperation { isDone = true };
		}

		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				var (name, mode, op) = pending[0]; pending.RemoveAt(0);
				Load(name, mode);
				op.isDone = true;
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			var def = definitions.FirstOrDefault(d => d.name == name);
			if (def.build == null) { Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return; }
			if (mode == LoadSceneMode.Single)
			{
				foreach (var r in EngineLoop.LiveRoots().Where(r => !r.dontDestroy)) EngineLoop.DestroyNow(r);
				foreach (var s in loaded.ToArray()) sceneUnloaded?.Invoke(new Scene(s));
				loaded.Clear();
			}
			var list = new List<GameObject>();
			building = list; buildingName = name;
			try { def.build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { building = null; buildingName = null; }
			var roots = list.Where(g => Object.Alive(g) && EngineLoop.roots.Contains(g)).ToList();
			foreach (var r in roots)
			{
				r.sceneName = name;
				foreach (var g in r.SelfAndDescendants(true).ToList()) Builder.Fill(g, Builder.Depth);
			}
			loaded.Add(name);
			var old = GetActiveScene();
			if (mode == LoadSceneMode.Single || active == null) { active = name; Time.levelLoadTime = Time.time; }
			foreach (var r in roots) r.dormant = false;
			Lifecycle.SceneActivated(roots.Where(r => Object.Alive(r)).ToList());
			sceneLoaded?.Invoke(new Scene(name), mode);
			if (old.name != active) activeSceneChanged?.Invoke(old, GetActiveScene());
		}
	}
}
