/*
 * Drives the game client through a harness to check the college's research board and the hero
 * skill tree, asserting both on the client's proxies and views and on the in-process server's
 * player record. Each test opens a fresh harness, moves by tapping named objects, and waits with
 * RunUntil for the client to show the server's reply, passing h.Screen() as the failure message.
 * Server state is read or changed only under a lock on the server's World. Grant seeds points,
 * resources or items on the server and pushes them until the client shows them; the tests call it
 * once their screen is open.
 */
using static Game.Tests.Steps;
using System;
using System.Linq;
using SELSAVIO.I18N;
using UnityEngine;
using WelveLia;
using Xunit;

namespace Game.Tests
{
	// Research (J31-J33, cancel, the finish push) and skills (J88, J89).
	[Collection("Engine")]
	public class ResearchTests
	{
		/// <summary>
		/// Single throws unless the world holds exactly one player, so these tests rely on the
		/// harness creating only the one they play.
		/// </summary>
		static GameServer.Player P(GameHarness h) { lock (h.Server.World) return h.Server.World.Players.Values.Single(); }

		// Changes the player on the server and pushes it (cmd 0) as the server does when that state changes;
		// pushed again until applied, as the client takes pushes only once its start-up requests are done.
		static void Grant(GameHarness h, Action<GameServer.Player> change, Func<bool> applied)
		{
			// The player is fetched once, so every round below pushes the same record that the
			// change was applied to.
			var p = P(h);
			lock (h.Server.World) change(p);
			// If the client already shows the change, no push is sent; otherwise at most ten
			// pushes are sent, each followed by a short RunUntil wait.
			for (int i = 0; i < 10 && !applied(); i++)
			{
				// One payload carries config, resources and inventory, so the same push covers
				// skill points, gold, food, wood and items.
				lock (h.Server.World) h.Server.Push(p, 0, new { player_config = p.Config(), player_resource = p.Resource(), item = p.Inventory });
				h.RunUntil(applied, 1);
			}
			Assert.True(applied(), "push not applied");
		}


		// [CM] college -> "Research" -> the research board.
		static ResearchBoardView OpenBoard(GameHarness h)
		{
			h.ToCity();
			// Looks through all live objects for the slot holding the college; First throws if the
			// city has none.
			var slot = EngineLoop.AllObjects().Select(o => o.GetComponent<SELSAVIO.Slot>()).First(s => s != null && s.Id == GameServer.World.COLLEGE_SLOT);
			// The building on the slot is tapped when one stands there, otherwise the bare slot.
			Player.Host.Tap(slot.Building != null ? slot.Building.gameObject : slot.gameObject);
			MenuListItem item = null;
			// The menu item is captured inside the wait condition so the tap below uses that same
			// object, and the wait also requires it to be active in the hierarchy before it is
			// tapped.
			Assert.True(h.RunUntil(() => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName("ico_research")) != null && item.gameObject.activeInHierarchy, 10), h.Screen());
			Player.Host.Tap(item.gameObject);
			return Shown<ResearchBoardView>(h);
		}

		// The board's resources branch -> the info panel of one research.
		static ResearchInfoView OpenInfo(GameHarness h, string id)
		{
			OpenBoard(h);
			Tap(h, "researchboardview_content(Clone)/resource");
			// Requires the node to read level 0 first, so every caller starts from an unresearched
			// entry.
			Assert.StartsWith("0/", Shown<ResearchResView>(h).treeRoot.Find(id).GetComponent<ResearchNode>().level.text);
			Tap(h, id);
			return Shown<ResearchInfoView>(h);
		}

		[Fact]
		public void J31_BrowseTheResearchTree()
		{
			using (var h = new GameHarness())
			{
				var board = OpenBoard(h);
				Assert.Equal(I18n.T("common.resource"), board.resource.text);
				Assert.False(board.workerGroup.activeSelf);
				Tap(h, "researchboardview_content(Clone)/fog");
				var fog = Shown<ResearchFogView>(h);
				// The fog branch holds exactly these two nodes, in this order, and the second is
				// locked.
				Assert.Equal(new[] { "60101", "60102" }, fog.treeRoot.GetComponentsInChildren<ResearchNode>().Select(n => n.ID));
				Assert.Equal(ResearchProxy.RESEARCHSTATE_LOCK, fog.treeRoot.Find("60102").GetComponent<ResearchNode>().researchState);
				Tap(h, "60101");
				var info = Shown<ResearchInfoView>(h);
				Assert.True(info.buttonsGO.activeSelf);
				Assert.Equal("0/3", info.mainResearch.level.text);
			}
		}

		[Fact]
		public void J32_StartResearchAndTheFinishPush()
		{
			using (var h = new GameHarness())
			{
				OpenInfo(h, "10101");
				Tap(h, "timeContainer");
				// The server's research job, looked up after the tap so its status can be compared
				// once the client shows the worker busy.
				var job = P(h).Jobs.First(j => j.type == GameServer.CityJobs.RESEARCH);
				Assert.True(h.RunUntil(() => CityProxy.Instance.GetCollegeWorker().isBusy), h.Screen());
				Assert.Equal(1, job.status);
				// Food drops from 5000 to 4800: the cancel test below gets back to 5000, so this
				// research costs 200 food.
				Assert.Equal(4800, PlayerProxy.Instance.Food);
				h.Do("key Escape");   // back to the branch, its node circled as it works
				Assert.True(h.RunUntil(() => h.Find<WorkerCircle>() != null, 5), h.Screen());
				h.NoErrors();
				// Moving the server's clock offset 30 ahead lets the job end without real waiting;
				// the finish push then raises the level and frees the worker.
				lock (h.Server.World) h.Server.World.Offset += 30;
				Assert.True(h.RunUntil(() => ResearchProxy.Instance.getPlayerResearchLevel("10101") == 1, 10), h.Screen());
				Assert.False(CityProxy.Instance.GetCollegeWorker().isBusy);
				Assert.Equal(1, P(h).Techs["10101"]);
			}
		}

		[Fact]
		public void J33_ResearchInstantlyWithGold()
		{
			using (var h = new GameHarness())
			{
				var info = OpenInfo(h, "10103");
				// Price and balance are read before the tap so the spend can be checked exactly
				// afterwards.
				int gold = info.instantResearchGold, before = PlayerProxy.Instance.Gold;
				Assert.True(gold > 0);
				Tap(h, "goldContainer");
				Assert.True(h.RunUntil(() => ResearchProxy.Instance.getPlayerResearchLevel("10103") == 1, 10), h.Screen());
				Assert.Equal(before - gold, PlayerProxy.Instance.Gold);
				// The open panel refreshes in place: level 1 of a research with two levels.
				Assert.Equal("1/2", info.mainResearch.level.text);
			}
		}

		[Fact]
		public void CancelResearchGivesTheResourcesBack()
		{
			using (var h = new GameHarness())
			{
				var info = OpenInfo(h, "10101");
				Tap(h, "timeContainer");
				// The worker group appears only once the job runs, so the cancel button is tapped
				// after that.
				Assert.True(h.RunUntil(() => info.workerGroup.activeSelf), h.Screen());
				Tap(h, "btnCancel");
				Tap(h, "alert(Clone)/btnOk");
				// The wait holds until the worker is free and food is back to its starting 5000,
				// proving the full 200 is returned.
				Assert.True(h.RunUntil(() => !CityProxy.Instance.GetCollegeWorker().isBusy && PlayerProxy.Instance.Food == 5000), h.Screen());
				Assert.Equal(0, P(h).Jobs.First(j => j.type == GameServer.CityJobs.RESEARCH).status);
			}
		}

		[Fact]
		public void UnmetRequirementsShowInsteadOfTheButtons()
		{
			using (var h = new GameHarness())
			{
				var info = OpenInfo(h, "10102");
				Assert.False(info.buttonsGO.activeSelf);
				Assert.True(info.requirementGO.activeSelf);
				Assert.Contains("[ce8100]" + I18n.T("college.requirement.tech", new System.Collections.Generic.Dictionary<string, object> { { "name", I18n.T("research.10101") }, { "level", 1 } }), info.requirementLabel.text);
				// Level 2 of 10101 needs a level 2 college: blocked once level 1 is reached.
				Assert.Equal(ResearchProxy.RESEARCHSTATE_BLOCK, ResearchProxy.Instance.researchState("10101", 1));
			}
		}

		[Fact]
		public void ShortOfResourcesTheQuickShopBuysTheRestWithGold()
		{
			using (var h = new GameHarness())
			{
				OpenInfo(h, "10103");
				// Empties food and wood and sets gold to 1000, so the start must go through the
				// quick shop.
				Grant(h, p => { p.food = p.wood = 0; p.gold = 1000; }, () => PlayerProxy.Instance.Gold == 1000);
				Tap(h, "timeContainer");
				var shop = Shown<QuickShop>(h);
				Assert.Equal(I18n.T("quickshop.rss.missing"), shop.lblDesc.text);
				// The gold label uses comma separators, stripped before parsing.
				int price = int.Parse(shop.lblGold.text.Replace(",", ""));
				Assert.True(price > 0);
				Tap(h, "btnBuy");
				Assert.True(h.RunUntil(() => CityProxy.Instance.GetCollegeWorker().isBusy), h.Screen());
				// Food and wood stay at zero: what the shop buys is spent by the research straight
				// away.
				Assert.Equal(0, P(h).food + P(h).wood);
				// Only the shop price leaves the 1000 gold; a price of 150, say, leaves 850.
				Assert.Equal(1000 - price, P(h).gold);
			}
		}

		[Fact]
		public void AnErrorReplyShowsItsMessage()
		{
			using (var h = new GameHarness())
			{
				OpenInfo(h, "10101");
				// Removing the college on the server makes the start request fail, so the reply's
				// error message is shown and the job stays at status 0.
				lock (h.Server.World) P(h).City.Buildings.RemoveAll(b => b.type_id == GameServer.World.COLLEGE);
				Tap(h, "timeContainer");
				var alert = Shown<GKAlert>(h);
				Assert.Equal(I18n.T("research.requirement.unmet"), alert.lblContent.text);
				Assert.Equal(0, P(h).Jobs.First(j => j.type == GameServer.CityJobs.RESEARCH).status);
			}
		}

		// Avatar -> player info -> skills.
		static SkillNavigation OpenSkills(GameHarness h)
		{
			h.ToCity();
			Player.Host.Tap(h.Find<GKAvatar>().gameObject);
			Shown<PlayerInfoView>(h);
			Tap(h, "btnSkills");
			return Shown<SkillNavigation>(h);
		}

		[Fact]
		public void J88_LearnASkill()
		{
			using (var h = new GameHarness())
			{
				var nav = OpenSkills(h);
				// Two points, so one learn can be checked to leave one.
				Grant(h, p => p.hero_skill_point = 2, () => PlayerProxy.Instance.skillPointNormal == 2);
				Tap(h, "1001");
				var info = Shown<SkillInfoWindow>(h);
				Assert.True(info.researchButton.enabled);
				Tap(h, "researchButton");
				Assert.True(h.RunUntil(() => SkillProxy.Instance.getPlayerSkillLevel("1001") == 1), h.Screen());
				// Learning one level costs one point: 2 becomes 1, shown both in the proxy and the
				// label below.
				Assert.Equal(1, PlayerProxy.Instance.skillPointNormal);
				Assert.Equal("1/5", nav.GetComponentsInChildren<SkillNode>().First(n => n.name == "1001").level.text);
				Assert.Equal(string.Format(I18n.T("skill.points.value"), 1), nav.skillPointLabel.text);
				Assert.Equal(1, P(h).Skills["1001"]);
			}
		}

		[Fact]
		public void NoPointsDisableLearningAndAnUnmetRequirementLocksTheSkill()
		{
			using (var h = new GameHarness())
			{
				OpenSkills(h);
				Tap(h, "1001");
				var info = Shown<SkillInfoWindow>(h);
				// With no points the button is disabled and its collider too, so a tap on it
				// registers nothing.
				Assert.False(info.researchButton.enabled);
				Assert.False(info.researchButton.GetComponent<BoxCollider>().enabled);
				// Skill 1002 sits locked at 0/5 because its requirement is unmet.
				var locked = h.Find<SkillNavigation>().GetComponentsInChildren<SkillNode>().First(n => n.name == "1002");
				Assert.True(locked.isSkillLock);
				Assert.Equal("0/5", locked.level.text);
			}
		}

		[Fact]
		public void J89_ResetSkillsWithTheResetItem()
		{
			using (var h = new GameHarness())
			{
				var nav = OpenSkills(h);
				// One point plus one reset item; after learning, the reset must refund that point
				// and use up the item.
				Grant(h, p => { p.hero_skill_point = 1; p.Inventory["20401"] = 1; }, () => PlayerProxy.Instance.skillPointNormal == 1);
				Tap(h, "1001");
				Tap(h, "researchButton");
				Assert.True(h.RunUntil(() => SkillProxy.Instance.getPlayerSkillLevel("1001") == 1 && PlayerProxy.Instance.skillPointNormal == 0), h.Screen());
				h.Do("key Escape");
				// Escape closes the skill window first, so the reset button on the navigation
				// content can be tapped.
				Assert.True(h.RunUntil(() => h.Find<SkillInfoWindow>() == null, 5), h.Screen());
				Tap(h, "skill_navigation_content(Clone)/reset");
				Shown<GetAndUseItemWindow>(h);
				Tap(h, "use");
				Assert.True(h.RunUntil(() => SkillProxy.Instance.getPlayerNormalSkills().Count == 0), h.Screen());
				Assert.Equal(1, PlayerProxy.Instance.skillPointNormal);
				// The item's key is gone rather than kept at zero.
				Assert.False(P(h).Inventory.ContainsKey("20401"));
			}
		}
	}
}
