using System;
using System.IO;
using System.Linq;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection { }

	// Starts the stand-in servers in-process on free loopback ports and the game from the Player's scenes, as a run from the start does.
	public sealed class GameHarness : IDisposable
	{
		public readonly GameServer.Server Server;
		public readonly string DataPath;
		// The exceptions the game logged while it ran, so a job's test can check that none was thrown.
		public readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();
		void Record(string text, string stack, LogType type) { if (type == LogType.Exception) Errors.Add(text + "\n" + stack); }
		public void NoErrors() { Assert.True(Errors.Count == 0, string.Join("\n", Errors)); }

		public GameHarness(bool skipFte = true, string mode = "normal")
		{
			Player.Host.RealTime = true;
			EngineLoop.Quiet = true;
			Reset();
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Application.persistentDataPath = DataPath;
			if (Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH") == null) EngineLoop.ResourcesPath = GameServer.Data.Resources;
			Server = new GameServer.Server(0, 0, 0) { Log = s => { } };
			Server.World.SkipFte = skipFte;
			Server.Mode = mode;
			Server.Start();
			NetAPI.LINE_SERVER_SETTING = Server.LineUrl;
			NetAPI.SetPort("");
			Application.logMessageReceived += Record;
			Player.Scenes.Start();
		}

		static void Reset()
		{
			if (GKWebSocketManager.Instance != null) GKWebSocketManager.Instance.CloseAll();
			Settings.InitDone = false;
			VersionSystem.Instance.Clear();
			EngineLoop.Reset();
			Facade.Instance.RemoveAllMediator();
			Facade.Instance.RemoveAllCommand();
			Facade.Instance.RemoveAllProxy();
		}

		public bool RunUntil(Func<bool> condition, float seconds = 30) { return Player.Host.RunUntil(condition, seconds); }
		public string Do(string line) { return Player.Host.Execute(line); }
		public string Screen() { return Player.Host.Screen(); }
		public T Find<T>() where T : Component { return EngineLoop.AllObjects().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null && c.gameObject.activeInHierarchy); }

		// Runs until the main scene shows the city with its buildings (J01's end; a player past the tutorial).
		public void ToCity()
		{
			ToMain();
			Assert.True(RunUntil(() => Find<City>() != null && Find<City>().Slots.Any(s => s.Building != null && s.Building.type_id == 1), 30), "the city did not show\n" + Screen());
			// the pop-up after login (seven-day reward, week/month card or store), closed as a player does
			string[] pops = { "sevendays_login_content", "weekmonthcardview_content", "iapview" };
			if (RunUntil(() => pops.Any(Shows), 10)) Tap("closeButton");
			Assert.True(RunUntil(() => !pops.Any(Shows), 5), "the login pop-up did not close\n" + Screen());
		}

		// Runs until the main scene has taken over from the loading screen (the tutorial's start for a new player with skipFte false).
		public void ToMain()
		{
			Assert.True(RunUntil(() => Settings.InitDone && MainGame.Instance != null && StartUp.instance == null, 60), "the main scene did not take over\n" + Screen());
		}

		// This client's player in the server's state, read under the world's lock.
		public T Read<T>(Func<GameServer.Player, T> read) { lock (Server.World) return read(Server.World.Find(AccountProxy.UserID)); }

		// Taps an active object by path or name as the player would (Player.Host.Find), failing when it is not on the screen.
		public GameObject Tap(string pathOrName)
		{
			GameObject go = Player.Host.Find(pathOrName);
			Assert.True(go != null, "nothing to tap: " + pathOrName + "\n" + Screen());
			Player.Host.Tap(go);
			return go;
		}

		// Runs frames (at the wall clock's pace, so server replies come in) for that much game time.
		public void Wait(float seconds) { Player.Host.Wait(seconds); }

		// Runs until the condition holds, failing with the screen when it does not within the time.
		public void WaitFor(Func<bool> condition, string what, float seconds = 10) { Assert.True(RunUntil(condition, seconds), what + " did not happen\n" + Screen()); }

		// Whether a window content (a prefab named by its content id, e.g. "buildinglist") is on the screen.
		public bool Shows(string contentId) { return EngineLoop.AllObjects().Any(o => o.name == contentId + "(Clone)" && o.activeInHierarchy && o.GetComponent<GKContent>() != null); }
		public void WaitForContent(string contentId, float seconds = 10) { WaitFor(() => Shows(contentId), "content " + contentId, seconds); }

		// The text of an active label by path or name.
		public string Label(string pathOrName)
		{
			GameObject go = Player.Host.Find(pathOrName);
			Assert.True(go != null && go.GetComponent<UILabel>() != null, "no label " + pathOrName + "\n" + Screen());
			return go.GetComponent<UILabel>().text;
		}

		public void Dispose()
		{
			Application.logMessageReceived -= Record;
			Reset();
			Server.Dispose();
			try { Directory.Delete(DataPath, true); } catch (Exception) { }
		}
	}

	// Steps the job tests share: wait for a view to show, tap an object by name.
	public static class Steps
	{
		public static T Shown<T>(GameHarness h) where T : Component
		{
			T c = null;
			Assert.True(h.RunUntil(() => (c = h.Find<T>()) != null, 10), typeof(T).Name + " not shown\n" + h.Screen());
			return c;
		}

		public static void Tap(GameHarness h, string name)
		{
			Assert.True(h.RunUntil(() => Player.Host.Find(name) != null, 5), "nothing to tap: " + name + "\n" + h.Screen());
			h.Do("tap " + name);
			h.RunUntil(() => false, 0.2f);
		}
	}
}
