// Stand-in for the Unity project's scene files: the root objects of "Loading" and "Main" with their components, named as types;
// a root's children and field values come from Resources/Scenes/<Scene>/<Root>.prefab when there is one.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class Scenes
	{
		// Defines the scenes (build order: Loading = 0, Main = 1). Serialized fields are filled by the engine when a scene is built.
		public static void Define()
		{
			// The game's scripts are named only as text here, so their assembly is loaded by name.
			try { System.Reflection.Assembly.Load("Game"); } catch (System.Exception e) { Debug.LogWarning("Game assembly not loaded: " + e.Message); }
			SceneManager.DefineScene("Loading", () =>
			{
				const string S = "Loading";
				UICameraUnder(Root(S, "StartUp", "UIRoot", "StartUp", "__RegisterMediator"));
				Root(S, "CoroutineSystem", "CoroutineSystem");
				Root(S, "SoundManager", "SoundManager");
				Root(S, "BackButtonManager", "BackButtonManager");
				Root(S, "FacebookCallbacks", "FacebookCallbacks");
				Root(S, "AmazonSNSManager", "AmazonSNSManager");
				Root(S, "UploadSystem", "UploadSystem");
				Root(S, "AppsFlyerTrackerCallbacks");
			});
			SceneManager.DefineScene("Main", () =>
			{
				const string S = "Main";
				Root(S, "MainGame", "MainGame");
				UICameraUnder(Root(S, "UI Root", "UIRoot"));
				Root(S, "QuestTutorialMonitor", "QuestTutorialMonitor");
				Root(S, "TutorialView", "TutorialView");
				Root(S, "SmallFTEMonitor", "SmallFTEMonitor");
			});
		}

		// Defines the scenes and loads the first one (it is built at the next frame).
		public static void Start()
		{
			Define();
			SceneManager.LoadScene("Loading");
		}

		// NGUI's camera under a UI root (as NGUI sets one up): taps are delivered through it (UICamera.current/list).
		static void UICameraUnder(GameObject root)
		{
			int ui = LayerMask.NameToLayer("UI");
			root.layer = ui;
			var cam = new GameObject("Camera") { layer = ui };
			cam.transform.SetParent(root.transform, false);
			var c = cam.AddComponent<Camera>();
			c.orthographic = true; c.orthographicSize = 1f; c.nearClipPlane = -10f; c.farClipPlane = 10f; c.cullingMask = 1 << ui; c.clearFlags = CameraClearFlags.Depth;
			cam.AddComponent("UICamera");
		}

		// A root object with the named components; a view class marked [Register] also gets __RegisterMediator (once).
		static GameObject Root(string scene, string name, params string[] components)
		{
			var go = new GameObject(name);
			foreach (var c in components)
			{
				if (go.GetComponent(c) != null) continue;
				var added = go.AddComponent(c);
				if (added == null) { Debug.LogWarning($"Scene object {name}: component type {c} not found"); continue; }
				if (added.GetType().GetCustomAttributes(true).Any(a => a.GetType().Name == "RegisterAttribute") && go.GetComponent("__RegisterMediator") == null)
					go.AddComponent("__RegisterMediator");
			}
			EngineLoop.Describe(go, "Scenes/" + scene + "/" + name);
			return go;
		}
	}
}
