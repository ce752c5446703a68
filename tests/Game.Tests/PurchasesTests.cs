using static Game.Tests.Steps;
using System;
using System.Linq;
using SELSAVIO.I18N;
using UnityEngine;
using UnityEngine.Purchasing;
using WelveLia;
using Xunit;

namespace Game.Tests
{
	// Purchases, quests, events, login rewards and ranking (J97-J105).
	[Collection("Engine")]
	public class PurchasesTests
	{

		// Chrome IAP -> the store: an unpaid purchase changes nothing; a paid one sends its receipt (13200) and the gold arrives.
		[Fact]
		public void J97_BuyGold()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Wait(5);
				Tap(h, "btnIap");
				Shown<IAPView>(h);
				Assert.True(h.RunUntil(() => Player.Host.Find("btnBuy") != null, 5), h.Screen());
				int gold = h.Read(p => p.gold);
				// unpaid: the store declines, nothing reaches the server
				Tap(h, "btnBuy");
				h.Wait(1);
				Assert.Equal(gold, h.Read(p => p.gold));
				UnityPurchasing.TestPurchaseSucceeds = true;
				Tap(h, "btnBuy");
				h.WaitFor(() => h.Read(p => p.gold) > gold, "gold from the receipt");
				// the last page's pack: GDS_iap 3, 1200 gold
				Assert.Equal(gold + 1200, h.Read(p => p.gold));
				h.WaitFor(() => PlayerProxy.Instance.Gold == gold + 1200, "gold shown");
			}
		}

		// The big ship -> "income" -> the week/month card: buy the week card (a paid purchase), claim today's gold once.
		[Fact]
		public void J98_WeekCardBuyAndClaim()
		{
			using (var h = new GameHarness())
			{
				ShipMenu(h, "ico_monthcard");
				var view = Shown<WeekMonthCardView>(h);
				Assert.True(view.weekCard.buyButtonGO.activeSelf);
				UnityPurchasing.TestPurchaseSucceeds = true;
				Tap(h, "weekCard/buyButtonGO");
				h.WaitFor(() => PaymentProxy.Instance.weekly_card_end_time > Settings.ServerTime, "week card");
				h.WaitFor(() => view.weekCard.claimButtonGO.activeSelf, "claim button");
				Assert.True(view.monthCard.buyButtonGO.activeSelf);
				int gold = h.Read(p => p.gold);
				Tap(h, "weekCard/claimButtonGO");
				h.WaitFor(() => PlayerProxy.Instance.Gold == gold + 300, "card gold");
				Assert.False(PaymentProxy.Instance.isWeekCardClaim());
				// a second claim the same day: the button is off
				Tap(h, "weekCard/claimButtonGO");
				h.Wait(1);
				Assert.Equal(gold + 300, h.Read(p => p.gold));
			}
		}

		static void ShipMenu(GameHarness h, string ico, bool start = true)
		{
			if (start) { h.ToCity(); h.Wait(5); }
			h.WaitFor(() => !MainGame.Instance.currentMenuList.Visible, "the menu closed");
			Player.Host.Tap(MainGame.Instance.city.bigShip.gameObject);
			MenuListItem item = null;
			Assert.True(h.RunUntil(() => MainGame.Instance.currentMenuList.Visible && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName(ico)) != null && item.gameObject.activeInHierarchy, 10), h.Screen());
			Player.Host.Tap(item.gameObject);
		}

		// The day's reward pops up after login (ToCity closes it); the big ship -> "seven days": claim day 1's reward once, then it shows claimed.
		[Fact]
		public void J104_SevenDayRewards()
		{
			using (var h = new GameHarness())
			{
				ShipMenu(h, "ico_sevendays");
				var view = Shown<SevenDaysLoginView>(h);
				h.WaitFor(() => view.cells[0].effect.activeSelf && view.btnClaim.isEnabled, "day 1 claimable");
				Assert.DoesNotContain(view.cells, c => c.lblClaim.gameObject.activeInHierarchy);
				Tap(h, "sevendays_login_content(Clone)/btnClaim");
				h.WaitFor(() => h.Read(p => p.SevenDays) == 1, "day 1 claimed");
				Assert.Equal(2, h.Read(p => p.Inventory["10101"]));
				h.WaitFor(() => view.lblClaim.text == I18n.T("common.claimed") && view.cells[0].ClaimTag.gameObject.activeSelf, "claimed shown");
				h.WaitFor(() => ItemProxy.Instance.getPlayerItemCount(10101) == 2, "item in the backpack");
				// opened again the same day: nothing to claim; the next day: day 2's reward
				Tap(h, "closeButton");
				ShipMenu(h, "ico_sevendays", false);
				view = Shown<SevenDaysLoginView>(h);
				h.WaitFor(() => !view.btnClaim.isEnabled && view.cells[0].ClaimTag.gameObject.activeSelf, "nothing to claim");
				Tap(h, "closeButton");
				lock (h.Server.World) h.Server.World.Offset += 86400;
				ShipMenu(h, "ico_sevendays", false);
				view = Shown<SevenDaysLoginView>(h);
				h.WaitFor(() => view.cells[1].effect.activeSelf && view.btnClaim.isEnabled, "day 2 claimable");
				Tap(h, "sevendays_login_content(Clone)/btnClaim");
				h.WaitFor(() => h.Read(p => p.SevenDays) == 2 && Has(h, "40002", 2), "day 2 claimed");
			}
		}

		static bool Has(GameHarness h, string item, int n) { return h.Read(p => p.Inventory.TryGetValue(item, out int c) && c == n); }

		// Settings -> "Leaderboard": refused below castle level 5 (gameconfig 104010); then the kingdom power ranking lists this player first.
		[Fact]
		public void J105_Leaderboards()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Wait(5);
				for (int i = 0; i < 5 && Player.Host.Find("alert(Clone)/btnOk") != null; i++) Tap(h, "alert(Clone)/btnOk");
				Tap(h, "btnSettings");
				Shown<SettingsDialog>(h);
				Tap(h, "btnLeaderboard");
				h.WaitFor(() => h.Screen().Contains(I18n.T("alert.warning.rank.limitlevel")), "level alert");
				Assert.False(h.Shows("settings_rank"));
				lock (h.Server.World) h.Server.World.Find(AccountProxy.UserID).City.Buildings.First(b => b.type_id == 1).level = 5;
				CityProxy.Instance.City.getCastleBuilding().level = 5;
				Tap(h, "alert(Clone)/btnOk");
				Tap(h, "btnLeaderboard");
				var view = Shown<RankView>(h);
				Tap(h, "btnKingdom");
				h.WaitFor(() => RankProxy.Instance.getRankListByType((int)KINGDOM_TYPE.POWER) != null, "kingdom power list");
				Assert.Equal(1, RankProxy.Instance.getRankListByType((int)KINGDOM_TYPE.POWER).myRank);
				Tap(h, "btnKingdomCityLevel");
				h.WaitFor(() => RankProxy.Instance.getRankListByType((int)KINGDOM_TYPE.CITYLEVEL) != null, "kingdom city-level list");
				Assert.False(view.btnKingdomPower.value);
			}
		}

		static ActivityMenuItem EventCard(string name) { return EngineLoop.AllObjects().Select(o => o.GetComponent<ActivityMenuItem>()).FirstOrDefault(m => m != null && m.gameObject.activeInHierarchy && m.lblSubName.text == name); }

		static void OpenEvents(GameHarness h, Action<GameServer.Player> setup = null)
		{
			h.ToCity();
			h.Wait(3);
			if (setup != null) lock (h.Server.World) setup(h.Server.World.Find(AccountProxy.UserID));
			Player.Host.Tap(MainGame.Instance.city.activityBuilding.gameObject);
			h.WaitForContent("activity_content");
			h.WaitFor(() => EventCard("Lord of Growth") != null, "event cards");
		}

		// The solo point event: the player's points from the server (350), the tiers reached (100 and 300 of 100/300/600/1000),
		// how points are earned, the rank rewards; its log tab shows no past rounds. The alliance event without an alliance opens the alliance tutorial.
		[Fact]
		public void J99_PointEvents()
		{
			using (var h = new GameHarness())
			{
				OpenEvents(h, p => p.EventPoints[1] = 350);
				Player.Host.Tap(EventCard("Alliance Might").gameObject);
				h.WaitForContent("alliance_tutorial_content");
				Tap(h, "closeButton");
				h.WaitFor(() => !h.Shows("alliance_tutorial_content"), "tutorial closed");
				Player.Host.Tap(EventCard("Lord of Growth").gameObject);
				var tab = Shown<ActivityTabEventView>(h);
				h.WaitFor(() => tab.first_lblPoint.text == "350", "own points");
				Assert.Equal(new[] { "100", "300", "600", "1,000" }, tab.first_lblPointArray.Select(l => l.text));
				var tiers = tab.third_list.GetComponentsInChildren<ActivityPhaseRewardItem>();
				Assert.Equal(new[] { "gou", "gou", "cha", "cha" }, tiers.Select(t => t.imageState.spriteName));
				Assert.Equal(3, tab.second_list.GetComponentsInChildren<ActivityPointItem>().Length);
				Player.Host.Tap(tab.fourth_check_more.gameObject);
				h.WaitForContent("activity_payment_reward_content");
				Tap(h, "backButton");
				var pay = Shown<ActivityPaymentView>(h);
				Player.Host.Tap(pay.tabPage.tab.GetTabById("tab_log").gameObject);
				h.WaitFor(() => pay.Activity_tab_log.gameObject.activeInHierarchy && pay.Activity_tab_log.empty.gameObject.activeSelf, "no past rounds");
				Assert.Equal(I18n.T("event.tab.view.leader.reward.title"), tab.fourth_lblTitle.text);
				h.NoErrors();
			}
		}

		// A building upgrade is one of the Solo Event's ways ("Build or upgrade 1 buildings": 50 points).
		[Fact]
		public void J99_ABuildingUpgradeEarnsSoloEventPoints()
		{
			using (var h = new GameHarness())
			{
				OpenEvents(h);
				Tap(h, "closeButton");
				Tap(h, "castle(Clone)");
				MenuListItem item = null;
				h.WaitFor(() => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName("ico_upgrade")) != null, "the castle's menu");
				Player.Host.Tap(item.gameObject);
				Tap(h, "btnBuildNow");
				h.WaitFor(() => h.Read(p => p.City.Buildings.First(b => b.type_id == 1).level) == 2, "the castle at level 2");
				Player.Host.Tap(MainGame.Instance.city.activityBuilding.gameObject);
				h.WaitFor(() => EventCard("Lord of Growth") != null && EventCard("Lord of Growth").lblSlider.text == "50", "the points");
			}
		}

		static TaskItem[] QuestCards() { return EngineLoop.AllObjects().Select(o => o.GetComponent<TaskItem>()).Where(t => t != null && t.gameObject.activeInHierarchy).ToArray(); }

		// Chrome quest -> the quest list: "go" on an open quest closes the list and opens the target building's menu;
		// a quest done (castle level 2, counted by the server) is claimed: its rewards arrive and the chain's next quest takes its place.
		[Fact]
		public void J100_QuestClaimAndGoto()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Wait(3);
				Tap(h, "btnQuest");
				Shown<TaskView>(h);
				// with no alliance the Alliance tab opens the alliance introduction and the Kingdom tab is selected again
				h.Do("tap allianceTab");
				h.WaitForContent("alliance_tutorial_content");
				h.Wait(1);
				Assert.True(Player.Host.Find("kingdomTab").GetComponent<UIToggle>().value, h.Screen());
				h.NoErrors();
				h.Do("key Escape");
				h.WaitFor(() => QuestCards().Length > 0, "quest cards");
				Player.Host.Tap(QuestCards().First(t => t.button.gameObject.activeSelf).button.gameObject);
				h.WaitFor(() => !h.Shows("taskview_content") && MainGame.Instance.currentMenuList.Visible, "the target's menu");
				int gold = h.Read(p => p.gold);
				lock (h.Server.World)
				{
					var me = h.Server.World.Find(AccountProxy.UserID);
					me.City.Buildings.First(b => b.type_id == 1).level = 2;
					GameServer.TutorialCmds.Progress(me);
				}
				h.WaitFor(() => TaskProxy.Instance.getPlayerTasks().Any(t => t.isTaskCompleted()), "quest done");
				Tap(h, "btnQuest");
				TaskItem done = null;
				h.WaitFor(() => (done = QuestCards().FirstOrDefault(t => t.buttonText.text == I18n.T("common.claim"))) != null, "claim button");
				Player.Host.Tap(done.button.gameObject);
				h.WaitFor(() => h.Read(p => p.Missions.Any(m => m.id == 1002)), "next quest");
				Assert.Equal(gold + 10, h.Read(p => p.gold));
				Assert.DoesNotContain(1001, h.Read(p => p.Missions.Select(m => m.id).ToList()));
			}
		}

		// A training mission (quest 1004: train 10 infantry T1) is done by training them (now, with gold) and claimed.
		[Fact]
		public void ATrainingMissionIsDoneByTrainingAndClaimed()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Wait(3);
				Player.Host.Tap(EngineLoop.AllObjects().First(o => o.name == "barracks(Clone)" && o.activeInHierarchy));
				h.WaitFor(() => MenuWith("ico_train"), "the barracks' menu");
				Player.Host.Tap(MainGame.Instance.currentMenuList.GetMenuItemByIcoName("ico_train").gameObject);
				h.WaitForContent("trooplist");
				h.Do("type txtTroopNum 10");
				Tap(h, "btnTrainNow");
				h.WaitFor(() => h.Read(p => p.Missions.Any(m => m.id == 1004 && m.status == 1)), "the mission done");
				Tap(h, "btnQuest");
				TaskItem done = null;
				h.WaitFor(() => (done = QuestCards().FirstOrDefault(t => t.buttonText.text == I18n.T("common.claim"))) != null, "claim button");
				Player.Host.Tap(done.button.gameObject);
				h.WaitFor(() => h.Read(p => !p.Missions.Any(m => m.id == 1004)), "claimed");
			}
		}

		static bool MenuWith(string ico) { var m = MainGame.Instance.currentMenuList; return m.Visible && m.GetMenuItemByIcoName(ico) != null; }

		// The Chrome quest label jumps to the recommended quest's target: the castle's menu (castle level 2);
		// once that is done (counted by the server), the next open one: the barracks' menu (train infantry).
		[Fact]
		public void J101_RecommendedQuest()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Wait(3);
				h.WaitFor(() => h.Label("transQuest/title/lblQuest").Length > 0, "the quest's title");
				Tap(h, "btnQuestLabel");
				h.WaitFor(() => MenuWith("ico_upgrade") && !MenuWith("ico_train"), "the castle's menu");
				lock (h.Server.World)
				{
					var me = h.Server.World.Find(AccountProxy.UserID);
					me.City.Buildings.First(b => b.type_id == 1).level = 2;
					GameServer.TutorialCmds.Progress(me);
				}
				h.WaitFor(() => TaskProxy.Instance.getPlayerTasks().Any(t => t.isTaskCompleted()), "quest done");
				Tap(h, "btnQuestLabel");
				h.WaitFor(() => MenuWith("ico_train"), "the barracks' menu");
				Assert.False(h.Shows("taskview_content"));
			}
		}

		// The event centre in the city lists the server's events (two running, one announced); the announced one opens its preview.
		[Fact]
		public void J102_EventsList()
		{
			using (var h = new GameHarness())
			{
				OpenEvents(h);
				Assert.Equal(3, EngineLoop.AllObjects().Count(o => o.activeInHierarchy && o.GetComponent<ActivityMenuItem>() != null));
				Assert.StartsWith(I18n.T("event.active.time"), EventCard("Lord of Growth").lblTime.text);
				Assert.StartsWith(I18n.T("event.start.time"), EventCard("Kingdom Clash").lblTime.text);
				Player.Host.Tap(EventCard("Kingdom Clash").gameObject);
				var pre = Shown<ActivityPreDetailView>(h);
				h.WaitFor(() => pre.lblTitle.text == "Kingdom Clash", "the preview");
				Assert.Equal(I18n.T("event.103.desc"), pre.lblDesc.text);
			}
		}

		// Chrome chest -> the login chests: the bronze chest is still closed (an hour); opened early, the server refuses; when its time has come it opens:
		// its rewards (GDS_event_reward 1 at castle level 1: a speed-up and 1000 food) arrive and the next hour starts; the rewards pop-up lists them.
		[Fact]
		public void J103_DailyLoginChests()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Wait(3);
				Tap(h, "chest/btnChest");
				var view = Shown<ActivityLoginView>(h);
				h.WaitFor(() => ActivityLoginProxy.Instance.LoginChests != null && view.bronzeChest.lblName.text.Length > 0, "chests");
				Assert.False(view.bronzeChest.btnOpen.isEnabled);
				int food = h.Read(p => p.food);
				// the client's clock says ready, the server's not yet: its refusal is shown
				ActivityLoginProxy.Instance.LoginChests[0].end_time = Settings.ServerTime - 1;
				h.WaitFor(() => view.bronzeChest.btnOpen.isEnabled, "bronze ready");
				Tap(h, "bronzeChest/openGroup/btnOpen");
				h.WaitFor(() => h.Find<GKAlert>() != null && h.Find<GKAlert>().lblContent.text == I18n.T("loginchest.notready"), "the refusal");
				Tap(h, "alert(Clone)/btnOk");
				lock (h.Server.World) h.Server.World.Find(AccountProxy.UserID).Chests[0].end_time = h.Server.World.Now - 1;
				Tap(h, "bronzeChest/openGroup/btnOpen");
				h.WaitFor(() => h.Read(p => p.food) == food + 1000 && PlayerProxy.Instance.Food == food + 1000, "chest rewards, shown at once");
				Assert.Equal(1, h.Read(p => p.Inventory.TryGetValue("40001", out int n) ? n : 0));
				h.WaitFor(() => ActivityLoginProxy.Instance.LoginChests[0].LeftTime > 3500, "next hour");
				h.WaitFor(() => !view.bronzeChest.btnOpen.isEnabled, "closed again");
				Tap(h, "bronzeChest/texChest");
				h.WaitFor(() => view.rewards.currentItems[1].gameObject.activeSelf && view.rewards.currentItems[1].lblCount.text == "1000", "rewards pop-up");
				Assert.False(view.rewards.btnOpen.gameObject.activeSelf);
			}
		}

		// The gold chest locked after its last opening: without a chest key the store opens; with one, "use" unlocks it (13312) for another day.
		[Fact]
		public void J103_LockedGoldChestNeedsAKey()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Wait(3);
				lock (h.Server.World) { var c = h.Server.World.Find(AccountProxy.UserID).Chests[2]; c.continu_count = c.max_count; }
				var gold = ActivityLoginProxy.Instance.LoginChests[2];
				gold.addupCount = gold.maxCount;
				Tap(h, "chest/btnChest");
				var view = Shown<ActivityLoginView>(h);
				h.WaitFor(() => view.goldChest.lockGroup.activeSelf, "locked");
				Tap(h, "goldChest/lockGroup/btnUnLock");
				h.WaitForContent("iapview");
				Tap(h, "closeButton");
				lock (h.Server.World) h.Server.World.Find(AccountProxy.UserID).Inventory["40901"] = 1;
				ItemProxy.Instance.ChangePlayerItems(new System.Collections.Generic.Dictionary<string, int> { { "40901", 1 } });
				Tap(h, "goldChest/lockGroup/btnUnLock");
				h.WaitForContent("getanduse_item_content");
				Tap(h, "use");
				h.WaitFor(() => !view.goldChest.lockGroup.activeSelf, "unlocked");
				Assert.Equal(0, h.Read(p => p.Inventory["40901"]));
				Assert.Equal(8, h.Read(p => p.Chests[2].max_count));
			}
		}
	}
}