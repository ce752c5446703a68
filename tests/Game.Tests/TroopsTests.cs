/*
 * Drives the city's troop buildings the way a player does: it taps a building, picks an icon from
 * its circle menu, and works the window that opens. It then checks both the server's player and
 * the client's proxies. City() builds a harness that waits until the client takes pushes, so
 * Change can seed server state and push it with command 0. Read and Me take the World lock before
 * touching the server player. Errors and exceptions logged during a test are collected in a static
 * list, which is cleared per harness and added to failure messages. The second half checks the
 * client's refusals and the server's error replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;
using WelveLia;
using Xunit;
using Host = Player.Host;

namespace Game.Tests
{
	// J23-J30: troops, traps, hospital, embassy and watchtower, from the city's buildings.
	[Collection("Engine")]
	public class TroopsTests
	{
		/// <summary>
		/// Building type ids, matched against type_id in the server player's city.
		/// </summary>
		const int WALLS = 2, WATCHTOWER = 3, BARRACKS = 5, EMBASSY = 10, DRILLGROUNDS = 13, HOSPITAL = 15;

		static GameHarness City()
		{
			var h = new GameHarness();
			// The list is cleared before ToCity so that errors logged during start-up are also
			// caught. The handler is removed before it is added so the static event never holds it
			// twice across tests.
			errors.Clear();
			Application.logMessageReceived -= Logged;
			Application.logMessageReceived += Logged;
			h.ToCity();
			// Until this pending invoke has run, the client does not listen to server pushes, and
			// a Change made earlier would be lost.
			Wait(h, () => !MainGame.Instance.IsInvoking("MainSceneLoadedCommandReceiveServerBroadCast"), "pushes not listened to");
			return h;
		}

		/// <summary>
		/// Only errors and exceptions are kept, each with its stack.
		/// </summary>
		static void Logged(string m, string stack, LogType t) { if (t == LogType.Exception || t == LogType.Error) errors.Add(m + "\n" + stack); }

		/// <summary>
		/// The lock is re-entrant, so calls from inside Read or Change, which already hold it,
		/// work.
		/// </summary>
		static GameServer.Player Me(GameHarness h) { lock (h.Server.World) return h.Server.World.Find(AccountProxy.UserID); }

		static T Read<T>(GameHarness h, Func<GameServer.Player, T> f) { lock (h.Server.World) return f(Me(h)); }

		/// <summary>Changes the player's state on the server and pushes what changed (cmd 0), as the server does when it changes.</summary>
		static void Change(GameHarness h, Func<GameServer.Player, object> change)
		{
			// The change runs under the lock and returns the payload. The push is sent after the
			// lock is released.
			object push;
			lock (h.Server.World) push = change(Me(h));
			h.Server.Push(Me(h), 0, push);
		}

		/// <summary>
		/// First() throws if the player has no job of that type. These tests read status 1 as
		/// running and 0 as idle.
		/// </summary>
		static Job ServerJob(GameHarness h, int type) { return Read(h, p => p.Jobs.First(j => j.type == type)); }

		/// <summary>
		/// Shared by every test. The Engine collection runs them one at a time, so the list is
		/// never filled by two at once.
		/// </summary>
		static readonly List<string> errors = new List<string>();

		static void Wait(GameHarness h, Func<bool> condition, string what)
		{
			// Waits up to 20 s. A failure reports the last three logged errors and the screen.
			Assert.True(h.RunUntil(condition, 20), what + "\n" + string.Join("\n", errors.TakeLast(3)) + "\n" + h.Screen());
		}

		static T Shown<T>(GameHarness h) where T : Component
		{
			// Shown waits for the component and then looks it up again to return it.
			Wait(h, () => h.Find<T>() != null, typeof(T).Name + " did not show");
			return h.Find<T>();
		}

		/// <summary>Taps the city building of that type (the walls at their gate), then the item of its circle menu with that icon.</summary>
		static void Open(GameHarness h, int buildingType, string ico)
		{
			// The slot comes from the server, and the client object is found by matching a Slot
			// with that Id that already has a building.
			int slot = Read(h, p => p.City.Buildings.First(b => b.type_id == buildingType).slot);
			SELSAVIO.Slot s = null;
			Wait(h, () => (s = EngineLoop.AllObjects().Select(o => o.GetComponent<SELSAVIO.Slot>()).FirstOrDefault(x => x != null && x.Id == slot && x.Building != null)) != null, "no building on slot " + slot);
			// The walls are tapped at their gate child, not at the root.
			Host.Tap(buildingType == WALLS ? s.Building.transform.Find("Walls/gate").gameObject : s.Building.gameObject);
			MenuListItem item = null;
			// The item must exist in the current circle menu and be active before it is tapped.
			Wait(h, () => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName(ico)) != null && item.gameObject.activeInHierarchy, "no menu item " + ico);
			Host.Tap(item.gameObject);
		}

		static void Tap(GameHarness h, Component c) { Host.Tap(c.gameObject); }

		static string AlertText(GameHarness h)
		{
			GKAlert a = h.Find<GKAlert>();
			// Returns null when no alert is open.
			return a == null ? null : a.lblContent.text;
		}

		[Fact]
		public void J23_TrainTroopsInTheBarracks()
		{
			using (var h = City())
			{
				Open(h, BARRACKS, "ico_train");
				TroopList list = Shown<TroopList>(h);
				// The count is whatever the list preselected, and the food is read from the server
				// before training starts.
				int count = list.currentCount, food = Read(h, p => p.food);
				Assert.True(count > 0);
				Tap(h, list.btnTrain);
				Wait(h, () => ServerJob(h, 31).status == 1, "training did not start");
				Job job = ServerJob(h, 31);
				// The job must carry troop type 101 and the selected count.
				Assert.Equal(101, Convert.ToInt32(job.content["t_type"]));
				Assert.Equal(count, Convert.ToInt32(job.content["t_count"]));
				// Training is expected to cost 50 food per unit; with 20 units, 5000 food becomes
				// 4000.
				Assert.Equal(food - 50 * count, Read(h, p => p.food));
				Assert.Equal(list.lblTrainTime.text, Formatter.FormatTime(job.end_time - job.start_time));   // the time shown, with the training speed
				Wait(h, () => PlayerProxy.Instance.Food == food - 50 * count, "the resource bar did not change");
				// The barracks' single worker turns busy.
				Assert.True(CityProxy.Instance.GetWorkers(WorkerType.BARRACKS).Single().isBusy);
				Wait(h, () => list.workerContent.activeInHierarchy, "the training bar did not show");
			}
		}

		[Fact]
		public void J11_CancelTrainingFromTheListLeavesNoBar()
		{
			using (var h = City())
			{
				Open(h, BARRACKS, "ico_train");
				TroopList list = Shown<TroopList>(h);
				int food = Read(h, p => p.food);
				Tap(h, list.btnTrain);
				Wait(h, () => list.workerContent.activeInHierarchy, "the training bar");
				// Cancelling asks for confirmation, which is accepted through the alert's OK
				// button.
				Tap(h, Shown<WorkerSpeedAndCancelBar>(h).btnCancel);
				h.Do("tap alert(Clone)/btnOk");
				// The job goes back to idle and the client's food returns to its value before
				// training.
				Wait(h, () => ServerJob(h, 31).status == 0 && PlayerProxy.Instance.Food == food, "the food back");
				// No active cloned CityWorkerBar may remain in the city.
				Wait(h, () => !EngineLoop.AllObjects().Any(o => o.activeInHierarchy && o.name.EndsWith("(Clone)") && o.GetComponent<CityWorkerBar>() != null), "the city's bar gone");
				Open(h, BARRACKS, "ico_train");
				h.Wait(12);   // heartbeats refresh the open list
				// Reopening the list after the cancel, and letting it refresh, must log no errors.
				Assert.Empty(errors);
			}
		}

		[Fact]
		public void J24_TrainInstantlyWithGold()
		{
			using (var h = City())
			{
				Open(h, BARRACKS, "ico_train");
				TroopList list = Shown<TroopList>(h);
				// The gold price is read from the list itself and must appear with thousands
				// commas.
				int count = list.currentCount, gold = Read(h, p => p.gold), price = list.instantTrainGold;
				Assert.Equal(price.FormatWithComma(), list.lblTrainGold.text);
				Tap(h, list.btnTrainNow);
				// The troops arrive at once, with no job left running, and the client's power
				// matches the server's.
				Wait(h, () => CityProxy.Instance.City.FindTroopById(101).count == count, "the troops did not arrive");
				Assert.Equal(count, Read(h, p => p.Troops["101"]));
				Assert.Equal(gold - price, Read(h, p => p.gold));
				Assert.Equal(0, ServerJob(h, 31).status);
				Assert.Equal(Read(h, p => p.power), PlayerProxy.Instance.Power);
			}
		}

		[Fact]
		public void J25_BuildTrapsFromTheWalls()
		{
			using (var h = City())
			{
				// Researching tech 40101 and pushing the techs unlocks building this trap. Without
				// it, the info view offers research instead, as the later test checks.
				Change(h, p => { p.Techs["40101"] = 1; return new { techs = p.Techs }; });
				Open(h, WALLS, "ico_defense");
				Shown<TrapView>(h);
				TrapCellItem cell = null;
				Wait(h, () => (cell = h.Find<TrapCellItem>()) != null, "no trap");
				Tap(h, cell);
				TrapInfoView info = Shown<TrapInfoView>(h);
				Wait(h, () => info.trainGroup.activeInHierarchy, "the build panel did not show");
				Tap(h, info.btnTrain);
				Wait(h, () => ServerJob(h, 35).status == 1, "trap building did not start");
				// The trap job must carry type 501, and the trap worker turns busy.
				Assert.Equal(501, Convert.ToInt32(ServerJob(h, 35).content["t_type"]));
				Assert.True(CityProxy.Instance.getTrapWorker().isBusy);
			}
		}

		[Fact]
		public void J26_TroopOverviewFromTheDrillGrounds()
		{
			using (var h = City())
			{
				// The seeded troops make 30 + 12 = 42, the total the overview must show, in two
				// rows.
				Change(h, p => { p.Troops["101"] = 30; p.Troops["201"] = 12; return new { troops = p.Troops }; });
				Wait(h, () => CityProxy.Instance.getTotalCityTroop() == 42, "troops not seeded");
				Open(h, DRILLGROUNDS, "ico_troop_info");
				CityTroopInfoView view = Shown<CityTroopInfoView>(h);
				Wait(h, () => view.total_troops.text == "42", "the total did not show");
				Wait(h, () => EngineLoop.AllObjects().Select(o => o.GetComponent<CityTroopInfoItem>()).Count(i => i != null && i.gameObject.activeInHierarchy) == 2, "the troop rows did not show");
				Assert.Contains(EngineLoop.AllObjects().Select(o => o.GetComponent<CityTroopInfoItem>()), i => i != null && i.name.text == I18n.T("troops.101.name"));
				h.Tap("tabTemplate(Clone)#2");
				Shown<CityTrapInfoView>(h);
				h.Tap("closeButton");
				Wait(h, () => h.Find<CityTroopInfoNavigation>() == null, "the window closing");
				h.NoErrors();
			}
		}

		/// <summary>Opens the overview with the troops given and taps the dismiss button of the row of 101.</summary>
		static DismissTroopWindow DismissWindow(GameHarness h, int count)
		{
			// The count is seeded on the server and pushed, then the test waits until the client
			// holds it before the overview opens.
			Change(h, p => { p.Troops["101"] = count; return new { troops = p.Troops }; });
			Wait(h, () => CityProxy.Instance.City.FindTroopById(101).count == count, "troops not seeded");
			Open(h, DRILLGROUNDS, "ico_troop_info");
			Shown<CityTroopInfoView>(h);
			CityTroopInfoItem row = null;
			// The first troop row found is used; it is the row of 101 because 101 is the only
			// troop seeded here.
			Wait(h, () => (row = h.Find<CityTroopInfoItem>()) != null, "no troop row");
			Tap(h, row.dismiss);
			DismissTroopWindow w = Shown<DismissTroopWindow>(h);
			// The window opens with its count preset to "1".
			Wait(h, () => w.countInput.value == "1", "the dismiss window was not filled");
			return w;
		}

		[Fact]
		public void J27_DismissTroops()
		{
			using (var h = City())
			{
				DismissTroopWindow w = DismissWindow(h, 30);
				Host.Type(w.countInput, "10");
				// The condition is never true, so this runs a fixed 0.1 s and lets the typed value
				// settle before the button is tapped.
				h.RunUntil(() => false, 0.1f);
				Tap(h, w.GetComponentsInChildren<UIButton>().First(b => b.name == "btnDismiss"));
				// 30 seeded minus 10 dismissed leaves 20, on the client and on the server.
				Wait(h, () => CityProxy.Instance.City.FindTroopById(101).count == 20, "the count did not change");
				Assert.Equal(20, Read(h, p => p.Troops["101"]));
			}
		}

		[Fact]
		public void J28_HealWoundedTroopsInTheHospital()
		{
			using (var h = City())
			{
				// Seeds 10 wounded units in the hospital's hold.
				Change(h, p => { p.HoldTroops["101"] = 10; return new { hold_troops = p.HoldTroops }; });
				Wait(h, () => HospitalProxy.Instance.getWoundedTroops() == 10, "no wounded");
				Open(h, HOSPITAL, "ico_hospital");
				HospitalListDialog d = Shown<HospitalListDialog>(h);
				Wait(h, () => h.Find<HospitalItem>() != null, "no wounded row");
				// Healing is expected to cost 10 food per wounded unit: 10 × 10 = 100.
				Wait(h, () => d.lblFood.text == (10 * 10).FormatWithComma(), "the healing cost did not show");
				Tap(h, d.btnHeal);
				Wait(h, () => ServerJob(h, World.HOSPITAL_JOB).status == 1, "healing did not start");
				// The wounded move from the hold into the cure list, and the dialog closes once
				// the heal starts.
				Assert.Equal(10, Read(h, p => p.CureTroops["101"]));
				Assert.Equal(0, Read(h, p => p.HoldTroops["101"]));
				Wait(h, () => CityProxy.Instance.getHospitalWorker().isBusy && HospitalProxy.Instance.getWoundedTroops() == 0, "the hospital did not show the healing");
				Assert.Null(h.Find<HospitalListDialog>());
			}
		}

		/// <summary>Joins an alliance with allies each keeping that many troops (101) in this city, and opens the embassy.</summary>
		static List<GameServer.Player> Embassy(GameHarness h, params int[] troops)
		{
			// The alliance and its allies are built under the World lock. Each ally gets a
			// reinforce march that has arrived and is staying at this city. Its end_time is
			// int.MaxValue, so it never finishes on its own during the test.
			var allies = new List<GameServer.Player>();
			lock (h.Server.World)
			{
				World w = h.Server.World;
				GameServer.Player me = Me(h);
				Alliance a = w.NewAlliance(me, "Guard", "GRD", "en", "1");
				foreach (int n in troops)
				{
					GameServer.Player ally = w.NewPlayer("ally" + allies.Count, null);
					w.Join(a, ally);
					ally.Jobs.Add(new Job { id = w.NextId(), player_id = ally.player_id, type = WorldMapCmds.MARCH, status = 1, start_time = w.Now, end_time = int.MaxValue,
						content = new Dictionary<string, object> { { "march_type", WorldMapCmds.REINFORCE }, { "staying", 1 }, { "end_x", me.City.xCoord }, { "end_y", me.City.yCoord },
							{ "start_x", ally.City.xCoord }, { "start_y", ally.City.yCoord }, { "troops", new Dictionary<string, int> { { "101", n } } }, { "resources", new Dictionary<string, int>() } } });
					allies.Add(ally);
				}
			}
			// One push brings both the alliance and the player's config, which is what the client
			// needs before it counts as joined.
			Change(h, p => new { alliance = h.Server.World.Alliances[p.alliance_id], player_config = p.Config() });
			Wait(h, () => AllianceProxy.Instance.isJoinAlliance(), "not in the alliance");
			Open(h, EMBASSY, "ico_reinforce");
			Shown<EmbassyView>(h);
			Wait(h, () => h.Find<EmbassyViewItem>() != null, "no reinforcement");
			return allies;
		}

		static bool GoingHome(GameHarness h, GameServer.Player ally)
		{
			// Single() assumes each ally has exactly one march. The march counts as going home
			// once its march_type becomes BACK.
			return Read(h, p => Convert.ToInt32(ally.Jobs.Single(j => j.type == WorldMapCmds.MARCH).content["march_type"])) == WorldMapCmds.BACK;
		}

		[Fact]
		public void J29_SendReinforcementsBackFromTheEmbassy()
		{
			using (var h = City())
			{
				GameServer.Player ally = Embassy(h, 25)[0];
				EmbassyViewItem item = h.Find<EmbassyViewItem>();
				Assert.Equal(ally.player_name, item.lblName.text);
				Assert.Equal("25", item.lblTroopNum.text);
				// 25 of the embassy's capacity of 2,000, with the thousands comma.
				Assert.Equal(I18n.T("embassy.troop.desc") + ": 25/2,000", h.Find<EmbassyView>().lblTroopDesc.text);
				Tap(h, item.recallBtn);
				Wait(h, () => h.Find<GKAlert>() != null, "no confirmation");
				Tap(h, h.Find<GKAlert>().btnOk);
				Wait(h, () => h.Find<EmbassyViewItem>() == null, "the reinforcement stayed in the list");
				Assert.True(GoingHome(h, ally));
			}
		}

		[Fact]
		public void J30_WatchtowerShowsAnIncomingMarch()
		{
			using (var h = City())
			{
				GameServer.Player enemy;
				Job march;
				lock (h.Server.World)
				{
					World w = h.Server.World;
					GameServer.Player me = Me(h);
					enemy = w.NewPlayer("enemy", null);
					// An attack march from a new enemy at this city: it started now and ends 600 s
					// later. MarchSetOut runs while the lock is held, and the watchtower must then
					// receive it as a push.
					march = new Job { id = w.NextId(), player_id = enemy.player_id, type = WorldMapCmds.MARCH, status = 1, start_time = w.Now, end_time = w.Now + 600,
						content = new Dictionary<string, object> { { "march_type", WorldMapCmds.ATTACK }, { "end_x", me.City.xCoord }, { "end_y", me.City.yCoord }, { "start_x", enemy.City.xCoord }, { "start_y", enemy.City.yCoord },
							{ "target_objtype", 1 }, { "target_objid", me.City.city_id }, { "troops", new Dictionary<string, int> { { "101", 40 } } }, { "resources", new Dictionary<string, int>() } } };
					enemy.Jobs.Add(march);
					TroopsCmds.MarchSetOut(h.Server, march);
				}
				Wait(h, () => WatcherTowerProxy.Instapnce.WatchtowerList.Any(v => v.attacker_id == enemy.player_id), "the push did not arrive");
				Open(h, WATCHTOWER, "ico_watchtower");
				Shown<WatchtowerList>(h);
				WatchtowerItem item = null;
				Wait(h, () => (item = h.Find<WatchtowerItem>()) != null, "no incoming march");
				Assert.Contains(enemy.player_name, item.lblLordName.text);
				// With an incoming march, the "no warning" label stays hidden.
				Assert.False(h.Find<WatchtowerList>().lblNoWarning.gameObject.activeInHierarchy);
			}
		}

		// ---- the client's rules and error paths ----

		[Fact]
		public void TrainingShortOfResourcesOffersTheQuickShopInsteadOfSending()
		{
			using (var h = City())
			{
				// Food is zeroed on the server and pushed as the player's resources.
				Change(h, p => { p.food = 0; return new { player_resource = p.Resource() }; });
				Wait(h, () => PlayerProxy.Instance.Food == 0, "food not seeded");
				Open(h, BARRACKS, "ico_train");
				TroopList list = Shown<TroopList>(h);
				Assert.False(list.IsResourceEnough);
				Tap(h, list.btnTrain);
				Shown<QuickShop>(h);
				// This waits a fixed 0.5 s, then checks that no training job was started.
				h.RunUntil(() => false, 0.5f);
				Assert.Equal(0, ServerJob(h, 31).status);
			}
		}

		[Fact]
		public void TrainingNowWithoutGoldOpensTheGoldStoreAndSendsNothing()
		{
			using (var h = City())
			{
				Change(h, p => { p.gold = 0; return new { player_resource = p.Resource() }; });
				Wait(h, () => PlayerProxy.Instance.Gold == 0, "gold not seeded");
				Open(h, BARRACKS, "ico_train");
				TroopList list = Shown<TroopList>(h);
				// The price must be above zero, so that no gold really falls short.
				Assert.True(list.instantTrainGold > 0);
				Tap(h, list.btnTrainNow);
				Shown<IAPView>(h);
				h.RunUntil(() => false, 0.5f);
				// Nothing was sent, so the server still holds no 101 troops.
				Assert.Equal(0, Read(h, p => p.Troops["101"]));
			}
		}

		[Fact]
		public void ARefusedTrainingShowsTheServersReason()
		{
			using (var h = City())
			{
				Open(h, BARRACKS, "ico_train");
				TroopList list = Shown<TroopList>(h);
				// The server's job is marked busy without a push, so the client still sees it idle
				// and sends the request. The server then refuses it.
				lock (h.Server.World) Me(h).Jobs.First(j => j.type == 31).status = 1;
				Tap(h, list.btnTrain);
				Wait(h, () => AlertText(h) == I18n.T("troops.error.busy"), "no alert");
				// The food is unchanged at the 5000 the player started with, because the refused
				// request took nothing.
				Assert.Equal(5000, Read(h, p => p.food));
			}
		}

		[Fact]
		public void ATrapNotYetResearchedOffersTheResearchInsteadOfBuilding()
		{
			using (var h = City())
			{
				Open(h, WALLS, "ico_defense");
				TrapCellItem cell = null;
				Wait(h, () => (cell = h.Find<TrapCellItem>()) != null, "no trap");
				Tap(h, cell);
				TrapInfoView info = Shown<TrapInfoView>(h);
				// Without the research, the build panel is hidden and only the research button
				// shows.
				Assert.False(info.trainGroup.activeInHierarchy);
				Assert.True(info.researchBtn.gameObject.activeInHierarchy);
				Tap(h, info.researchBtn);
				Shown<ResearchCityDefView>(h);
			}
		}

		[Fact]
		public void DismissingMoreThanThereAreDismissesThemAll()
		{
			using (var h = City())
			{
				DismissTroopWindow w = DismissWindow(h, 30);
				Host.Type(w.countInput, "999");
				// The input clamps the typed 999 to the 30 available.
				Assert.Equal("30", w.countInput.value);
				Tap(h, w.GetComponentsInChildren<UIButton>().First(b => b.name == "btnDismiss"));
				Wait(h, () => Read(h, p => p.Troops["101"]) == 0, "not dismissed");
			}
		}

		[Fact]
		public void WhileTheHospitalHealsOnlyInstantHealingIsOffered()
		{
			using (var h = City())
			{
				Change(h, p => { p.HoldTroops["101"] = 10; return new { hold_troops = p.HoldTroops }; });
				// A healing job of 600 s is started on the server and pushed, so the hospital is
				// busy while 10 other units wait wounded.
				Change(h, p =>
				{
					Job j = p.Jobs.First(x => x.type == World.HOSPITAL_JOB);
					j.status = 1; j.start_time = h.Server.World.Now; j.end_time = j.start_time + 600;
					j.content = new Dictionary<string, object> { { "troops", new Dictionary<string, int> { { "201", 1 } } } };
					return new { job = j };
				});
				Wait(h, () => HospitalProxy.Instance.getWoundedTroops() == 10 && CityProxy.Instance.getHospitalWorker().isBusy, "not seeded");
				Open(h, HOSPITAL, "ico_hospital");
				HospitalListDialog d = Shown<HospitalListDialog>(h);
				Wait(h, () => h.Find<HospitalItem>() != null, "no wounded row");
				// While the hospital is busy, only instant healing is enabled.
				Assert.False(d.btnHeal.isEnabled);
				Assert.True(d.btnInstantHeal.isEnabled);
				Tap(h, d.btnInstantHeal);
				Wait(h, () => CityProxy.Instance.City.FindTroopById(101).count == 10, "not healed");
				Assert.Equal(0, Read(h, p => p.HoldTroops["101"]));
				// The instant heal ends the hold and keeps the client's gold in step with the
				// server's.
				Assert.Equal(Read(h, p => p.gold), PlayerProxy.Instance.Gold);
				// The healing job that was already running stays running.
				Assert.Equal(1, ServerJob(h, World.HOSPITAL_JOB).status);
			}
		}

		[Fact]
		public void TheEmbassyNeedsAnAlliance()
		{
			using (var h = City())
			{
				Open(h, EMBASSY, "ico_reinforce");
				// This waits a fixed 1 s. Without an alliance, the embassy view never opens.
				h.RunUntil(() => false, 1);
				Assert.Null(h.Find<EmbassyView>());
			}
		}

		[Fact]
		public void SendingAllBackEmptiesTheEmbassyAndShowsItsTip()
		{
			using (var h = City())
			{
				List<GameServer.Player> allies = Embassy(h, 25, 40);
				EmbassyView v = h.Find<EmbassyView>();
				// Two allies with 25 and 40 troops give 65 of 2,000.
				Wait(h, () => v.lblTroopDesc.text.EndsWith(": 65/2,000"), "the total did not show");
				Assert.False(v.lblTips.gameObject.activeInHierarchy);
				Tap(h, v.sendBack);
				Wait(h, () => h.Find<GKAlert>() != null, "no confirmation");
				Tap(h, h.Find<GKAlert>().btnOk);
				Wait(h, () => h.Find<EmbassyViewItem>() == null && v.lblTips.gameObject.activeInHierarchy, "the list did not empty");
				// Once the list is empty, the send-back button hides and the tip shows.
				Assert.False(v.sendBack.gameObject.activeInHierarchy);
				Assert.All(allies, a => Assert.True(GoingHome(h, a)));
			}
		}

		[Fact]
		public void AQuietWatchtowerSaysSo()
		{
			using (var h = City())
			{
				Open(h, WATCHTOWER, "ico_watchtower");
				WatchtowerList list = Shown<WatchtowerList>(h);
				Wait(h, () => list.lblNoWarning.gameObject.activeInHierarchy, "no 'no warning' label");
				Assert.Null(h.Find<WatchtowerItem>());
			}
		}
	}
}
