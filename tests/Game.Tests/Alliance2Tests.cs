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
	// Alliance part two (J65-J71): help list, gifts, store, war view, declare war, alliance quests, rally alerts.
	// Other members live on the server only.
	[Collection("Engine")]
	public class Alliance2Tests
	{
		static World W(GameHarness h) { return h.Server.World; }

		static ServerPlayer Me(GameHarness h)
		{
			lock (W(h)) return W(h).Players.Values.Single(p => p.Conn != null);
		}

		// The player (at the rank) in "Iron Wolves" led by "Boss", as server and client both know it.
		static Alliance InAlliance(GameHarness h, int rank = 3)
		{
			ServerPlayer me = Me(h);
			Alliance a;
			lock (W(h))
			{
				ServerPlayer boss = W(h).NewPlayer(null, null);
				boss.player_name = "Boss";
				a = W(h).NewAlliance(boss, "Iron Wolves", "IWF", "en", "1_2_3");
				W(h).Join(a, me, rank);
				if (!me.states.Contains(3)) me.states.Add(3);
				me.Conn.Send(new { cmd = 0, payload = new { player_config = me.Config(), alliance = a } });
			}
			Assert.True(h.RunUntil(() => PlayerProxy.Instance.allianceID == a.id && PlayerProxy.Instance.alliancePos == rank, 10));
			return a;
		}

		static ServerPlayer Boss(GameHarness h, Alliance a) { lock (W(h)) return W(h).Find(a.leader_id); }

		static T Shown<T>(GameHarness h, float seconds = 10) where T : Component
		{
			T view = null;
			Assert.True(h.RunUntil(() => (view = h.Find<T>()) != null, seconds), typeof(T).Name + " did not show\n" + Errors + "\n" + h.Screen());
			return view;
		}

		static AllianceDialog Home(GameHarness h)
		{
			h.Do("tap chrome/leftLayout/btnAlliance");
			AllianceDialog d = Shown<AllianceDialog>(h);
			Assert.True(h.RunUntil(() => d.allianceVO != null && d.allianceVO.Id > 0, 10));
			return d;
		}

		static readonly System.Text.StringBuilder Errors = new System.Text.StringBuilder();
		static bool listening;

		static void Wait(GameHarness h, Func<bool> condition, string what)
		{
			Assert.True(h.RunUntil(condition, 10), what + "\n" + Errors + "\n" + h.Screen());
		}

		static GameHarness City()
		{
			GameHarness h = new GameHarness();
			Errors.Clear();
			if (!listening) Application.logMessageReceived += (m, st, t) => { if (t == LogType.Exception || t == LogType.Error) Errors.AppendLine(m + "\n" + st); };
			listening = true;
			h.ToCity();
			Assert.True(h.RunUntil(() => !MainGame.Instance.IsInvoking("MainSceneLoadedCommandReceiveServerBroadCast"), 10));
			return h;
		}

		static string I18N(string key) { return SELSAVIO.I18N.I18n.T(key); }

		// A running builder job of the player that asks for help (as 16063 leaves it).
		static Job AskingJob(GameHarness h, ServerPlayer p, int seconds = 36000)
		{
			lock (W(h))
			{
				Job j = p.Jobs.First(x => x.type == GameServer.CityJobs.BUILDER);
				int now = W(h).Now;
				j.status = 1; j.start_time = now; j.end_time = now + seconds; j.for_help = 1; j.max_help_count = 5; j.help_count = 0;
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
				int end = j.end_time;
				Home(h);
				h.Do("tap pageOne/lblHelp");
				AllianceHelp view = Shown<AllianceHelp>(h);
				Wait(h, () => view.btnHelpAll.gameObject.activeSelf && h.Screen().Contains("label=\"Boss\""), "request listed");
				h.Do("tap left/btnHelp");
				Wait(h, () => j.help_count == 1 && view.empty.gameObject.activeSelf, "helped, list empty");
				Assert.Equal(end - 360, j.end_time);
				Assert.Contains(": 10/1,000", view.lblProgress.text);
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
				int food = me.food, items = me.Inventory.TryGetValue("40001", out int n) ? n : 0;
				Home(h);
				h.Do("tap btnGift");
				AllianceGift view = Shown<AllianceGift>(h);
				Wait(h, () => h.Screen().Contains("lblName label=\"" + I18N("item.alliancegift.1") + "\"") && !view.btnClear.gameObject.activeSelf, "gift listed");
				Assert.Equal("0/100", view.lblGiftPoint.text);
				h.Do("tap left/btnOpen");
				Wait(h, () => me.Gifts[0].status == 2 && view.btnClear.gameObject.activeSelf, "opened");
				Assert.Equal(food + 1000, me.food);
				Assert.Equal(items + 1, me.Inventory["40001"]);
				Assert.Equal(10, a.gift_exp);
				Wait(h, () => view.lblGiftPoint.text == "10/100", "gift points");
				h.Do("tap left/btnOpen");
				Wait(h, () => me.Gifts.Count == 0 && view.empty.gameObject.activeSelf, "cleared");
			}
		}

		// Taps the store cell showing the item.
		static void TapStoreItem(GameHarness h, int item)
		{
			string name = I18N("item.speedup." + (item % 100));
			AllianceStoreGridItem cell = null;
			Wait(h, () => (cell = UnityEngine.Object.FindObjectsOfType<AllianceStoreGridItem>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.lblName.text == name)) != null, name + " shown");
			Player.Host.Tap(cell.gameObject);
		}

		static void Loyalty(GameHarness h, ServerPlayer me, int loyalty)
		{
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
				Wait(h, () => a.Stock[40004] == 1 && PlayerProxy.Instance.Loyalty == 200, "bought");
				Assert.Equal(1, me.Inventory["40004"]);
				Assert.Equal(40004, a.ShopBuys.Single().item_id);
				Wait(h, () => h.Screen().Contains("lblNumber label=\"1\""), "stock shown");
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
				h.Do("tap allianceLabel");
				AllianceTaskItem item = null;
				Wait(h, () => (item = h.Find<AllianceTaskItem>()) != null && item.buttonText.text == I18N("common.begin"), "quests listed");
				Player.Host.Tap(item.button.gameObject);
				Job j = null;
				Wait(h, () => (j = me.Jobs.FirstOrDefault(x => x.type == GameServer.Alliance2Cmds.QUEST_JOB && x.status == 1)) != null, "quest started");
				GameServer.AllianceQuest q = me.Quests.Single(x => x.status == 1);
				lock (W(h)) { j.end_time = W(h).Now - 1; me.Conn.Send(new { cmd = 0, payload = new { job = j } }); }
				Wait(h, () => item.buttonText.text == I18N("common.collect"), "quest done");
				int loyalty = me.clan_point;
				Player.Host.Tap(item.button.gameObject);
				Wait(h, () => j.status == 0, "collected");
				var row = GameServer.Data.Row("GDS_alliance_mission", ("ALLIANCE_QUEST_ID", q.mid));
				Assert.Equal(loyalty + GameServer.Data.Int(row, "ALLIANCE_LOYALTY"), me.clan_point);
				Assert.Equal(GameServer.Data.Int(row, "ALLIANCE_FUND"), a.alliance_point);
				Assert.NotEmpty(me.Gifts);
				Assert.DoesNotContain(me.Quests, x => x.status != 0);
			}
		}

		[Fact]
		public void J71_ADefenceRallyAlertShowsAToasterAndIsCleared()
		{
			using (GameHarness h = City())
			{
				ServerPlayer me = Me(h);
				lock (W(h)) W(h).Notify(h.Server, me, "rally_defend_start,EVL,Raider");
				Wait(h, () => h.Screen().Contains("(EVL)Raider"), "defence toaster");
				Wait(h, () => me.Notifies.Count == 0, "alert cleared");
			}
		}

		// A rally of the alliance's leader against a lone city, gathering for ten minutes.
		static GameServer.Rally BossRally(GameHarness h, Alliance a)
		{
			lock (W(h))
			{
				ServerPlayer boss = W(h).Find(a.leader_id), foe = W(h).NewPlayer(null, null);
				foe.player_name = "Raider";
				int now = W(h).Now;
				var rally = new GameServer.Rally {
					a_player_id = boss.player_id, a_player_name = boss.player_name, a_alliance_id = a.id, a_alliance_tag = a.tag, a_member_count = 1, a_slots_num = 4,
					d_player_id = foe.player_id, d_player_name = foe.player_name, d_city_id = foe.City.city_id, d_city_level = 1, d_x = foe.City.xCoord, d_y = foe.City.yCoord,
					a_march_type = 9, a_rally_start = now, a_rally_end = now + 600, a_hallofwar_capacity = 1000
				};
				rally.rally_members.Add(new GameServer.RallyMember { job_id = W(h).NextId(), march_id = W(h).NextId(), player_id = boss.player_id, player_name = boss.player_name, start_time = now, end_time = now + 600, troops = { { "1", 100 } } });
				W(h).Rallies.Add(rally);
				return rally;
			}
		}

		[Fact]
		public void J68_TheWarViewListsTheAlliancesRallies()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				BossRally(h, a);
				Home(h);
				h.Do("tap pageOne/lblBattle");
				Shown<AllianceWarView>(h);
				Wait(h, () => h.Find<AllianceWarItem>() != null && h.Find<AllianceWarItem>().attackName.text.Contains("Boss") && h.Find<AllianceWarItem>().defenseName.text.Contains("Raider"), "rally listed");
			}
		}

		[Fact(Skip = "13031 (world-map handler) does not make rallies yet: RALLY_STARTUP marches need a Rally in World.Rallies and the rally job")]
		public void J69_DeclareWarStartsARally()
		{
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
				lock (W(h)) a.alliance_point = 1000;
				Home(h);
				h.Do("tap pageOne/lblStore");
				Shown<AllianceStore>(h);
				h.Do("tap lblCatalog");
				Shown<AllianceStoreList>(h);
				TapStoreItem(h, 40004);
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
				h.Do("tap allianceLabel");
				Wait(h, () => h.Find<AllianceTaskItem>() != null, "quests listed");
				h.Do("tap btnRefresh");
				Wait(h, () => me.QuestRefresh > 0 && TaskProxy.Instance.allianceTaskRefreshTime == me.QuestRefresh, "free refresh");
				Assert.Equal(gold, me.gold);
				h.Do("tap btnRefresh");
				Shown<GetAndUseItemWindow>(h);
			}
		}
	}
}
