/*
 * Drives the client through the alliance support screens against an in-process game server. Each
 * test starts a city harness and sets server state directly while holding the World's lock. It
 * then pushes that state to the client, taps through the views, and polls until both the client
 * widgets and the server objects show the result. The helpers build on each other: City starts the
 * harness and error capture, InAlliance puts the one connected player into an alliance, and Home
 * opens its page. ReadyForWar, StartRally, OpenRally and Slots stack the same way for rallies. The
 * class sits in the "Engine" xUnit collection, so its tests run one after another, which the
 * shared static error buffer relies on.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ServerPlayer = GameServer.Player;
using World = GameServer.World;
using Alliance = GameServer.Alliance;
using Job = GameServer.Job;

namespace Game.Tests
{
	// Alliance support (J65-J71): help list, gifts, store, war view, declare war, alliance quests, rally alerts.
	// Other members live on the server only.
	[Collection("Engine")]
	public class AllianceSupportTests
	{
		/// <summary>
		/// Every test reaches server state through this world, and every change to it here is made
		/// while holding its lock.
		/// </summary>
		static World W(GameHarness h) { return h.Server.World; }

		static ServerPlayer Me(GameHarness h)
		{
			// Single throws unless exactly one player has a connection, so this must not be called
			// between a drop and the reconnect. Players made with NewPlayer(null, null) are
			// expected to have none.
			lock (W(h)) return W(h).Players.Values.Single(p => p.Conn != null);
		}

		// The player (at the rank) in "Iron Wolves" led by "Boss", as server and client both know it.
		static Alliance InAlliance(GameHarness h, int rank = 3)
		{
			// Boss is created as the leader and the player joins at the given rank. The method
			// returns only once PlayerProxy reports both the alliance id and that rank; for
			// example, with rank 3 it waits until alliancePos is 3.
			ServerPlayer me = Me(h);
			Alliance a;
			lock (W(h))
			{
				ServerPlayer boss = W(h).NewPlayer(null, null);
				boss.player_name = "Boss";
				a = W(h).NewAlliance(boss, "Iron Wolves", "IWF", "en", "1_2_3");
				W(h).Join(a, me, rank);
				// The state is added only when absent, so a second call leaves no duplicate.
				if (!me.states.Contains(3)) me.states.Add(3);
				// Config and alliance go out in one push so the client sees the membership and the
				// alliance data together.
				me.Conn.Send(new { cmd = 0, payload = new { player_config = me.Config(), alliance = a } });
			}
			Assert.True(h.RunUntil(() => PlayerProxy.Instance.allianceID == a.id && PlayerProxy.Instance.alliancePos == rank, 10));
			return a;
		}

		/// <summary>
		/// Looks the leader up by leader_id, which is the Boss InAlliance created.
		/// </summary>
		static ServerPlayer Boss(GameHarness h, Alliance a) { lock (W(h)) return W(h).Find(a.leader_id); }

		/// <summary>
		/// The lambda stores the found view in the outer variable so it can be returned after the
		/// poll. A timeout fails with the type name, the captured errors and a screen dump.
		/// </summary>
		static T Shown<T>(GameHarness h, float seconds = 10) where T : Component
		{
			T view = null;
			Assert.True(h.RunUntil(() => (view = h.Find<T>()) != null, seconds), typeof(T).Name + " did not show\n" + Errors + "\n" + h.Screen());
			return view;
		}

		/// <summary>
		/// The dialog can show before its data arrives, so this also waits for an alliance VO with
		/// a positive Id.
		/// </summary>
		static AllianceDialog Home(GameHarness h)
		{
			h.Do("tap chrome/leftLayout/btnAlliance");
			AllianceDialog d = Shown<AllianceDialog>(h);
			Assert.True(h.RunUntil(() => d.allianceVO != null && d.allianceVO.Id > 0, 10));
			return d;
		}

		/// <summary>
		/// Collects every Unity error and exception logged during a test. City clears it for each
		/// new harness, and the failure messages of Shown and Wait print it.
		/// </summary>
		static readonly System.Text.StringBuilder Errors = new System.Text.StringBuilder();
		/// <summary>
		/// The log handler stays registered for the whole process, so this flag keeps it from being
		/// added twice and logging each error twice.
		/// </summary>
		static bool listening;

		static void Wait(GameHarness h, Func<bool> condition, string what)
		{
			// Every wait here shares the same 10-second limit; the message names what was awaited.
			Assert.True(h.RunUntil(condition, 10), what + "\n" + Errors + "\n" + h.Screen());
		}

		static GameHarness City()
		{
			// A fresh harness is made for every test, and the using block around each test
			// disposes it.
			GameHarness h = new GameHarness();
			Errors.Clear();
			// Only Exception and Error log types are kept; warnings and plain logs are ignored.
			if (!listening) Application.logMessageReceived += (m, st, t) => { if (t == LogType.Exception || t == LogType.Error) Errors.AppendLine(m + "\n" + st); };
			listening = true;
			h.ToCity();
			// The city counts as ready only after the pending invoke of
			// MainSceneLoadedCommandReceiveServerBroadCast has run. Before that, pushes sent to
			// the client would not be listened to.
			Assert.True(h.RunUntil(() => !MainGame.Instance.IsInvoking("MainSceneLoadedCommandReceiveServerBroadCast"), 10));
			return h;
		}

		/// <summary>
		/// Tests compare view text with the translated string, so they hold in any language the
		/// table returns.
		/// </summary>
		static string I18N(string key) { return SELSAVIO.I18N.I18n.T(key); }

		// A running builder job of the player that asks for help (as 16063 leaves it).
		static Job AskingJob(GameHarness h, ServerPlayer p, int seconds = 36000)
		{
			lock (W(h))
			{
				// The first builder job is reused rather than a new job being made. Tests keep the
				// returned object and watch its fields change on the server.
				Job j = p.Jobs.First(x => x.type == GameServer.CityJobs.BUILDER);
				int now = W(h).Now;
				// The job runs from now for the given seconds with five helps allowed and none
				// given. With the default 36000 seconds, the job ends ten hours from now.
				j.status = 1; j.start_time = now; j.end_time = now + seconds; j.for_help = 1; j.max_help_count = 5; j.help_count = 0;
				// The content mirrors a building upgrade so the help list has a building and level
				// to show.
				j.content = new System.Collections.Generic.Dictionary<string, object> { { "b_id", 1 }, { "b_type", 1 }, { "to_level", 2 }, { "slot", 1 } };
				return j;
			}
		}

		[Fact]
		public void J65_HelpAMemberShortensTheirJob()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				Job j = AskingJob(h, Boss(h, a));
				// The original end is kept so the cut made by one help can be measured.
				int end = j.end_time;
				Home(h);
				// The chrome badge counts the open requests; "1" is the Boss's single job.
				Wait(h, () => UnityEngine.Object.FindObjectOfType<Chrome>().lblAllianceHelpNumber.text == "1", "the help badge");
				h.Do("tap pageOne/lblHelp");
				AllianceHelp view = Shown<AllianceHelp>(h);
				Wait(h, () => view.btnHelpAll.gameObject.activeSelf && h.Screen().Contains("label=\"Boss\""), "request listed");
				h.Do("tap left/btnHelp");
				// Polls the live server job, whose help_count the server raises when the help is
				// processed.
				Wait(h, () => j.help_count == 1 && view.empty.gameObject.activeSelf, "helped, list empty");
				// With the 36000-second job, one help is expected to end it 360 seconds sooner.
				Assert.Equal(end - 360, j.end_time);
				Assert.Contains(": 10/1,000", view.lblProgress.text);
			}
		}

		[Fact]
		public void J65_AMembersHelpRequestLightsTheBadge()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				Home(h);
				// Waits for the start's own tip list to finish so that the badge seen later can
				// only come from the request sent below.
				Wait(h, () => !MainGame.Instance.IsInvoking("MainSceneLoadedCommandGetTipList"), "the start's own tip list");
				Job j = AskingJob(h, Boss(h, a));
				// Builds the request for command 16063 as the Boss would send it, naming the job
				// and the alliance.
				var ask = new GameServer.Req { Server = h.Server, World = W(h), Player = Boss(h, a), Cmd = 16063, Args = Newtonsoft.Json.Linq.JObject.FromObject(new { job_id = j.id, alliance_id = a.id }) };
				// for_help is reset first so the job is asked for as if fresh. AskHelp is private
				// and static, so it is reached by reflection and called under the world lock.
				lock (W(h)) { j.for_help = 0; typeof(GameServer.CityJobs).GetMethod("AskHelp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { ask }); }
				Wait(h, () => UnityEngine.Object.FindObjectOfType<Chrome>().lblAllianceHelpNumber.text == "1", "the help badge");
			}
		}

		[Fact]
		public void J66_OpenAGiftThenClearIt()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer me = Me(h);
				lock (W(h)) W(h).GiveGifts(a, 41001);
				// Takes the starting food and item count; an item not yet held counts as 0.
				int food = me.food, items = me.Inventory.TryGetValue("40001", out int n) ? n : 0;
				Home(h);
				h.Do("tap btnGift");
				AllianceGift view = Shown<AllianceGift>(h);
				// The gift must be listed by its translated name while Clear stays hidden, since
				// nothing is opened yet.
				Wait(h, () => h.Screen().Contains("lblName label=\"" + I18N("item.alliancegift.1") + "\"") && !view.btnClear.gameObject.activeSelf, "gift listed");
				Assert.Equal("0/100", view.lblGiftPoint.text);
				h.Do("tap left/btnOpen");
				// Status 2 is the value the server gives the first gift once it is opened; the
				// Clear button appears at the same time.
				Wait(h, () => me.Gifts[0].status == 2 && view.btnClear.gameObject.activeSelf, "opened");
				// Opening is expected to give 1000 food, one item 40001 and 10 gift points, shown
				// as "10/100".
				Assert.Equal(food + 1000, me.food);
				Assert.Equal(items + 1, me.Inventory["40001"]);
				Assert.Equal(10, a.gift_exp);
				Wait(h, () => view.lblGiftPoint.text == "10/100", "gift points");
				h.Do("tap btnClear");   // "Clear all" (16103): the opened gifts leave the list
				Wait(h, () => me.Gifts.Count == 0 && view.empty.gameObject.activeSelf, "cleared");
			}
		}

		[Fact]
		public void J66_ASingleClearLeavesNoRewardTextOnTheUnopenedGift()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer me = Me(h);
				// The last argument asks for two gifts, so both share one double row, shown as its
				// left and right halves.
				lock (W(h)) W(h).GiveGifts(a, 41001, 2);
				Home(h);
				h.Do("tap btnGift");
				Shown<AllianceGift>(h);
				Wait(h, () => h.Find<DoubleAllianceGiftListItem>() != null && h.Find<DoubleAllianceGiftListItem>().right.gameObject.activeInHierarchy, "two gifts listed");
				h.Do("tap left/btnOpen");
				// The reward text "+1000" appears on the opened left gift.
				Wait(h, () => me.Gifts[0].status == 2 && h.Screen().Contains("+1000"), "opened, its reward shown");
				h.Do("tap left/btnOpen");   // Clear (16102) the opened gift alone
				// One gift stays on the server, and no "+1000" may remain on screen for the
				// unopened one.
				Wait(h, () => me.Gifts.Count == 1 && !h.Screen().Contains("+1000"), "the cleared gift's text gone");
				h.NoErrors();
			}
		}

		// Taps the store cell showing the item.
		static void TapStoreItem(GameHarness h, int item)
		{
			// The label is looked up from the item's last two digits; for example, 40004 gives
			// "item.speedup.4".
			string name = I18N("item.speedup." + (item % 100));
			AllianceStoreGridItem cell = null;
			// Only active cells are searched, since inactive pooled cells may still hold old
			// names.
			Wait(h, () => (cell = UnityEngine.Object.FindObjectsOfType<AllianceStoreGridItem>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.lblName.text == name)) != null, name + " shown");
			Player.Host.Tap(cell.gameObject);
		}

		static void Loyalty(GameHarness h, ServerPlayer me, int loyalty)
		{
			// Sets the server's clan_point and pushes the config, because the client shows loyalty
			// only from a pushed config.
			lock (W(h)) { me.clan_point = loyalty; me.Conn.Send(new { cmd = 0, payload = new { player_config = me.Config() } }); }
			Wait(h, () => PlayerProxy.Instance.Loyalty == loyalty, "loyalty");
		}

		[Fact]
		public void J67_BuyFromTheStoreWithLoyalty()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer me = Me(h);
				// Two of the item are stocked so that a buy must leave one.
				lock (W(h)) a.Stock[40004] = 2;
				Loyalty(h, me, 500);
				Home(h);
				h.Do("tap pageOne/lblStore");
				Shown<AllianceStore>(h);
				h.Do("tap lblStore");
				AllianceStoreList list = Shown<AllianceStoreList>(h);
				TapStoreItem(h, 40004);
				Shown<BuyItemWindow>(h);
				h.Do("tap btnBuy");
				// Loyalty drops from 500 to 200, so this item is expected to cost 300 loyalty.
				Wait(h, () => a.Stock[40004] == 1 && PlayerProxy.Instance.Loyalty == 200, "bought");
				Assert.Equal(1, me.Inventory["40004"]);
				// The purchase is recorded once in the alliance's buy list, which the history tab
				// reads.
				Assert.Equal(40004, a.ShopBuys.Single().item_id);
				Wait(h, () => h.Screen().Contains("lblNumber label=\"1\""), "stock shown");
				h.Do("tap lblHistory");
				Shown<AllianceStoreHistory>(h);
				// The second tab clone holds the buy records where the player's name must show.
				h.Do("tap tabTemplate(Clone)#2");
				Wait(h, () => h.Screen().Contains(me.player_name), "the purchase in the history");
				h.NoErrors();
			}
		}

		[Fact]
		public void J70_StartAndCollectAnAllianceQuest()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer me = Me(h);
				h.Do("tap chrome/leftLayout/btnQuest");
				Shown<TaskView>(h);
				h.Do("tap allianceTab");
				AllianceTaskItem item = null;
				// A fresh player's alliance quest card offers "begin".
				Wait(h, () => (item = h.Find<AllianceTaskItem>()) != null && item.buttonText.text == I18N("common.begin"), "quests listed");
				// Unity's == null is true for a destroyed object, so this checks that the card is
				// not destroyed within 2 seconds.
				Assert.False(h.RunUntil(() => item == null, 2), "the cards stay listed");
				Player.Host.Tap(item.button.gameObject);
				Job j = null;
				// The started quest is the running quest job the server made for the player.
				Wait(h, () => (j = me.Jobs.FirstOrDefault(x => x.type == GameServer.AllianceSupportCmds.QUEST_JOB && x.status == 1)) != null, "quest started");
				GameServer.AllianceQuest q = me.Quests.Single(x => x.status == 1);
				// Moves the end into the past and pushes the job so the client treats the quest as
				// done without waiting.
				lock (W(h)) { j.end_time = W(h).Now - 1; me.Conn.Send(new { cmd = 0, payload = new { job = j } }); }
				Wait(h, () => item.buttonText.text == I18N("common.collect"), "quest done");
				int loyalty = me.clan_point;
				Player.Host.Tap(item.button.gameObject);
				Wait(h, () => j.status == 0, "collected");
				var row = GameServer.Data.Row("GDS_alliance_mission", ("ALLIANCE_QUEST_ID", q.mid));
				// The reward comes from the mission's data row: loyalty is added to the earlier
				// value. The alliance fund is expected to equal one mission's fund, since this
				// alliance is new.
				Assert.Equal(loyalty + GameServer.Data.Int(row, "ALLIANCE_LOYALTY"), me.clan_point);
				Assert.Equal(GameServer.Data.Int(row, "ALLIANCE_FUND"), a.alliance_point);
				Assert.NotEmpty(me.Gifts);
				Assert.DoesNotContain(me.Quests, x => x.status != 0);
				// The same card object is expected to stay and switch to the next quest's "begin".
				Wait(h, () => item != null && item.gameObject.activeInHierarchy && item.buttonText.text == I18N("common.begin"), "the card turned to the next quest");
			}
		}

		[Fact]
		public void J71_ADefenceRallyAlertShowsAToasterAndIsCleared()
		{
			using (GameHarness h = City())
			{
				ServerPlayer me = Me(h);
				// The notice text is comma-separated; the toaster is expected to show its second
				// and third parts as "(EVL)Raider".
				lock (W(h)) W(h).Notify(h.Server, me, "rally_defend_start,EVL,Raider");
				Wait(h, () => h.Screen().Contains("(EVL)Raider"), "defence toaster");
				// The server's pending notices empty once the client has shown the alert.
				Wait(h, () => me.Notifies.Count == 0, "alert cleared");
			}
		}

		// An alert raised while the player is away is kept and shown once the game has started again.
		[Fact]
		public void J71_AnAlertRaisedWhileAwayShowsAfterTheReconnect()
		{
			using (GameHarness h = City())
			{
				ServerPlayer me = Me(h);
				// The server is held in "drop" mode while the connection closes and the alert is
				// raised, then set back to "normal".
				h.Server.Mode = "drop";
				lock (W(h)) me.Conn.Close();
				Wait(h, () => me.Conn == null, "the drop");
				lock (W(h)) W(h).Notify(h.Server, me, "rally_defend_start,EVL,Raider");
				h.Server.Mode = "normal";
				// The 40-second limit leaves room for the client to reconnect and restart before
				// the kept alert can show.
				Assert.True(h.RunUntil(() => h.Screen().Contains("(EVL)Raider"), 40), "the kept alert\n" + h.Screen());
			}
		}

		// Gives the player a hall of war and troops, as server and client both know them.
		static void ReadyForWar(GameHarness h, ServerPlayer p)
		{
			lock (W(h))
			{
				// Takes the lowest slot from 1 to 14 with no building; First throws if all
				// fourteen are used.
				int slot = Enumerable.Range(1, 14).First(s => !p.City.Buildings.Any(b => b.slot == s));
				var hall = new GameServer.Building { building_id = W(h).NextId(), type_id = GameServer.RallyCmds.HALL_OF_WAR, level = 1, slot = slot };
				p.City.Buildings.Add(hall);
				// Troop 101 is set to 100, so a rally march of 50 leaves 50 at home.
				p.Troops["101"] = 100;
				// Only a connected player is pushed to and waited on; the Boss and foes made here
				// have no connection.
				if (p.Conn != null) p.Conn.Send(new { cmd = 0, payload = new { building = hall, troops = p.Troops } });
			}
			if (p.Conn != null) Wait(h, () => CityProxy.Instance.City.FindBuildingByType(GameServer.RallyCmds.HALL_OF_WAR), "hall of war");
		}

		// A rally the player (through 13031 RALLY_STARTUP) starts against a lone city (or the foe's), gathering for ten minutes.
		static GameServer.Rally StartRally(GameHarness h, ServerPlayer p, ServerPlayer foe = null)
		{
			ReadyForWar(h, p);
			lock (W(h))
			{
				// Without a foe, a lone "Raider" is created, whose city is the target.
				if (foe == null) { foe = W(h).NewPlayer(null, null); foe.player_name = "Raider"; }
				// rally_time 10 is the gathering length; it is expected to give a rally end 600
				// seconds after its start.
				var args = Newtonsoft.Json.Linq.JObject.FromObject(new { end_x = foe.City.xCoord, end_y = foe.City.yCoord, rally_time = 10 });
				// The march is made on the server directly with 50 of troop 101. The reply is
				// pushed only when the leader is connected.
				var reply = GameServer.RallyCmds.March(new GameServer.Req { Server = h.Server, World = W(h), Player = p, Args = args }, GameServer.RallyCmds.STARTUP, new System.Collections.Generic.Dictionary<string, int> { { "101", 50 } });
				if (p.Conn != null) p.Conn.Send(new { cmd = 0, payload = reply });
				// Single assumes the leader has no other rally.
				return W(h).Rallies.Single(x => x.a_player_id == p.player_id);
			}
		}

		/// <summary>
		/// Lists the rallies on the war page and opens the first one. The wait requires "Raider" as
		/// defender, so this works only for rallies made with StartRally's default foe.
		/// </summary>
		static AllianceWarRallyView OpenRally(GameHarness h)
		{
			Home(h);
			h.Do("tap pageOne/lblBattle");
			Shown<AllianceWarView>(h);
			Wait(h, () => h.Find<AllianceWarItem>() != null && h.Find<AllianceWarItem>().defenseName.text.Contains("Raider"), "rally listed");
			h.Do("tap AllianceWarItem(Clone)");
			AllianceWarRallyView view = Shown<AllianceWarRallyView>(h);
			Wait(h, () => Slots(h).Any(), "slots shown");
			return view;
		}

		static AllianceWarRallyItem[] Slots(GameHarness h, string text = null)
		{
			// With no text, returns every active slot. With text, returns the active slots whose
			// visible locked or unlocked label matches it exactly.
			return UnityEngine.Object.FindObjectsOfType<AllianceWarRallyItem>().Where(i => i.gameObject.activeInHierarchy && (text == null || i.unlockedText.gameObject.activeInHierarchy && i.unlockedText.text == text || i.lockedText.gameObject.activeInHierarchy && i.lockedText.text == text)).ToArray();
		}

		[Fact]
		public void J68_JoinARallyFromTheWarViewAndSpeedUpTheMarch()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer me = Me(h);
				GameServer.Rally rally = StartRally(h, Boss(h, a));
				// The player is given troops to march with and one of item 20101, pushed to the
				// client with the inventory.
				lock (W(h)) { me.Troops["101"] = 100; me.Inventory["20101"] = 1; me.Conn.Send(new { cmd = 0, payload = new { troops = me.Troops, inventory = me.Inventory } }); }
				OpenRally(h);
				Player.Host.Tap(Slots(h, I18N("tap.to.join")).First().gameObject);
				// Joining first asks for confirmation, then the troop picker opens.
				Shown<GKAlert>(h);
				h.Do("tap alert(Clone)/btnOk");
				Shown<SelectTroopList>(h);
				h.Do("tap btnMarch");
				Job j = null;
				// The join counts as done once the server has both a JOIN march job and the player
				// among the rally members.
				Wait(h, () => (j = me.Jobs.FirstOrDefault(x => x.sub_type == GameServer.RallyCmds.JOIN)) != null && rally.rally_members.Any(m => m.player_id == me.player_id), "joined");
				// The rally now counts the leader and the player.
				Assert.Equal(2, rally.a_member_count);
				int end = j.end_time;
				OpenRally(h);
				AllianceWarRallyItem mine = null;
				// The player's own slot shows a speed-up button while the march is under way.
				Wait(h, () => (mine = Slots(h).FirstOrDefault(i => i.joinedName.text == me.player_name && i.joinedRallingSpeed.gameObject.activeInHierarchy)) != null, "own march shown");
				Player.Host.Tap(mine.joinedRallingSpeed.gameObject);
				Shown<GetAndUseItemWindow>(h);
				h.Do("tap use");
				Wait(h, () => j.end_time < end, "march sped up");
			}
		}

		[Fact]
		public void J68_AMemberUnlocksASlotForThemselvesWithAWarrant()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer me = Me(h);
				GameServer.Rally rally = StartRally(h, Boss(h, a));
				int gold = me.gold;
				OpenRally(h);
				// No warrant is given beforehand, so the item window must buy one.
				Player.Host.Tap(Slots(h, I18N("tap.unlock.war.slot")).First().gameObject);
				Shown<GetAndUseItemWindow>(h);
				h.Do("tap getUse");   // no warrant yet: bought there with gold and used
				Wait(h, () => rally.a_slots_special.ContainsKey(me.player_id.ToString()), "slot kept for me");
				// The warrant is expected to cost 200 gold.
				Assert.Equal(gold - 200, me.gold);
				// The reserved slot is labelled with the player's name through the
				// "tap.to.join.for" format.
				Wait(h, () => Slots(h, string.Format(I18N("tap.to.join.for"), me.player_name)).Any(), "reserved slot shown");
			}
		}

		[Fact]
		public void J68_TheDefenderSeesTheRallyUnderWarDefense()
		{
			using (GameHarness h = City())
			{
				InAlliance(h);
				ServerPlayer rex;
				// Rex leads a rival alliance and rallies against the player's own city.
				lock (W(h)) { rex = W(h).NewPlayer(null, null); rex.player_name = "Rex"; W(h).NewAlliance(rex, "Rivals", "RIV", "en", "1_2_3"); }
				StartRally(h, rex, Me(h));
				Home(h);
				h.Do("tap pageOne/lblBattle");
				Shown<AllianceWarView>(h);
				// The defence tab lists rallies aimed at the player's alliance, with the
				// attacker's name.
				h.Do("tap warDefenseButton");
				Wait(h, () => h.Find<AllianceWarItem>() != null && h.Find<AllianceWarItem>().attackName.text.Contains("Rex"), "the rally under War defense");
			}
		}

		[Fact]
		public void J68_TheLeaderCancelsTheRallyAndTheTroopsComeHome()
		{
			using (GameHarness h = City())
			{
				InAlliance(h);
				ServerPlayer me = Me(h);
				GameServer.Rally rally = StartRally(h, me);
				// Starting the rally left 50 of the 100 troops at home.
				Assert.Equal(50, me.Troops["101"]);
				AllianceWarRallyView view = OpenRally(h);
				// Only the rally's leader gets the control button that cancels it.
				Assert.True(view.controlButton.gameObject.activeSelf);
				Player.Host.Tap(view.controlButton.gameObject);
				Shown<GKAlert>(h);
				h.Do("tap alert(Clone)/btnOk");
				// The rally leaves the world and the 50 marching troops return, restoring 100.
				Wait(h, () => !W(h).Rallies.Contains(rally) && me.Troops["101"] == 100, "rally cancelled");
				Assert.Contains("rally_attack_cancel", me.Notifies);
			}
		}

		[Fact]
		public void J69_DeclareWarStartsARally()
		{
			using (GameHarness h = City())
			{
				InAlliance(h);
				ServerPlayer me = Me(h);
				ReadyForWar(h, me);
				// allied is true because declaring war is refused against a target outside an
				// alliance.
				ServerPlayer foe = ToMapWithFoe(h, true);
				TapCell(h, foe.City.xCoord, foe.City.yCoord);
				TapMenu(h, "ico_declare_war");
				Shown<AllianceWarRallyConfirm>(h);
				// The short wait lets the confirm window's time buttons settle before t10 is
				// tapped.
				h.Do("wait 0.1");
				h.Do("tap times/t10");
				h.Do("tap btnSet");
				Shown<SelectTroopList>(h);
				h.Do("tap btnMarch");
				GameServer.Rally rally = null;
				Wait(h, () => (rally = W(h).Rallies.FirstOrDefault(x => x.a_player_id == me.player_id)) != null, "rally started");
				Assert.Equal(foe.player_id, rally.d_player_id);
				// The t10 choice gives a ten-minute gathering, so the end is the start plus 600
				// seconds.
				Assert.Equal(rally.a_rally_start + 600, rally.a_rally_end);
				// The defender is notified with the attacker's tag and name.
				Assert.Contains("rally_defend_start,IWF," + me.player_name, foe.Notifies);
				// The client shows the leader's march job as a worker in its city.
				Wait(h, () => CityProxy.Instance.City.FindWorker(rally.rally_members[0].job_id) != null, "rally worker");
			}
		}

		// The gathering ends: the leader's march (and the members who reached the city) set out for the target;
		// a member who did not arrive turns home.
		[Fact]
		public void AfterTheGatheringTheRallyMarchesOnTheTarget()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer me = Me(h), late;
				GameServer.Rally rally = StartRally(h, me);
				lock (W(h))
				{
					late = W(h).NewPlayer(null, null);
					W(h).Join(a, late);
					// The late member marches with 10 troops to join the leader's job, but never
					// arrives before the gathering ends.
					late.Troops["101"] = 10;
					var args = Newtonsoft.Json.Linq.JObject.FromObject(new { target_job_id = rally.rally_members[0].job_id });
					GameServer.RallyCmds.March(new GameServer.Req { Server = h.Server, World = W(h), Player = late, Args = args }, GameServer.RallyCmds.JOIN, new System.Collections.Generic.Dictionary<string, int> { { "101", 10 } });
					Job lead = me.Jobs.Single(x => x.id == rally.rally_members[0].job_id);
					// Setting the leader's job end into the past ends the gathering at once.
					lead.end_time = W(h).Now - 1;
				}
				Wait(h, () => rally.a_march_type == GameServer.RallyCmds.MASTER, "rally marching");
				// Only the leader's march remains, so the late member was dropped.
				Assert.Single(rally.rally_members);
				Job march = me.Jobs.Single(x => x.id == rally.rally_members[0].job_id);
				Assert.Equal(GameServer.RallyCmds.MASTER, Convert.ToInt32(march.content["march_type"]));
				Assert.Equal(rally.d_x, Convert.ToInt32(march.content["end_x"]));
				Job back = late.Jobs.Single(x => x.type == GameServer.WorldMapCmds.MARCH);
				// The late member's march is turned into a return home, in both its content and
				// its sub type.
				Assert.Equal((GameServer.WorldMapCmds.BACK, GameServer.WorldMapCmds.BACK), (Convert.ToInt32(back.content["march_type"]), back.sub_type));
			}
		}

		// Opens the map and puts a city of "Raider" (in the alliance "Evil" when allied) two cells from the player's.
		static ServerPlayer ToMapWithFoe(GameHarness h, bool allied)
		{
			ServerPlayer me = Me(h), foe;
			// The pref is set for this player id before the map is opened.
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_city", "1");
			h.Do("tap btnCity");
			// The map is ready once the hex layer exists and the player's own cell holds the
			// player's id.
			Wait(h, () => MainGame.state == SceneState.MAP && h.Find<HexLayer>() != null && Cell(MyX, MyY) != null && Cell(MyX, MyY).playerId == me.player_id, "map shown");
			var c = FreeCell(h, 2);
			lock (W(h))
			{
				foe = W(h).NewPlayer(null, null);
				foe.player_name = "Raider";
				foe.City.xCoord = c.x; foe.City.yCoord = c.y;
				if (allied) W(h).NewAlliance(foe, "Evil", "EVL", "en", "1_2_3");
				// Pushes the new city's scene object to all clients so the map draws it without a
				// reload.
				h.Server.PushAll(15002, new { scene_obj = W(h).CityObj(foe) });
			}
			// HaveAlliance must match allied, which confirms that the alliance was created before
			// the push.
			Wait(h, () => Cell(c.x, c.y).playerId == foe.player_id && Cell(c.x, c.y).HaveAlliance == allied, "enemy city shown");
			return foe;
		}

		// Declaring war needs a hall of war and a target in an alliance (or of level 15): the client says so before sending.
		[Fact]
		public void DeclaringWarNeedsAHallOfWarAndATargetInAnAlliance()
		{
			using (GameHarness h = City())
			{
				InAlliance(h);
				ServerPlayer foe = ToMapWithFoe(h, false);
				TapCell(h, foe.City.xCoord, foe.City.yCoord);
				TapMenu(h, "ico_declare_war");
				// With no hall of war, the client refuses at once with its alert and sends
				// nothing.
				Assert.Equal(I18N("alert.notice.nohallofwar"), Shown<GKAlert>(h).lblContent.text);
				Ok(h);
				ReadyForWar(h, Me(h));
				// Taps the player's own cell before the foe's so the foe's menu is opened fresh.
				TapCell(h, MyX, MyY);
				TapCell(h, foe.City.xCoord, foe.City.yCoord);
				TapMenu(h, "ico_declare_war");
				// The hall is now present, so the refusal here comes from the target being outside
				// an alliance.
				Wait(h, () => h.Find<GKAlert>() != null && h.Find<GKAlert>().lblContent.text == I18N("alert.notice.rallycondition"), "target refused");
				Assert.Null(h.Find<AllianceWarRallyConfirm>());
				Assert.Empty(W(h).Rallies);
			}
		}

		// The rally's leader may neither join nor keep a slot for himself (the client stops both before sending),
		// but may open one more slot to every member.
		[Fact]
		public void TheLeaderCannotJoinOrKeepASlotButOpensOneForAll()
		{
			using (GameHarness h = City())
			{
				InAlliance(h);
				ServerPlayer me = Me(h);
				GameServer.Rally rally = StartRally(h, me);
				string warrant = GameServer.RallyCmds.WARRANT.ToString();
				// Two warrants let the test show that a refused use keeps both.
				lock (W(h)) { me.Inventory[warrant] = 2; me.Conn.Send(new { cmd = 0, payload = new { inventory = me.Inventory } }); }
				OpenRally(h);
				Player.Host.Tap(Slots(h, I18N("tap.to.join")).First().gameObject);
				// The leader already marches in the rally, so joining is refused.
				Assert.Equal(I18N("alert.notice.rally.onlyonemarch"), Shown<GKAlert>(h).lblContent.text);
				Ok(h);
				Player.Host.Tap(Slots(h, I18N("tap.unlock.war.slot")).First().gameObject);
				Shown<GetAndUseItemWindow>(h);
				h.Do("tap use");
				// Keeping a slot for himself is refused, and no warrant is spent, as the next line
				// checks.
				Assert.Equal(I18N("alert.notice.occupied.war.slot"), Shown<GKAlert>(h).lblContent.text);
				Ok(h);
				Assert.Equal(2, me.Inventory[warrant]);
				Player.Host.Tap(Slots(h, I18N("tap.unlock.war.slot")).First().gameObject);
				GetAndUseItemWindow window = Shown<GetAndUseItemWindow>(h);
				h.Do("wait 0.1");
				Player.Host.Tap(window.checkbox2.gameObject);   // "for other members" alone: the two are one toggle group
				Assert.False(window.checkbox1.value);
				h.Do("tap use");
				// One warrant is spent and the rally gets one slot beyond SLOTS; no player has it
				// reserved.
				Wait(h, () => rally.a_slots_num == GameServer.RallyCmds.SLOTS + 1 && me.Inventory[warrant] == 1, "slot opened to all");
				Assert.Empty(rally.a_slots_special);
				// The expected count of open "tap.to.join" slots is exactly SLOTS.
				Wait(h, () => Slots(h, I18N("tap.to.join")).Length == GameServer.RallyCmds.SLOTS, "open slots shown");
			}
		}

		static void Ok(GameHarness h)
		{
			h.Do("tap alert(Clone)/btnOk");
			// Waits for the alert to go so the next tap does not land on it.
			Wait(h, () => h.Find<GKAlert>() == null, "alert closed");
		}

		/// <summary>
		/// Coordinates are read from the client's city, not the server's.
		/// </summary>
		static int MyX { get { return CityProxy.Instance.City.xCoord; } }
		static int MyY { get { return CityProxy.Instance.City.yCoord; } }

		static WelveLia.MapCellVO Cell(int x, int y)
		{
			// Builds the cell for the current kingdom and uses its world coordinates to look it up
			// in the client map.
			var c = new WelveLia.MapCellVO(x, y, GKGameVO.CurrentKid);
			return MapProxy.Instance.MapVO.GetCell(c.worldx, c.worldy);
		}

		// A cell at distance d from the city that nothing stands on and that is not water or rock.
		static (int x, int y) FreeCell(GameHarness h, int d)
		{
			// Walks the square around the city; only cells whose larger offset equals d are kept.
			// With d = 2, that is the 16 cells on the edge of the 5 by 5 square.
			for (int dx = -d; dx <= d; dx++)
				for (int dy = -d; dy <= d; dy++)
				{
					int x = MyX + dx, y = MyY + dy;
					WelveLia.MapCellVO c = Cell(x, y);
					// A cell is skipped if it is unknown to the client map or missing from the hex
					// layer, if it is block or ice, or if its obj_type is other than -1.
					if (Math.Max(Math.Abs(dx), Math.Abs(dy)) != d || c == null || h.Find<HexLayer>().FindCell(x, y) == null || c.IsBlock || c.IsIce || c.obj_type != -1) continue;
					// The server is checked too, since it may hold an object or city there that
					// the client has not drawn.
					lock (W(h)) if (W(h).ObjAt(World.KINGDOM, x, y) != null || W(h).CityAt(x, y) != null) continue;
					return (x, y);
				}
			throw new Exception("no free cell at distance " + d);
		}

		static void TapCell(GameHarness h, int x, int y)
		{
			Player.Host.Tap(h.Find<HexLayer>().FindCell(x, y).gameObject);
			// The short wait lets the cell's menu open before the next step.
			h.Do("wait 0.3");
		}

		static void TapMenu(GameHarness h, string sprite)
		{
			MenuListItem item = null;
			// Searches all objects for an active menu item with that sprite and takes the last
			// match.
			Wait(h, () => (item = EngineLoop.AllObjects().Select(o => o.GetComponent<MenuListItem>()).LastOrDefault(m => m != null && m.gameObject.activeInHierarchy && m.ico.spriteName == sprite)) != null, "menu item " + sprite);
			Player.Host.Tap(item.gameObject);
			h.Do("wait 0.3");
		}

		[Fact]
		public void OwnHelpRequestsCannotBeHelped()
		{
			using (GameHarness h = City())
			{
				InAlliance(h);
				AskingJob(h, Me(h));
				Home(h);
				h.Do("tap pageOne/lblHelp");
				AllianceHelp view = Shown<AllianceHelp>(h);
				AllianceHelpListItem item = null;
				// Only one request exists, the player's own, so the first list item must carry the
				// player's name.
				Wait(h, () => (item = h.Find<AllianceHelpListItem>()) != null && item.lblName.text == Me(h).player_name, "own request listed");
				Assert.False(item.btnHelp.gameObject.activeSelf);
				Assert.False(view.btnHelpAll.gameObject.activeSelf);
			}
		}

		[Fact]
		public void OnlyOfficersStockTheStoreFromTheCatalogue()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, 3);
				// The alliance has funds, so the only thing that can stop stocking is the player's
				// rank.
				lock (W(h)) a.alliance_point = 1000;
				Home(h);
				h.Do("tap pageOne/lblStore");
				Shown<AllianceStore>(h);
				h.Do("tap lblCatalog");
				Shown<AllianceStoreList>(h);
				TapStoreItem(h, 40004);
				// A rank 3 member tapping a catalogue item gets the warning instead of the buy
				// window.
				Wait(h, () => h.Find<GKAlert>() != null && h.Screen().Contains(I18N("alliancestore.buyitem.warning")), "no-right warning");
				Assert.Null(h.Find<BuyItemWindow>());
				Assert.Empty(a.Stock);
			}
		}

		[Fact]
		public void TheFirstQuestRefreshIsFreeThenItCostsAnItemOrGold()
		{
			using (GameHarness h = City())
			{
				InAlliance(h);
				ServerPlayer me = Me(h);
				int gold = me.gold;
				h.Do("tap chrome/leftLayout/btnQuest");
				Shown<TaskView>(h);
				h.Do("tap allianceTab");
				Wait(h, () => h.Find<AllianceTaskItem>() != null, "quests listed");
				h.Do("tap btnRefresh");
				// The server records the refresh time, and the client's allianceTaskRefreshTime
				// must then equal it.
				Wait(h, () => me.QuestRefresh > 0 && TaskProxy.Instance.allianceTaskRefreshTime == me.QuestRefresh, "free refresh");
				Assert.Equal(gold, me.gold);
				h.Do("tap btnRefresh");
				// The second refresh asks for an item or gold through the item window rather than
				// running for free.
				Shown<GetAndUseItemWindow>(h);
			}
		}
	}
}
