using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Player jobs J82-J87, J90-J96: profile, name, avatar, stamina, items, store, buffs, equipment.
	[Collection("Engine")]
	public class PlayerItemsTests
	{
		// The city after the start-up requests (pushes reach the client once 0 is registered), with the setup pushed.
		static GameHarness City(Action<GameServer.Player> setup = null)
		{
			var h = new GameHarness();
			h.ToCity();
			h.Wait(5);
			if (setup != null)
			{
				int silver = -1;
				lock (h.Server.World)
				{
					var p = h.Server.World.Find(AccountProxy.UserID);
					setup(p);
					p.silver += 1;
					silver = p.silver;
					h.Server.Push(p, 0, new { item = p.Inventory, player_resource = p.Resource(), player_config = p.Config() });
				}
				h.WaitFor(() => PlayerProxy.Instance.Silver == silver, "the setup push");
			}
			return h;
		}

		static T Me<T>(GameHarness h, Func<GameServer.Player, T> read) { return h.Read(read); }

		static string Alert(GameHarness h)
		{
			GKAlert a = null;
			h.RunUntil(() => (a = h.Find<GKAlert>()) != null, 3);
			return a == null ? null : a.lblContent.text;
		}

		[Fact]
		public void J82_TheAvatarOpensTheOwnProfile()
		{
			using (var h = City(p => p.power = 1234))
			{
				h.Tap("avatar");
				h.WaitForContent("player_info_view");
				h.WaitFor(() => h.Label("Info_power_value") == "1,234", "the power");
				Assert.Contains(PlayerProxy.Instance.Name, h.Label("popbigwindow(Clone)/head/lblTitle"));
				Assert.True(Player.Host.Find("Title_changename_btn") != null);
			}
		}

		[Fact]
		public void J84_ChangeNameWithGold()
		{
			using (var h = City())
			{
				h.Tap("avatar");
				h.Tap("Title_changename_btn");
				h.WaitForContent("player_changename_content");
				h.Do("type player_changename_content(Clone)/input Arthur");
				h.Tap("getUse");
				h.WaitFor(() => PlayerProxy.Instance.Name == "Arthur", "the new name");
				Assert.Equal(("Arthur", 300), Me(h, p => (p.player_name, p.gold)));
				h.WaitFor(() => h.Label("popbigwindow(Clone)/head/lblTitle").Contains("Arthur"), "the title");
			}
		}

		[Fact]
		public void J84_TheNameRulesStopTheRequestOrShowTheServersRefusal()
		{
			using (var h = City())
			{
				lock (h.Server.World) h.Server.World.NewPlayer("other", null).player_name = "Taken";
				h.Tap("avatar");
				foreach (var c in new[] { ("Al", "alert.notice.input.name.range"), ("badwordKing", "alert.notice.word.sensitive"), ("Taken", "alert.notice.name.exist") })
				{
					h.Tap("Title_changename_btn");
					h.WaitForContent("player_changename_content");
					h.Do("type player_changename_content(Clone)/input " + c.Item1);
					h.Tap("getUse");
					Assert.Equal(I18n(c.Item2), Alert(h));
					h.Tap("btnOk");
					h.Wait(0.5f);
				}
				Assert.Equal(500, Me(h, p => p.gold));
				Assert.StartsWith("Lord", Me(h, p => p.player_name));
			}
		}

		// Taps the blacksmith (type 11) and one of its circle-menu items.
		static void BlacksmithMenu(GameHarness h, string ico)
		{
			SELSAVIO.Slot slot = null;
			h.WaitFor(() => (slot = EngineLoop.AllObjects().Select(o => o.GetComponent<SELSAVIO.Slot>()).FirstOrDefault(x => x != null && x.Building != null && x.Building.type_id == 11 && x.gameObject.activeInHierarchy)) != null, "the blacksmith");
			Player.Host.Tap(slot.Building.gameObject);
			MenuListItem item = null;
			h.WaitFor(() => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName(ico)) != null && item.gameObject.activeInHierarchy, "menu item " + ico);
			Player.Host.Tap(item.gameObject);
		}

		static string I18n(string key) { return SELSAVIO.I18N.I18n.T(key); }

		[Fact]
		public void J86_BuyAndUseAStaminaItemAfterTheOverLimitWarning()
		{
			using (var h = City())
			{
				h.Tap("avatar");
				h.Tap("Avatar_addstamina_btn");
				h.WaitForContent("getanduse_item_content");
				h.Tap("getUse");
				Assert.Equal(I18n("alert.notice.add_stamina_over"), Alert(h));
				h.Tap("btnCanel");
				h.Wait(1);
				Assert.Equal((100, 500), Me(h, p => (p.stamina, p.gold)));
				h.Tap("getUse");
				Alert(h);
				h.Tap("btnOk");
				h.WaitFor(() => Me(h, p => p.stamina) == 110, "the stamina");
				Assert.Equal(480, Me(h, p => p.gold));
			}
		}

		[Fact]
		public void J93_UseAFoodItemFromTheBackpack()
		{
			using (var h = City(p => p.AddItem(10101, 5)))
			{
				h.Tap("btnItem");
				h.WaitForContent("player_item");
				Assert.Equal("5", h.Label("10101/body/number"));
				h.Tap("btn_use");
				h.WaitFor(() => ItemProxy.Instance.getPlayerItemCount(10101) == 4, "the item count");
				Assert.Equal((6000, 4), Me(h, p => (p.food, p.Has(10101))));
			}
		}

		[Fact]
		public void J94_BuyAStaminaItemInTheStore()
		{
			using (var h = City())
			{
				h.Tap("btnItem");
				h.WaitForContent("player_item");
				h.Tap("tabTemplate(Clone)");
				h.WaitForContent("store");
				Assert.Equal("20", h.Label("20301/body/SELSAVIO-ValueButton/number_label"));
				h.Tap("20301/body/SELSAVIO-ValueButton");
				h.WaitForContent("buyitem_window_content");
				h.Tap("btnAdd");
				Assert.Equal("40", h.Label("lblPrice"));
				h.Tap("btnBuy");
				h.WaitFor(() => ItemProxy.Instance.getPlayerItemCount(20301) == 2, "the bought items");
				Assert.Equal((2, 460), Me(h, p => (p.Has(20301), p.gold)));
			}
		}

		[Fact]
		public void J94_BuyingWithTooLittleGoldSendsNothing()
		{
			using (var h = City(p => p.gold = 5))
			{
				h.Tap("btnItem");
				h.Tap("tabTemplate(Clone)");
				h.WaitForContent("store");
				h.Tap("20301/body/SELSAVIO-ValueButton");
				h.WaitForContent("buyitem_window_content");
				h.Tap("btnBuy");
				h.Wait(2);
				Assert.Equal((0, 5), Me(h, p => (p.Has(20301), p.gold)));
				Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(20301));
			}
		}
	
		[Fact]
		public void J95_BuyAndUseAPeaceShieldFromTheBuffList()
		{
			using (var h = City(p => p.gold = 1000))
			{
				h.Tap("btnBuff");
				h.WaitForContent("player_buff");
				h.Tap("BuffListGridItem(Clone)/101");
				h.WaitForContent("player_buff_sub");
				Assert.Equal("600", h.Label("30003/body/btnGetUse/price"));
				h.Tap("30003/body/btnGetUse");
				h.WaitFor(() => BuffProxy.Instance.getAllPlayerBuffs().Any(b => b.subType == 101 && b.status == 1), "the shield");
				var buff = Me(h, p => p.Buffs.Single(b => b.sub_type == 101));
				Assert.Equal((30003, 259200, 400), (buff.buff_id, buff.end_time - buff.start_time, Me(h, p => p.gold)));
			}
		}

		[Fact]
		public void J87_GainingALevelShowsTheLevelUpPanel()
		{
			using (var h = City())
			{
				lock (h.Server.World)
				{
					var p = h.Server.World.Find(AccountProxy.UserID);
					Assert.True(p.GainExp(150));
					h.Server.Push(p, 0, new { player_config = p.Config() });
				}
				h.WaitFor(() => h.Find<PlayerLevelupView>() != null, "the level-up panel");
				Assert.Equal(2, PlayerProxy.Instance.Level);
				Assert.Equal((2, 20L, 1), Me(h, p => (p.level, p.power, p.hero_skill_point)));
			}
		}

		[Fact]
		public void J90_TheBlacksmithOpensTheEquipmentBoard()
		{
			GameServer.Building smith = null;
			using (var h = City(p => { p.silver = 5000; p.City.Buildings.Add(smith = new GameServer.Building { building_id = 99, type_id = 11, level = 1, slot = 12 }); }))
			{
				lock (h.Server.World) h.Server.Push(h.Server.World.Find(AccountProxy.UserID), 0, new { building = smith });
				BlacksmithMenu(h, "ico_forge");
				h.WaitForContent("equip_type_board_content");
				Assert.Equal("5,001", h.Label("lblSliverValue"));
			}
		}
	}
}
