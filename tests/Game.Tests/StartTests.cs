/*
 * Drives the client's start-up through a GameHarness, which runs it against a server in the same
 * process, and checks what the client then holds or shows against that server's World. Each test
 * builds a harness in a using block, moves it along with taps and waits, and reads server state
 * under a lock on World because the server changes it from its own side. The Engine collection
 * stops these tests from running in parallel with the rest of that collection, since they share
 * static client state such as NetAPI, PlayerPrefs and the singletons.
 */
using System.Linq;
using SELSAVIO.I18N;
using SELSAVIO.Net;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class StartTests
	{
		[Fact]
		public void J01_LineServerHandsOffToTheGameServer()
		{
			using (var h = new GameHarness())
			{
				// The hand-off counts only once GAME_SERVER equals the harness's game URL and a
				// socket to that URL exists. RunUntil returns false on timeout, and h.Screen()
				// becomes the failure message, so a failure shows what was on screen.
				Assert.True(h.RunUntil(() => NetAPI.GAME_SERVER == h.Server.GameUrl && GKWebSocketManager.Instance.IsExist(NetAPI.GAME_SERVER)), h.Screen());
				GameServer.Player p;
				// Single() fails unless the server holds exactly one player, which is this
				// client's login.
				lock (h.Server.World) p = h.Server.World.Players.Values.Single();
				Assert.Equal(p.player_id, AccountProxy.UserID);
				Assert.Equal(p.token, AccountProxy.LOGIN_TOKEN);
			}
		}

		[Fact]
		public void J01_ANewPlayerReachesTheCityWithItsBuildingsAndHud()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				Assert.True(Settings.InitDone);
				BuildingLayer layer = h.Find<City>().buildings;
				// Every server building is looked up by its slot in the shown layer and must match
				// its type and be active; the message names the slot that failed.
				foreach (var b in h.Read(p => p.City.Buildings.Select(x => new { x.slot, x.type_id, x.level }).ToList()))
				{
					BaseBuilding shown = layer.FindBuilding(b.slot);
					Assert.True(shown != null && shown.type_id == b.type_id && shown.gameObject.activeInHierarchy, "slot " + b.slot);
				}
				// The expected text goes through the same formatter the HUD uses:
				// FormatWithSimlify for food and FormatWithComma for gold.
				Assert.Equal(h.Read(p => p.food).FormatWithSimlify(), h.Label("resource/food/lblFood"));
				Assert.Equal(h.Read(p => p.gold).FormatWithComma(), h.Label("gold/lblGold"));
			}
		}

		[Fact]
		public void J02_DevLoginGoesOnToTheCityAgainstThisMachine()
		{
			using (var h = new GameHarness())
			{
				// The flag is set before the wait, so the start-up screen offers the developer
				// login.
				PlayerPrefs.SetInt("game_dev", 1);
				h.WaitFor(() => Player.Host.Find("devLogin/btnLogin") != null, "the developer login");
				StartUp.instance.devLogin.popServer.value = DevLogin.DEV;
				h.Tap("devLogin/btnLogin");
				h.ToCity();
				Assert.Equal(DevLogin.DEV, PlayerPrefs.GetString("port"));
				Assert.Equal(h.Server.LineUrl, NetAPI.LINE_SERVER);
				Assert.Equal(h.Server.GameUrl, NetAPI.GAME_SERVER);
				// Assert.StartsWith takes the expected prefix first, so the data and bundle URLs
				// must begin with the harness's HTTP URL.
				Assert.StartsWith(h.Server.HttpUrl, NetAPI.GDS_SERVER);
				Assert.StartsWith(h.Server.HttpUrl, NetAPI.BUNDLE_SERVER);
			}
		}

		[Fact]
		public void J03_AfterADropTheClientReconnectsAndReloadsThePlayer()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				// The food is changed on the server before the connection is closed. Only a fresh
				// load of the player after the reconnect can then show 123456, which separates a
				// real reload from a kept value.
				h.Server.Mode = "drop";
				h.Read(p => { p.food = 123456; p.Conn.Close(); return 0; });
				h.Wait(3);
				// The mode goes back to normal after the pause, so the reconnect that follows can
				// succeed.
				h.Server.Mode = "normal";
				h.WaitFor(() => h.Label("resource/food/lblFood") == 123456.FormatWithSimlify(), "the player info after the reconnect", 20);
				Assert.NotNull(h.Read(p => p.Conn));
			}
		}

		[Fact]
		public void J03_ABanShowsItsAlertWithTheEnd()
		{
			using (var h = new GameHarness(mode: "ban"))
			{
				h.WaitFor(() => StartUp.instance != null && StartUp.instance.alert.gameObject.activeInHierarchy, "the ban alert", 30);
				// The ban text is built with a marker character in place of the end time, and only
				// the part before the marker is kept. The shown alert must start with that fixed
				// prefix, whatever time the server sent.
				string text = I18n.T("common.ban.msg", new System.Collections.Generic.Dictionary<string, object> { { "time", "\u0001" } });
				Assert.StartsWith(text.Split('\u0001')[0], StartUp.instance.alert.lblContent.text);
				// The ban stops start-up before init completes.
				Assert.False(Settings.InitDone);
			}
		}

		[Fact]
		public void J04_ANewPlayerTapsThroughTheTutorialToItsEnd()
		{
			using (var h = new GameHarness(skipFte: false))
			{
				h.ToMain();
				// At most 60 steps are tapped, so a stuck tutorial ends the loop instead of
				// spinning forever. The loop stops early once the server's fte_step reaches 100.
				for (int i = 0; i < 60 && h.Read(p => p.fte_step) != 100; i++) TapTutorialStep(h);
				h.WaitFor(() => PlayerProxy.Instance.FTEComplete && !TutorialView.Instance.gameObject.activeSelf, "the tutorial's end");
				Assert.Equal(100, h.Read(p => p.fte_step));
				// These are the server-side results the finished tutorial is expected to leave:
				// the type 1 building at level 2, a type 16 building on slot 101, and no mission
				// 1001.
				Assert.Equal(2, h.Read(p => p.City.Buildings.Single(b => b.type_id == 1).level));
				Assert.True(h.Read(p => p.City.Buildings.Any(b => b.slot == 101 && b.type_id == 16)), "the tutorial's farm");
				Assert.DoesNotContain(h.Read(p => p.Missions.Select(m => m.id).ToList()), id => id == 1001);
			}
		}

		// Taps what the tutorial's current step shows: its highlighted target, else its speech box.
		static void TapTutorialStep(GameHarness h)
		{
			TutorialStepVO step = null;
			// This waits up to 20 s for a step that shows speech or highlights and accepts input.
			// On timeout it returns without tapping, and the caller's loop checks the server step
			// again.
			if (!h.RunUntil(() => (step = TutorialView.Instance.CurrentStep) != null && (!string.IsNullOrEmpty(step.SpeechText) || step.Highlights != null) && TutorialView.Instance.IsInteractivityEnabled, 20)) return;
			// The first clickable highlight is the target. With none, the speech box's button is
			// tapped instead.
			TutorialStepVO.HighlightVO target = step.Highlights == null ? null : step.Highlights.FirstOrDefault(x => x.Clickable);
			if (target == null) h.Tap("tutorialSpeechBox(Clone)/Button");
			else
			{
				TutorialHighlightTargetMarker marker = Object.FindObjectsOfType<TutorialHighlightTargetMarker>().FirstOrDefault(m => m.ID == target.TargetID);
				Assert.True(marker != null, "no tutorial target " + target.TargetID + "\n" + h.Screen());
				// a highlight over the city is placed through the city camera: it is tapped where it stands, and the tap reaches the target only through its position
				GameObject targetObject = marker.Collider.gameObject;
				// A target outside the city is tapped directly. For a target inside the city, the
				// last cloned object under the tutorial view is tapped, and Tap must report that
				// the tap reached the target.
				if (marker.GetComponentInParent<City>() == null) Player.Host.Tap(targetObject);
				else Assert.Same(targetObject, Player.Host.Tap(TutorialView.Instance.GetComponentsInChildren<Transform>().Select(t => t.gameObject).Last(g => g.name.EndsWith("(Clone)"))));
			}
			h.RunUntil(() => TutorialView.Instance.CurrentStep != step, 2);   // a ground slot answers once its highlight has faded
		}

		[Fact]
		public void J05_TheSceneSwitchGoesToTheWorldMapWithItsTilesAndBack()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Tap("sceneSwitch/btnCity");
				string cell = h.Read(p => "hexLayer/" + p.City.xCoord + "_" + p.City.yCoord);
				// The city's own hex is named by its server coordinates, and it counts as loaded
				// only once its HexCell has a VO.
				h.WaitFor(() => Player.Host.Find(cell) != null && Player.Host.Find(cell).GetComponent<HexCell>().VO != null, "the map tiles around the city", 30);
				Assert.Equal(h.Read(p => p.player_id), Player.Host.Find(cell).GetComponent<HexCell>().VO.playerId);
				Assert.False(MainGame.Instance.city.gameObject.activeSelf);
				h.Tap("sceneSwitch/btnMap");
				h.WaitFor(() => MainGame.Instance.city.gameObject.activeInHierarchy && !MainGame.Instance.map.gameObject.activeSelf, "the city again");
			}
		}

		[Fact]
		public void J06_TheBackKeyClosesTheTopWindow()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Tap("btnSettings");
				h.WaitForContent("settings_content");
				h.Do("key Escape");
				// The first Escape must close the settings window and leave no window open.
				h.WaitFor(() => !h.Shows("settings_content") && !MainGame.Instance.frame.HaveOpenWindows, "the window closing");
				// with none open the press shows the device's "press again to quit" toast (a second one would end the process)
				string toast = null;
				// The handler is subscribed before the second Escape and removed after the toast
				// is seen, so it stops listening once this test is done with it.
				Application.LogCallback seen = (text, stack, type) => { if (text.Contains("showToast")) toast = text; };
				Application.logMessageReceived += seen;
				h.Do("key Escape");
				h.WaitFor(() => toast != null && toast.Contains(I18n.T("common.back.again.quit")), "the toast");
				Application.logMessageReceived -= seen;
			}
		}

		[Fact]
		public void MaintenanceOnTheLineServerShowsTheAlertInstead()
		{
			using (var h = new GameHarness(mode: "maintenance"))
			{
				// In maintenance mode the start-up screen shows the server-closed text.
				Assert.True(h.RunUntil(() => StartUp.instance != null && StartUp.instance.alert.gameObject.activeInHierarchy), h.Screen());
				Assert.Equal(I18n.T("common.svr.close"), StartUp.instance.alert.lblContent.text);
				// The line server never handed off, so GAME_SERVER does not point at the harness's
				// game server.
				Assert.NotEqual(h.Server.GameUrl, NetAPI.GAME_SERVER);
			}
		}
	}
}
