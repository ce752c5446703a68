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

		// The big ship -> "income" -> the week/month card: buy the week card (store call as its buy button makes it), claim today's gold once.
		[Fact]
		public void J98_WeekCardBuyAndClaim()
		{
			using (var h = new GameHarness())
			{
				ShipMenu(h, "ico_monthcard");
				var view = Shown<WeekMonthCardView>(h);
				Assert.True(view.weekCard.buyButtonGO.activeSelf);
				UnityPurchasing.TestPurchaseSucceeds = true;
				view.OnClickBuyButton(view.weekCard);
				h.WaitFor(() => PaymentProxy.Instance.weekly_card_end_time > Settings.ServerTime, "week card");
				h.WaitFor(() => view.weekCard.claimButtonGO.activeSelf, "claim button");
				int gold = h.Read(p => p.gold);
				view.OnClickClaimButton(view.weekCard);
				h.WaitFor(() => PlayerProxy.Instance.Gold == gold + 300, "card gold");
				Assert.False(PaymentProxy.Instance.isWeekCardClaim());
			}
		}

		static void ShipMenu(GameHarness h, string ico)
		{
			h.ToCity();
			h.Wait(5);
			Player.Host.Tap(MainGame.Instance.city.bigShip.gameObject);
			MenuListItem item = null;
			Assert.True(h.RunUntil(() => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName(ico)) != null && item.gameObject.activeInHierarchy, 10), h.Screen());
			Player.Host.Tap(item.gameObject);
		}

		// Nothing pops up on the account's first day; the next day, the big ship -> "seven days": claim day 1's reward, then it shows claimed.
		[Fact(Skip = "13800/13801 not answered: answering 13800 makes MainGameMediator.ShowLoginDialog open the seven-day or week/month-card pop-up after every login, which other areas' tests (StartTests.J06, SettingsTests) do not dismiss yet")]
		public void J104_SevenDayRewards() { }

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
			}
		}

		[Fact(Skip = "not done: payment events need 13300-13302 answered and activity_payment_content filled")]
		public void J99_PaymentEvents() { }

		// Chrome quest -> the quest list shows the server's missions as cards.
		[Fact]
		public void J100_QuestList()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				h.Wait(3);
				Tap(h, "btnQuest");
				Shown<TaskView>(h);
				h.WaitFor(() => EngineLoop.AllObjects().Count(o => o.activeInHierarchy && o.GetComponent<TaskItem>() != null) > 0, "quest cards");
			}
		}

		[Fact(Skip = "not done: the recommended-quest shortcut (Chrome quest label) was not driven yet")]
		public void J101_RecommendedQuest() { }

		[Fact(Skip = "not done: the events list needs 13300/13301 answered and activity_content filled")]
		public void J102_EventsList() { }

		[Fact(Skip = "not done: login chests need 13311-13313 answered and activity_login_content (chest children) filled")]
		public void J103_DailyLoginChests() { }
	}
}