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
				Wait(h, () => view.listView.gameObject.activeSelf && !view.btnClear.gameObject.activeSelf, "gift listed");
				Assert.Equal("0/100", view.lblGiftPoint.text);
				h.Do("tap left/btnOpen");
				Wait(h, () => me.Gifts[0].status == 2 && view.btnClear.gameObject.activeSelf, "opened " + me.Gifts[0].status);
				Assert.Equal(food + 1000, me.food);
				Assert.Equal(items + 1, me.Inventory["40001"]);
				Assert.Equal(10, a.gift_exp);
				Wait(h, () => view.lblGiftPoint.text == "10/100", "gift points");
				h.Do("tap left/btnOpen");
				Wait(h, () => me.Gifts.Count == 0 && view.empty.gameObject.activeSelf, "cleared");
			}
		}
	}
}
