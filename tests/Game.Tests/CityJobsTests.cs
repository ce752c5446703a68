/*
 * Exercises the city jobs end to end: each test starts a GameHarness in the city, drives the
 * client by tapping its UI objects, and checks both the client's proxies and the in-process
 * server's player state. Server state is read and changed only while holding a lock on the
 * server's World, and changes the client must see are pushed to it right after. Every wait goes
 * through Until, which pumps the harness loop and, on timeout, fails with the collected Unity
 * errors and a dump of the screen. Start must open each test because it also clears those errors
 * and hooks the log handler.
 */
using System;
using System.Linq;
using SELSAVIO;
using UnityEngine;
using WelveLia;
using Xunit;
using S = GameServer;

namespace Game.Tests
{
	// City jobs J07-J22: from the city through the player's taps, checked on screen and on the server.
	[Collection("Engine")]
	public class CityJobsTests
	{
		/// <summary>
		/// The tests rely on these slots: 0 and 1 hold the castle and the walls, 100 holds the farm
		/// of a new city, and 104 is a field with nothing on it.
		/// </summary>
		const int CASTLE_SLOT = 0, WALLS_SLOT = 1, FARM_SLOT = 100, EMPTY_FIELD = 104;

		/// <summary>
		/// Single throws unless the world holds exactly one player; the lock is reentrant, so Srv
		/// and Change can call this while they already hold it.
		/// </summary>
		static S.Player Me(GameHarness h) { lock (h.Server.World) return h.Server.World.Players.Values.Single(); }
		static T Srv<T>(GameHarness h, Func<S.Player, T> f) { lock (h.Server.World) return f(Me(h)); }
		/// <summary>
		/// The push payload is built after f has run, so the client receives the changed values;
		/// with no push only the server changes, as with the clock shift in J10 and the taken slot
		/// in the error test.
		/// </summary>
		static void Change(GameHarness h, Action<S.Player> f, Func<S.Player, object> push = null)
		{
			lock (h.Server.World) { var p = Me(h); f(p); if (push != null) h.Server.Push(p, 0, push(p)); }
		}
		static S.Job Builder(GameHarness h) { return Srv(h, p => p.Jobs.First(j => j.type == S.CityJobs.BUILDER)); }
		static S.Building Of(GameHarness h, int type) { return Srv(h, p => p.City.Buildings.FirstOrDefault(b => b.type_id == type)); }
		/// <summary>
		/// Shared by all tests in the class; Start clears it, so a failure message lists only the
		/// errors of the current test.
		/// </summary>
		static readonly System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
		/// <summary>
		/// A false result from RunUntil fails the test with the description, every error logged so
		/// far and the current screen.
		/// </summary>
		static void Until(GameHarness h, Func<bool> c, string what) { Assert.True(h.RunUntil(c, 20), what + "\n" + string.Join("\n", errors) + "\n" + h.Screen()); }
		/// <summary>
		/// Fails unless the harness's reply to the tap command begins with "tapped".
		/// </summary>
		static void Tap(GameHarness h, string name) { Assert.StartsWith("tapped", h.Do("tap " + name)); }
		static void Tap(Component c) { Player.Host.Tap(c.gameObject); }
		static T Shown<T>(GameHarness h, Func<T, bool> match = null) where T : Component
		{
			T found = null;
			// The assignment inside the predicate hands the match back to the caller; inactive
			// objects are skipped, and LastOrDefault takes the last active match in AllObjects'
			// order.
			Until(h, () => (found = UnityEngine.EngineLoop.AllObjects().Select(o => o.GetComponent<T>()).LastOrDefault(c => c != null && c.gameObject.activeInHierarchy && (match == null || match(c)))) != null, typeof(T).Name + " not shown");
			return found;
		}
		/// <summary>
		/// Read on every access, so it follows whatever CityVO the proxy holds after a push.
		/// </summary>
		static CityVO City { get { return CityProxy.Instance.City; } }

		static GameHarness Start()
		{
			var h = new GameHarness();
			h.ToCity();
			// The main scene's start-up requests (push channel, VIP worker, ...) go out over its first seconds.
			Assert.True(h.RunUntil(() => !MainGame.Instance.IsInvoking("MainSceneLoadedCommandGoogleSignin"), 15));
			// The condition is never true, so this only pumps the loop for half a second and its
			// result is ignored.
			h.RunUntil(() => false, 0.5f);
			errors.Clear();
			// The handler is static and Start runs once per test, so removing it before adding
			// keeps exactly one subscription.
			Application.logMessageReceived -= Log;
			Application.logMessageReceived += Log;
			return h;
		}

		static void Log(string text, string stack, LogType type)
		{
			// Only errors and exceptions are kept, each with the first four lines of its stack,
			// which keeps failure messages short.
			if (type == LogType.Exception || type == LogType.Error) errors.Add(text + "\n" + string.Join("\n", stack.Split('\n').Take(4)));
		}

		// Taps the building (or ground) standing on a slot, as the city's touch layer receives it.
		static void TapSlot(GameHarness h, int slot)
		{
			// Waits for the slot to appear, then taps the building object it holds rather than the
			// slot itself.
			var s = Shown<Slot>(h, x => x.Id == slot);
			Player.Host.Tap(s.Building.gameObject);
		}

		static void TapMenu(GameHarness h, int slot, string ico)
		{
			TapSlot(h, slot);
			MenuListItem item = null;
			// The circle menu only appears after the tap, so this waits until the list and the
			// named icon both exist and are active before tapping.
			Until(h, () => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName(ico)) != null && item.gameObject.activeInHierarchy, "menu item " + ico);
			Tap(item);
		}

		// Upgrades the castle one level through its circle menu and the build button; returns the builder job on the server.
		static S.Job UpgradeCastle(GameHarness h)
		{
			TapMenu(h, CASTLE_SLOT, "ico_upgrade");
			Shown<BuildDetail>(h);
			Tap(h, "btnBuild");
			// Both sides must agree: the server's builder job is in status 1 and the client
			// reports a busy building worker.
			Until(h, () => Builder(h).status == 1 && City.IsWorkersBusy(WorkerType.BUILDING) != null, "castle upgrade started");
			return Builder(h);
		}

		// Castle and walls at level 7 and resources to spare, so the next castle level takes longer than the free time.
		static void Level7(GameHarness h)
		{
			Change(h, p =>
			{
				// Type 1 is the castle and type 2 the walls, as Of(h, 1) and the castle checks
				// elsewhere show.
				p.City.Buildings.First(b => b.type_id == 1).level = 7;
				p.City.Buildings.First(b => b.type_id == 2).level = 7;
				p.food = p.wood = p.stone = p.ore = 100000;
			}, p => new { list = p.City.Buildings.Where(b => b.type_id <= 2).ToList(), player_resource = p.Resource() });
			Until(h, () => City.getCastleBuilding().level == 7 && PlayerProxy.Instance.Food == 100000, "castle 7");
		}

		// The wishing tree opens from castle level 4 (gameconfig 104009).
		static void Castle4(GameHarness h)
		{
			Change(h, p => p.City.Buildings.First(b => b.type_id == 1).level = 4, p => new { building = p.City.Buildings.First(b => b.type_id == 1) });
			Until(h, () => City.getCastleBuilding().level == 4, "castle 4");
		}

		[Fact]
		public void J07_ConstructAFarmOnAnEmptyField()
		{
			using (var h = Start())
			{
				TapSlot(h, EMPTY_FIELD);
				// Type 16 is the farm, the same type the server is then expected to hold on the
				// empty field.
				Tap(Shown<BuildListItem>(h, i => i._BuildingVO != null && i._BuildingVO.type_id == 16));
				Shown<BuildDetail>(h);
				Tap(h, "btnBuild");
				Until(h, () => Srv(h, p => p.City.Buildings.Any(b => b.slot == EMPTY_FIELD && b.type_id == 16)) && City.FindBuildingBySlot(EMPTY_FIELD) != null, "farm under construction");
				// The asserts expect sub_type 1 for new construction and food to fall from the
				// starting 5000 to 4900, so a farm costs 100 food.
				Assert.Equal(1, Builder(h).sub_type);
				Assert.Equal(4900, PlayerProxy.Instance.Food);
			}
		}

		[Fact]
		public void J08_UpgradeTheCastle()
		{
			using (var h = Start())
			{
				var job = UpgradeCastle(h);
				// Sub_type 2 marks an upgrade; the target level sits in content, while the server
				// keeps the building at level 1 until the job ends.
				Assert.Equal(2, job.sub_type);
				Assert.Equal(2, Convert.ToInt32(job.content["to_level"]));
				Assert.Equal(1, Of(h, 1).level);
			}
		}

		[Fact]
		public void J09_BuildNowWithGold()
		{
			using (var h = Start())
			{
				TapMenu(h, CASTLE_SLOT, "ico_upgrade");
				// The cost is read from the page before tapping so that it can be compared with
				// the server's gold, which starts at 500.
				int gold = Shown<BuildDetail>(h).instantBuildingGold;
				Tap(h, "btnBuildNow");
				Until(h, () => City.getCastleBuilding().level == 2, "castle at level 2");
				Assert.Equal(2, Of(h, 1).level);
				Assert.Equal(500 - gold, Me(h).gold);
				Assert.Contains("is finished", h.Screen());
			}
		}

		// An unmet requirement (the castle's level 3 needs the walls at 2) hides Build and Upgrade now.
		[Fact]
		public void J09_AnUnmetRequirementHidesTheBuildButtons()
		{
			using (var h = Start())
			{
				Change(h, p => p.City.Buildings.First(b => b.type_id == 1).level = 2, p => new { building = p.City.Buildings.First(b => b.type_id == 1) });
				Until(h, () => City.getCastleBuilding().level == 2, "castle at level 2");
				TapMenu(h, CASTLE_SLOT, "ico_upgrade");
				BuildDetail page = Shown<BuildDetail>(h);
				Until(h, () => page.lblNote.gameObject.activeInHierarchy && page.lblNote.text.Contains("2"), "the requirement");
				Assert.False(page.btnBuild.gameObject.activeInHierarchy || page.btnBuildNow.gameObject.activeInHierarchy);
			}
		}

		[Fact]
		public void J10_InfoAndDemolish()
		{
			using (var h = Start())
			{
				TapMenu(h, FARM_SLOT, "ico_building_info");
				Shown<BuildInfo>(h);
				Tap(h, "btnDestory");
				Tap(Shown<GKAlert>(h).btnOk);
				// Sub_type 3 marks demolition, alongside 1 for building and 2 for upgrading.
				Until(h, () => Builder(h).status == 1 && Builder(h).sub_type == 3, "demolition started");
				// Moves the server clock an hour ahead so that the demolition job's time has run
				// out.
				Change(h, p => h.Server.World.Offset += 3600);
				Until(h, () => City.FindBuildingBySlot(FARM_SLOT) == null, "farm gone");
				Assert.Null(Of(h, 16));
			}
		}

		[Fact]
		public void J11_CancelABuildRefundsAndFreesTheBuilder()
		{
			using (var h = Start())
			{
				UpgradeCastle(h);
				// The level 2 castle costs 800 food here (5000 before, 4200 after), and the cancel
				// must return all of it.
				Assert.Equal(4200, Me(h).food);
				TapMenu(h, CASTLE_SLOT, "ico_building_info");
				Tap(Shown<WorkerSpeedAndCancelBar>(h).btnCancel);
				Tap(Shown<GKAlert>(h).btnOk);
				Until(h, () => Builder(h).status == 0 && City.IsWorkersBusy(WorkerType.BUILDING) == null, "builder free");
				Assert.Equal(5000, Me(h).food);
				Assert.Equal(5000, PlayerProxy.Instance.Food);
				// the slot is as it was: the old level and no progress bar
				Until(h, () => ((BuildingElement)Shown<Slot>(h, x => x.Id == CASTLE_SLOT).Building).lblLevel.text == "1", "the old level");
				// Any active cloned object carrying a CityWorkerBar would be a progress bar left
				// over the slot.
				Assert.DoesNotContain(EngineLoop.AllObjects(), o => o.activeInHierarchy && o.name.EndsWith("(Clone)") && o.GetComponent<CityWorkerBar>() != null);
			}
		}

		[Fact]
		public void J12_SpeedUpForFreeWithinTheFreeTime()
		{
			using (var h = Start())
			{
				UpgradeCastle(h);
				TapMenu(h, CASTLE_SLOT, "ico_speedup");
				// A fresh castle upgrade fits within the free time, so the window offers the free
				// button and gold stays at 500.
				Tap(Shown<SpeedupItemWindow>(h).free);
				Until(h, () => City.getCastleBuilding().level == 2, "castle finished");
				Assert.Equal(0, Builder(h).status);
				Assert.Equal(500, Me(h).gold);
			}
		}

		[Fact]
		public void J13_CollectAFarm()
		{
			using (var h = Start())
			{
				// Moving the last collection two hours back, at the 100 food per hour checked in
				// J18, leaves 200 to collect, so 5000 becomes 5200.
				Change(h, p => p.City.Buildings.First(b => b.type_id == 16).collect_time -= 7200, p => new { building = p.City.Buildings.First(b => b.type_id == 16) });
				Tap(Shown<CollectionFlag>(h, f => f.buildVO != null && f.buildVO.type_id == 16));
				Until(h, () => Me(h).food == 5200 && PlayerProxy.Instance.Food == 5200, "200 food collected");
			}
		}

		[Fact]
		public void J14_CollectTrainedTroops()
		{
			using (var h = Start())
			{
				// Type 5 is the building whose menu offers training; its slot is read from the
				// server.
				TapMenu(h, Of(h, 5).slot, "ico_train");
				var list = Shown<TroopList>(h);
				h.Do("type txtTroopNum 1");
				int count = list.currentCount;
				Tap(list.btnTrain);
				// Job type 31 is the training job, and the client's barracks worker must be busy
				// as well.
				Until(h, () => Srv(h, p => p.Jobs.First(x => x.type == 31).status) == 1 && CityProxy.Instance.GetWorkers(WorkerType.BARRACKS).Single().isBusy, "training started");
				int troop = Srv(h, p => Convert.ToInt32(p.Jobs.First(x => x.type == 31).content["t_type"]));
				// the training time passes (seconds for one): the barracks' flag shows
				Tap(Shown<CollectionFlag>(h, f => f.buildVO != null && f.buildVO.type_id == 5));
				Until(h, () => City.FindTroopById(troop) != null && City.FindTroopById(troop).count == count, count + " troops in the city");
				// Checks two things at once: one troop was asked for, and the server holds as many
				// of that troop as the client shows.
				Assert.Equal((1, count), (count, Srv(h, p => p.Troops[troop.ToString()])));
				h.NoErrors();
			}
		}

		[Fact]
		public void J15_AskTheAllianceForHelp()
		{
			using (var h = Start())
			{
				Change(h, p =>
				{
					// The alliance exists only on the server; the pushed config is what tells the
					// client the player belongs to it.
					var a = new S.Alliance { id = 77, name = "Allies", tag = "ALY", leader_id = p.player_id };
					a.Members.Add(p.player_id);
					h.Server.World.Alliances[a.id] = a;
					p.alliance_id = a.id;
				}, p => new { player_config = p.Config() });
				Until(h, () => PlayerProxy.Instance.allianceID == 77, "in the alliance");
				Level7(h);
				UpgradeCastle(h);
				// Picks the worker's flag that carries no help callbacks; it is the one tapped to
				// ask for help.
				Tap(Shown<CollectionFlag>(h, f => f.worker != null && f.showHelpCallBack == null && f.removeHelpCallBack == null));
				Until(h, () => Builder(h).for_help == 1, "help asked");
				Assert.Equal(3, Builder(h).max_help_count);   // the level 7 castle's help count (effect 105001)
				Until(h, () => h.Screen().Contains(SELSAVIO.I18N.I18n.T("toaster.alliancehelp.requesthelp")), "help toaster");
			}
		}

		[Fact]
		public void J16_UnlockAFieldAtCastleLevelTwo()
		{
			using (var h = Start())
			{
				// The flag exists only after the castle reaches level 2, so it must be absent
				// first.
				Assert.Null(Player.Host.Find("unlockFlag4"));
				Change(h, p => p.City.Buildings.First(b => b.type_id == 1).level = 2, p => new { building = p.City.Buildings.First(b => b.type_id == 1) });
				Until(h, () => Player.Host.Find("unlockFlag4") != null, "unlock flag");
				Tap(h, "unlockFlag4");
				// An opened field has the value 1 in lockSlots, on the client and on the server
				// alike.
				Until(h, () => City.lockSlots["4"] == 1, "field 4 open");
				Assert.Equal(1, Srv(h, p => p.City.lock_slot["4"]));
			}
		}

		[Fact]
		public void J17_QuickGetFoodFromTheResourceBar()
		{
			using (var h = Start())
			{
				// The whole inventory is pushed as the item payload.
				Change(h, p => p.Inventory["10101"] = 2, p => new { item = p.Inventory });
				Until(h, () => ItemProxy.Instance.getPlayerItemCount(10101) == 2, "2 food items");
				Tap(MainGame.Instance.chrome.resource.lblFood);
				Shown<ResQuickGetListView>(h);
				Tap(Shown<ResQuickGetItem>(h, i => i.Id == 10101));
				Tap(h, "useButton");
				// One item 10101 adds 1000 food, so 5000 becomes 6000 and the count falls from 2
				// to 1.
				Until(h, () => PlayerProxy.Instance.Food == 6000 && ItemProxy.Instance.getPlayerItemCount(10101) == 1, "a food item used");
				Assert.Equal(6000, Me(h).food);
				// Waits for the slide tween to stop before the back key is sent.
				Until(h, () => !MainGame.Instance.chrome.floating.resQuickGet.GetComponent<TweenPosition>().enabled, "the list slid in");
				h.Do("key Escape");   // the back key closes it
				Until(h, () => h.Find<ResQuickGetListView>() == null, "the list closed");
			}
		}

		[Fact]
		public void J18_CityResourceOverview()
		{
			using (var h = Start())
			{
				Tap(Shown<WindmillBuilding>(h));
				var nav = Shown<CityRssNavigation>(h);
				// A level 1 farm makes 100 food per hour, and base equal to total shows that no
				// bonus is applied.
				Assert.Contains("100/h", nav.lblFood.text);
				Tap(nav.btnFood);
				var info = Shown<CityRssInfoList>(h);
				Assert.Contains("Lv.1", h.Screen());
				Assert.Equal("100/h", info.lblBase.text);
				Assert.Equal("100/h", info.lblTotal.text);
			}
		}

		[Fact]
		public void J19_FillUpCastleDurability()
		{
			using (var h = Start())
			{
				// Durability is pushed along with the whole city; 10 is far below the full 1000
				// that the fill must reach.
				Change(h, p => p.City.durability = 10, p => new { city = p.City });
				Until(h, () => CastleFireProxy.Instance.currDurability == 10, "durability 10");
				// Its openers (the castle's fire flag, the castle menu's "durability") show only with CityProxy.isShowCastleFire, which nothing sets.
				GKFrameManager.Instance.Show("durabilityview_dialog", "durabilityview_content", null, "popwindow");
				var view = Shown<DurabilityView>(h);
				Assert.StartsWith("10/", view.lblDurability.text);
				Tap(view.btnFillUp);
				Tap(Shown<GetAndUseItemWindow>(h).getUse);
				Until(h, () => CastleFireProxy.Instance.currDurability == 1000, "durability full");
				// Filling costs 100 gold of the starting 500.
				Assert.Equal(400, Me(h).gold);
			}
		}

		[Fact]
		public void J20_RepairTheWall()
		{
			using (var h = Start())
			{
				// The new city's repair time is still running: no repair offered.
				TapMenu(h, WALLS_SLOT, "ico_defense");
				var view = Shown<TrapView>(h);
				Assert.False(view.repairButton.isEnabled);
				// Moving update_time two hours back ends the repair wait, and the TrapView that is
				// already open must pick this up without reopening.
				Change(h, p => p.City.update_time -= 7200, p => new { city = p.City });
				Until(h, () => view.repairButton.isEnabled, "repair offered when the repair time is over");
				Tap(view.repairButton);
				Until(h, () => City.defence == 1, "defence repaired");
				Assert.False(view.repairButton.isEnabled);
				Assert.Equal(1, Srv(h, p => p.City.defence));
				h.NoErrors();
			}
		}

		[Fact]
		public void J21_WishForFood()
		{
			using (var h = Start())
			{
				Castle4(h);
				Tap(Shown<CityWishTree>(h));
				var tree = Shown<WishingTreeView>(h);
				// A new wishing tree offers three free wishes; one is used below, leaving two on
				// the server.
				Until(h, () => tree.lblFreeTimes.text == "3", "wishes shown");
				int food = PlayerProxy.Instance.Food;
				Tap(h, "items/food");
				Until(h, () => PlayerProxy.Instance.Food >= food + 1000, "1000 food wished");
				Assert.Equal(2, Srv(h, p => p.Wish.free_count));
			}
		}

		[Fact]
		public void J22_ActivateVip()
		{
			using (var h = Start())
			{
				// Nothing in the client opens the VIP window (jobs.md J22), so the test opens it.
				GKFrameManager.Instance.Show("vipview_dialog", "vipview_content", null, "popwindow");
				var vip = Shown<VIPView>(h);
				// remainTime stays hidden while no VIP is active and must show once the item is
				// used.
				Assert.False(vip.remainTime.gameObject.activeSelf);
				Tap(vip.activeVIPBtn);
				Tap(Shown<GetAndUseItemWindow>(h).getUse);
				Until(h, () => VIPProxy.Instance.isVipActive() && vip.remainTime.gameObject.activeSelf, "VIP active, its time left shown");
				Assert.Equal(1, Srv(h, p => p.Jobs.Single(j => j.type == S.CityJobs.VIP).status));
			}
		}

		// VIP points bought from the VIP window fill its points bar (13172).
		[Fact]
		public void VipPointsFillThePointsBar()
		{
			using (var h = Start())
			{
				GKFrameManager.Instance.Show("vipview_dialog", "vipview_content", null, "popwindow");
				var vip = Shown<VIPView>(h);
				// A new player has no VIP points; after the purchase the bar must show the
				// server's vip_exp over 100.
				Assert.Equal("0/100", vip.percentText.text);
				Tap(h, "btnAddVIP");
				Tap(Shown<GetAndUseItemWindow>(h).getUse);
				Until(h, () => vip.percentText.text != "0/100", "points added");
				Assert.Equal(Srv(h, p => p.vip_exp) + "/100", vip.percentText.text);
			}
		}

		// An item the player lacks is offered as buy-and-use at its store price (13042).
		[Fact]
		public void QuickGetBuysAndUsesAnItemNotOwned()
		{
			using (var h = Start())
			{
				Tap(MainGame.Instance.chrome.resource.lblFood);
				var list = Shown<ResQuickGetListView>(h);
				Tap(Shown<ResQuickGetItem>(h, i => i.Id == 10102));
				// With no 10102 owned, only the buy-and-use button shows, at 40 gold: gold goes
				// from 500 to 460, and 10000 food is added to the starting 5000.
				Assert.False(list.useButton.activeSelf);
				Assert.Equal("40", list.price.text);
				// Tapped through its UIButton component.
				Tap(list.getuseButton.GetComponent<UIButton>());
				Until(h, () => PlayerProxy.Instance.Food == 15000, "10000 food bought and used");
				Assert.Equal(460, Me(h).gold);
				Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(10102));
			}
		}

		// The build button with too little food opens the quick shop (no 13011); buying there pays the shortfall in gold.
		[Fact]
		public void ShortResourcesOpenTheQuickShopWhichPaysTheShortfall()
		{
			using (var h = Start())
			{
				// 100 food is far below the 800 the upgrade costs, so Build opens the quick shop
				// instead of sending a request.
				Change(h, p => p.food = 100, p => new { player_resource = p.Resource() });
				Until(h, () => PlayerProxy.Instance.Food == 100, "food 100");
				TapMenu(h, CASTLE_SLOT, "ico_upgrade");
				Shown<BuildDetail>(h);
				Tap(h, "btnBuild");
				Shown<QuickShop>(h);
				// Pumps the loop for a second so that any build request has time to reach the
				// server before the test checks that no job started.
				h.RunUntil(() => false, 1);
				Assert.Equal(0, Builder(h).status);
				Tap(h, "btnBuy");
				Until(h, () => Builder(h).status == 1, "upgrade started");
				// Buying pays the shortfall in gold and uses up all the food, leaving 0.
				Assert.Equal(0, Me(h).food);
				Assert.True(Me(h).gold < 500);
			}
		}

		// Above the free time the speed-up window offers gold instead; the server refuses a free finish then.
		[Fact]
		public void FreeFinishOnlyWithinTheFreeTime()
		{
			using (var h = Start())
			{
				Level7(h);
				UpgradeCastle(h);
				TapMenu(h, CASTLE_SLOT, "ico_speedup");
				var w = Shown<SpeedupItemWindow>(h);
				Assert.False(w.free.gameObject.activeSelf);
				Assert.True(w.instantFinish.gameObject.activeSelf);
				// InstantJob is private and static, so it is called through reflection with gems
				// 0; reflection wraps the server's exception in TargetInvocationException, whose
				// inner exception is checked below.
				var err = Assert.Throws<System.Reflection.TargetInvocationException>(() => Srv<object>(h, p => typeof(S.CityJobs).GetMethod("InstantJob", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
					.Invoke(null, new object[] { new S.Req { World = h.Server.World, Server = h.Server, Player = p, Args = Newtonsoft.Json.Linq.JObject.FromObject(new { jw_id = Builder(h).id, gems = 0 }) } })));
				Assert.IsType<S.GameError>(err.InnerException);
			}
		}

		// A building with a worker on it offers no demolition: its info shows the worker bar instead.
		[Fact]
		public void DemolishIsNotOfferedWhileTheBuildingIsBusy()
		{
			using (var h = Start())
			{
				UpgradeCastle(h);
				TapMenu(h, CASTLE_SLOT, "ico_building_info");
				var info = Shown<BuildInfo>(h);
				Shown<WorkerSpeedAndCancelBar>(h);
				// The worker bar is awaited first, so the button check runs on an info page that
				// has finished building.
				Assert.False(info.btnDestory.gameObject.activeInHierarchy);
			}
		}

		// An error reply (the slot taken meanwhile) shows the server's message in an alert and starts no job.
		[Fact]
		public void AServerErrorShowsAnAlertAndNoJob()
		{
			using (var h = Start())
			{
				TapSlot(h, EMPTY_FIELD);
				Tap(Shown<BuildListItem>(h, i => i._BuildingVO != null && i._BuildingVO.type_id == 16));
				Shown<BuildDetail>(h);
				// Puts another building on the field on the server after the client has already
				// chosen that field, so the build request finds the slot occupied.
				Change(h, p => p.City.Buildings.Add(new S.Building { building_id = h.Server.World.NextId(), type_id = 17, level = 1, slot = EMPTY_FIELD }));
				Tap(h, "btnBuild");
				var alert = Shown<GKAlert>(h);
				Assert.Equal(SELSAVIO.I18N.I18n.T("building.slot.used"), alert.lblContent.text);
				Assert.Equal(0, Builder(h).status);
			}
		}

		// With no free wish left, a wish first asks to confirm paying gold.
		[Fact]
		public void AWishWithoutFreeWishesAsksBeforePaying()
		{
			using (var h = Start())
			{
				Castle4(h);
				Tap(Shown<CityWishTree>(h));
				var tree = Shown<WishingTreeView>(h);
				Until(h, () => tree.lblFreeTimes.text == "3", "wishes shown");
				// Uses up the three free wishes, and each wait makes sure food rose before the
				// next tap.
				for (int i = 0; i < 3; i++)
				{
					int food = PlayerProxy.Instance.Food;
					Tap(h, "items/food");
					Until(h, () => PlayerProxy.Instance.Food > food, "wish " + i);
				}
				Tap(h, "items/food");
				Tap(Shown<GKAlert>(h).btnOk);
				// The fourth wish costs 2 gold once confirmed, so 500 becomes 498.
				Until(h, () => Me(h).gold == 498, "2 gold paid");
			}
		}
	}
}
