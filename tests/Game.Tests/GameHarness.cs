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

		public GameHarness(bool skipFte = true, string mode = "normal")
		{
			Player.Host.RealTime = true;
			EngineLoop.Quiet = true;
			Reset();
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Application.persistentDataPath = DataPath;
			Server = new GameServer.Server(0, 0, 0) { Log = s => { } };
			Server.World.SkipFte = skipFte;
			Server.Mode = mode;
			Server.Start();
			NetAPI.LINE_SERVER_SETTING = Server.LineUrl;
			NetAPI.SetPort("");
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

		// Runs until the main scene shows the city (J01's end).
		public void ToCity()
		{
			Assert.True(RunUntil(() => Settings.InitDone && MainGame.Instance != null && StartUp.instance == null && Find<City>() != null, 60), "the city did not show\n" + Screen());
		}

		public void Dispose()
		{
			Reset();
			Server.Dispose();
			try { Directory.Delete(DataPath, true); } catch (Exception) { }
		}
	}
}
