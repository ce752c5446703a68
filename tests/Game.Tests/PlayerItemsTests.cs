/*
 * Player jobs driven through the UI against an in-process server: profile, name, avatar, stamina,
 * items, store, buffs, levels and blacksmith equipment. City builds the harness in the city.
 * Optionally it changes the server player under the World lock and pushes items, resources and
 * config, waiting on a silver marker until the push has reached the client. Smith adds a
 * blacksmith and pushes it. CraftWindow, WithSword and Wear chain UI steps so later tests start
 * from a crafted or worn sword. Assertions compare server player fields read through h.Read with
 * client proxies and labels.
 */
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
				// A setup may change nothing the client shows, so silver is raised by one as a
				// marker the test can wait on. In Smith, for example, 5000 becomes 5001, which is
				// why a 1000-silver craft leaves 4001.
				int silver = -1;
				lock (h.Server.World)
				{
					var p = h.Server.World.Find(AccountProxy.UserID);
					setup(p);
					p.silver += 1;
					silver = p.silver;
					// The push is sent under the lock, so it carries the setup's values as a
					// whole.
					h.Server.Push(p, 0, new { item = p.Inventory, player_resource = p.Resource(), player_config = p.Config() });
				}
				h.WaitFor(() => PlayerProxy.Instance.Silver == silver, "the setup push");
			}
			return h;
		}

		/// <summary>
		/// Reads a value from the client's server-side player through the harness, never from the
		/// client's proxies.
		/// </summary>
		static T Me<T>(GameHarness h, Func<GameServer.Player, T> read) { return h.Read(read); }

		/// <summary>
		/// Waits up to three seconds for an alert and returns its text, or null when none shows. It
		/// never fails by itself: the caller's Assert.Equal reports the mismatch.
		/// </summary>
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
				// The power of 1234 set in setup shows formatted as "1,234".
				h.WaitFor(() => h.Label("Info_power_value") == "1,234", "the power");
				Assert.Contains(PlayerProxy.Instance.Name, h.Label("popbigwindow(Clone)/head/lblTitle"));
				// Only the player's own profile has a rename button. J83 shows that another
				// player's profile has none but does offer btnMessage.
				Assert.True(Player.Host.Find("Title_changename_btn") != null);
			}
		}

		[Fact]
		public void J83_ASearchResultOpensThatPlayersProfile()
		{
			using (var h = City())
			{
				lock (h.Server.World) { var o = h.Server.World.NewPlayer("device-Seeker", null); o.player_name = "Seeker"; o.power = 777; }
				Steps.Tap(h, "btnSettings");
				Steps.Tap(h, "settings_content(Clone)/btnSearch");
				h.WaitForContent("settings_search_player_content");
				h.Do("type settings_search_player_content(Clone)/InputLabel Seek");
				Steps.Tap(h, "settings_search_player_content(Clone)/btnSearch");
				h.WaitFor(() => Player.Host.Find("SettingsSearchPlayerListItem(Clone)") != null, "the result");
				Steps.Tap(h, "SettingsSearchPlayerListItem(Clone)");
				h.WaitFor(() => h.Label("Info_power_value") == "777", "the other profile");
				Assert.Contains("Seeker", h.Label("popbigwindow(Clone)/head/lblTitle"));
				Assert.True(Player.Host.Find("Title_changename_btn") == null && Player.Host.Find("btnMessage") != null);
			}
		}

		[Fact]
		public void J85_ChangeAvatarBuyingTheItem()
		{
			using (var h = City())
			{
				Steps.Tap(h, "avatar");
				Steps.Tap(h, "Avatar_changeavatar_btn");
				Steps.Tap(h, "changeAvatarView/icos/3");
				h.WaitFor(() => Player.Host.Find("icos/3/select") != null, "the mark");
				Steps.Tap(h, "changeAvatarView/okButton");
				h.WaitForContent("getanduse_item_content");
				Steps.Tap(h, "getUse");
				h.WaitFor(() => PlayerProxy.Instance.Avatar == 3, "the new avatar");
				// Gold falls from the starting 500, which the refusal test shows unchanged, to
				// 300.
				Assert.Equal((3, 300), Me(h, p => (p.avatar, p.gold)));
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
				// Each pair holds a name and the key of the alert it must raise: one for the
				// length rule, one for the word filter and one for the server's refusal of a name
				// already taken.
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
				// None of the three attempts cost gold or changed the default name, which begins
				// with "Lord".
				Assert.Equal(500, Me(h, p => p.gold));
				Assert.StartsWith("Lord", Me(h, p => p.player_name));
			}
		}

		// Taps the blacksmith (type 11) and one of its circle-menu items.
		static void BlacksmithMenu(GameHarness h, string ico)
		{
			SELSAVIO.Slot slot = null;
			// Finds the active slot whose building has type_id 11, then waits until the opened
			// circle menu shows an item with that icon name.
			h.WaitFor(() => (slot = EngineLoop.AllObjects().Select(o => o.GetComponent<SELSAVIO.Slot>()).FirstOrDefault(x => x != null && x.Building != null && x.Building.type_id == 11 && x.gameObject.activeInHierarchy)) != null, "the blacksmith");
			Player.Host.Tap(slot.Building.gameObject);
			MenuListItem item = null;
			h.WaitFor(() => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName(ico)) != null && item.gameObject.activeInHierarchy, "menu item " + ico);
			Player.Host.Tap(item.gameObject);
		}

		/// <summary>
		/// Inside this class a bare I18n(...) call means this wrapper, so it reaches the library's
		/// T through its full name.
		/// </summary>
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
				// The first use warns that stamina would go over the limit. Cancelling leaves
				// stamina at 100 and gold at 500.
				Assert.Equal(I18n("alert.notice.add_stamina_over"), Alert(h));
				h.Tap("btnCanel");
				h.Wait(1);
				Assert.Equal((100, 500), Me(h, p => (p.stamina, p.gold)));
				h.Tap("getUse");
				Alert(h);
				h.Tap("btnOk");
				// Confirming the second warning applies the item: stamina rises from 100 to 110
				// and 20 gold is spent.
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
				// One of the five items is used, so 4 are left in both the client proxy and the
				// server inventory.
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
				h.Tap("store_navigation(Clone)/tabPage/tab/tabTemplate(Clone)#3");   // "War", of five same-named tabs
				h.WaitFor(() => Player.Host.Find("20002") != null, "the teleport on the War tab");
				// The unit price is 20. btnAdd raises the count to 2, making 40, and 500 - 40
				// leaves the 460 asserted below.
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
				// With 5 gold against a price of 20, nothing is bought and nothing is spent on
				// either side.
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
				// The shield costs 600, so 1000 gold leaves 400. Its 259200 seconds are three
				// days, so the timer starts at "2d 23:59:".
				Assert.Equal("600", h.Label("30003/body/btnGetUse/price"));
				h.Tap("30003/body/btnGetUse");
				h.WaitFor(() => BuffProxy.Instance.getAllPlayerBuffs().Any(b => b.subType == 101 && b.status == 1), "the shield");
				var buff = Me(h, p => p.Buffs.Single(b => b.sub_type == 101));
				Assert.Equal((30003, 259200, 400), (buff.buff_id, buff.end_time - buff.start_time, Me(h, p => p.gold)));
				h.WaitFor(() => h.Label("player_buff_sub(Clone)/buffTime").StartsWith("2d 23:59:"), "the shield's timer");
			}
		}

		[Fact]
		public void J87_ABuildsExperienceRaisesTheLevelAndShowsTheLevelUpPanel()
		{
			using (var h = City(p => p.exp = 70))
			{
				Steps.Tap(h, "castle(Clone)");   // the castle's level 2 pays 40 experience: 110 of the 100 level 1 needs
				MenuListItem item = null;
				h.WaitFor(() => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName("ico_upgrade")) != null, "the castle's menu");
				Player.Host.Tap(item.gameObject);
				Steps.Tap(h, "btnBuildNow");
				h.WaitFor(() => h.Find<PlayerLevelupView>() != null, "the level-up panel");
				Assert.Equal(2, PlayerProxy.Instance.Level);
				// Level 2 also grants one hero skill point on the server.
				Assert.Equal((2, 1), Me(h, p => (p.level, p.hero_skill_point)));
				// The panel must be the top window before Escape is sent, so the key closes it and
				// nothing underneath.
				h.WaitFor(() => MainGame.Instance.frame.HasWindow("player_levelup_window"), "the panel as the top window");
				h.Do("key Escape");
				h.WaitFor(() => h.Find<PlayerLevelupView>() == null, "the panel closed");
				// Once the panel closes, the client's saved level is 2 as well.
				Assert.Equal(2, PlayerProxy.Instance.getSavedPlayerLevel());
			}
		}

		// A blacksmith (building 99 on slot 12) and the setup, pushed.
		static GameHarness Smith(Action<GameServer.Player> setup = null)
		{
			GameServer.Building smith = null;
			// Silver is set before the caller's setup runs, so a setup can override it; the
			// low-silver test does this with 10. City then adds its marker silver.
			var h = City(p => { p.silver = 5000; p.City.Buildings.Add(smith = new GameServer.Building { building_id = 99, type_id = 11, level = 1, slot = 12 }); setup?.Invoke(p); });
			// The blacksmith goes out in its own push, because City's push carries only items,
			// resources and config.
			lock (h.Server.World) h.Server.Push(h.Server.World.Find(AccountProxy.UserID), 0, new { building = smith });
			return h;
		}

		// Blacksmith -> forge -> weapons -> the sword's craft window.
		static void CraftWindow(GameHarness h)
		{
			BlacksmithMenu(h, "ico_forge");
			h.WaitForContent("equip_type_board_content");
			Steps.Tap(h, "btnWeapons");
			h.WaitForContent("equip_type_list_content");
			Steps.Tap(h, "1016/btnCraft");
			h.WaitForContent("equip_crafting_content");
		}

		// Every recipe's materials are dropped by the monsters a player attacks (MATERIAL_ID, or an item of RANDOM_DROP).
		[Fact]
		public void J90_MonstersDropEveryKindOfMaterialTheRecipesNeed()
		{
			// Turns the table's brace notation into JSON arrays so each cell parses as rows of
			// ints.
			Func<string, int[][]> cells = c => Newtonsoft.Json.JsonConvert.DeserializeObject<int[][]>(c.Replace('{', '[').Replace('}', ']'));
			// For each monster with TYPE "1", collects the second value of every RANDOM_DROP entry
			// whose first value is 1, plus its MATERIAL_ID, then maps each material id to its
			// MATERIAL_TYPE.
			var dropped = GameServer.Data.Table("GDS_monster").Where(m => m["TYPE"] == "1")
				.SelectMany(m => cells(m["RANDOM_DROP"]).Where(d => d[0] == 1).Select(d => d[1]).Append(GameServer.Data.Int(m, "MATERIAL_ID")))
				.Select(id => GameServer.Data.Int(GameServer.Data.Row("GDS_equip_material", ("MATERIAL_ID", id)), "MATERIAL_TYPE")).ToHashSet();
			// The second value of every EQUIP_MATERIAL entry in every equipment class must be
			// among the dropped material types.
			foreach (var cls in GameServer.Data.Table("GDS_equip_class"))
				Assert.All(cells(cls["EQUIP_MATERIAL"]), m => Assert.Contains(m[1], dropped));
		}

		[Fact]
		public void J90_InstantCraftAtTheBlacksmith()
		{
			using (var h = Smith(p => { p.AddItem(11, 2); p.AddItem(21, 1); }))
			{
				CraftWindow(h);
				// "2/1" shows 2 held against 1 needed.
				Assert.Equal("2/1", h.Label("materials/0/number"));
				// The comma is removed before parsing, since the label formats thousands, as
				// "1,234" is shown elsewhere.
				int price = int.Parse(h.Label("lblInstantGold").Replace(",", ""));
				Steps.Tap(h, "btnInstant");
				h.WaitForContent("equip_detail_content");
				var e = Me(h, p => p.Equips.Single());
				// The crafted piece's type id divided by 10 is 101. One of item 11 is left and
				// item 21 is used up.
				Assert.Equal((101, 1, 0), (e.e_type_id / 10, Me(h, p => p.Has(11)), Me(h, p => p.Has(21))));
				Assert.Equal(500 - price, Me(h, p => p.gold));   // the price its button shows
			}
		}

		[Fact]
		public void J90_CraftWithSilverThenCollectAtTheBlacksmith()
		{
			using (var h = Smith(p => { p.AddItem(11, 1); p.AddItem(21, 1); }))
			{
				CraftWindow(h);
				Steps.Tap(h, "craftButtons/btnCraft");
				h.WaitFor(() => Player.Host.Find("equip_crafting_content(Clone)/workerGroup") != null, "the craft timer");
				// The job starts with status 1. Silver goes from 5001 to 4001, and both materials
				// are consumed.
				Assert.Equal((1, 4001, 0), Me(h, p => (p.CraftJob(h.Server.World).status, p.silver, p.Has(11) + p.Has(21))));
				lock (h.Server.World)
				{
					var p = h.Server.World.Find(AccountProxy.UserID);
					var j = p.CraftJob(h.Server.World);
					// Backdates the job so it ran 60 seconds and ended a second ago, then pushes
					// it so the client shows the collect flag.
					j.start_time = h.Server.World.Now - 61; j.end_time = h.Server.World.Now - 1;
					h.Server.Push(p, 0, new { job = j });
				}
				h.Tap("closeButton");
				CollectionFlag flag = null;
				h.WaitFor(() => (flag = EngineLoop.AllObjects().Select(o => o.GetComponent<CollectionFlag>()).FirstOrDefault(f => f != null && f.gameObject.activeInHierarchy && f.buildVO != null && f.buildVO.type_id == 11)) != null, "the collect flag");
				Player.Host.Tap(flag.gameObject);
				h.WaitForContent("equip_detail_content");
				// Collecting yields sword 1011 and sets the job's status back to 0.
				Assert.Equal((1011L, 0), Me(h, p => ((long)p.Equips.Single().e_type_id, p.CraftJob(h.Server.World).status)));
			}
		}

		[Fact]
		public void J90_TooLittleSilverShowsTheNoticeAndSendsNothing()
		{
			using (var h = Smith(p => { p.AddItem(11, 1); p.AddItem(21, 1); p.silver = 10; }))
			{
				CraftWindow(h);
				Steps.Tap(h, "craftButtons/btnCraft");
				Assert.Equal(I18n("alert.notice.equipment.silver_not_enough"), Alert(h));
				h.Wait(1);
				// The refusal happens on the client: the job stays idle, silver stays at the
				// marker's 11, and both materials remain.
				Assert.Equal((0, 11, 2), Me(h, p => (p.CraftJob(h.Server.World).status, p.silver, p.Has(11) + p.Has(21))));
			}
		}

		// An instant-crafted sword (1011), its detail window closed.
		static GameHarness WithSword(Action<GameServer.Player> setup = null)
		{
			var h = Smith(p => { p.AddItem(11, 1); p.AddItem(21, 1); setup?.Invoke(p); });
			CraftWindow(h);
			Steps.Tap(h, "btnInstant");
			h.WaitForContent("equip_detail_content");
			// The short wait lets the detail window settle before it is closed. The wait after
			// closing makes sure the next steps begin from the city.
			h.Wait(0.5f);
			h.Tap("transformwindow(Clone)/head/closeButton");
			h.WaitFor(() => !h.Shows("equip_detail_content"), "the detail closed");
			return h;
		}

		// Profile -> the weapon slot -> the sword's equip button.
		static void Wear(GameHarness h)
		{
			Steps.Tap(h, "avatar");
			Steps.Tap(h, "equip/1");
			h.WaitForContent("equip_type_list_content");
			// In the weapon list the sword's btnCraft button equips it, and the wait ends once the
			// client reports a worn weapon.
			Steps.Tap(h, "1011/btnCraft");
			h.WaitFor(() => EquipProxy.Instance.getPlayerEquiped(EquipTypeConstants.WEAPONS) != null, "the sword worn");
		}

		[Fact]
		public void J91_EquipAndUnequipFromTheProfileSlot()
		{
			using (var h = WithSword())
			{
				long power = Me(h, p => p.power);
				Wear(h);
				// Wearing the sword adds 10 power on the server, and its button changes to the
				// unequip label.
				Assert.Equal(power + 10, Me(h, p => p.power));
				Assert.Equal(I18n("common.unequip"), h.Label("1011/btnCraft/lblCraft"));
				Steps.Tap(h, "1011/btnCraft");
				h.WaitFor(() => EquipProxy.Instance.getPlayerEquiped(EquipTypeConstants.WEAPONS) == null, "the sword off");
				// Taking the sword off restores the power and leaves nothing worn.
				Assert.Equal((power, 0), Me(h, p => (p.power, p.EquipOn.Count)));
			}
		}

		[Fact]
		public void J91_BreakDownFromTheStorageBox()
		{
			using (var h = WithSword())
			{
				BlacksmithMenu(h, "ico_storagebox");
				h.WaitForContent("equip_materials_content");
				StorageBoxItem piece = null;
				h.WaitFor(() => (piece = h.Find<StorageBoxListView>().GetComponentsInChildren<StorageBoxItem>().FirstOrDefault(i => i.Id == 1011)) != null, "the sword in the box");
				Player.Host.Tap(piece.gameObject);
				h.WaitForContent("equip_detail_content");
				Steps.Tap(h, "btnBreak");
				// An unworn piece gets the plain break warning. Confirming removes it and gives
				// back one of material 11.
				Assert.Equal(I18n("alert.warning.break.unequipitem"), Alert(h));
				h.Tap("btnOk");
				h.WaitFor(() => EquipProxy.Instance.GetPlayerEquipments().Count == 0, "the sword gone");
				Assert.Equal((0, 1), Me(h, p => (p.Equips.Count, p.Has(11))));
			}
		}

		[Fact]
		public void J91_AWornPieceIsNotBrokenDown()
		{
			using (var h = WithSword())
			{
				Wear(h);
				h.Tap("popbigwindow(Clone)/head/closeButton");
				BlacksmithMenu(h, "ico_storagebox");
				h.WaitForContent("equip_materials_content");
				StorageBoxItem piece = null;
				h.WaitFor(() => (piece = h.Find<StorageBoxListView>().GetComponentsInChildren<StorageBoxItem>().FirstOrDefault(i => i.Id == 1011)) != null, "the sword in the box");
				// mark_e is shown on a piece that is being worn.
				Assert.True(piece.mark_e.gameObject.activeSelf);
				Player.Host.Tap(piece.gameObject);
				h.WaitForContent("equip_detail_content");
				Steps.Tap(h, "btnBreak");
				// A worn piece gets a different warning, and confirming changes nothing: the sword
				// stays and no material comes back.
				Assert.Equal(I18n("alert.warning.break.equipitem"), Alert(h));
				h.Tap("btnOk");
				h.Wait(1);
				Assert.Equal((1, 0), Me(h, p => (p.Equips.Count, p.Has(11))));
			}
		}

		[Fact]
		public void J92_CombineFourMaterialsIntoOneOfTheNextQuality()
		{
			using (var h = Smith(p => p.AddItem(11, 5)))
			{
				BlacksmithMenu(h, "ico_storagebox");
				h.WaitForContent("equip_materials_content");
				h.Wait(0.3f);
				Steps.Tap(h, "tabMaterials");
				Steps.Tap(h, "equip_materials_content(Clone)/ListView/dragPanel/StorageBoxListGridItem(Clone)/11");
				h.WaitForContent("equip_materials_combine_content");
				Assert.Equal("5", h.Label("grid/1/lblNum"));
				Steps.Tap(h, "combineButton");
				h.WaitFor(() => ItemProxy.Instance.getPlayerItemCount(12) == 1, "the combined material");
				// Combining uses four of the five 11s, leaving one, and makes one 12.
				Assert.Equal((1, 1), Me(h, p => (p.Has(11), p.Has(12))));
				h.WaitFor(() => h.Label("grid/2/lblNum") == "1", "the new count");
			}
		}

		[Fact]
		public void J92_UnlockAStorageSlotWithGold()
		{
			using (var h = Smith())
			{
				int slots = Me(h, p => p.equip_max_slot);
				BlacksmithMenu(h, "ico_storagebox");
				h.WaitForContent("equip_materials_content");
				StorageBoxItem locked = null;
				h.WaitFor(() => (locked = h.Find<StorageBoxListView>().GetComponentsInChildren<StorageBoxItem>().FirstOrDefault(i => i.locked.gameObject.activeSelf)) != null, "a locked slot");
				Player.Host.Tap(locked.gameObject);
				h.WaitForContent("getanduse_item_content");
				Steps.Tap(h, "getUse");
				h.WaitFor(() => PlayerProxy.Instance.equipSlot == slots + 1, "the new slot");
				// The gold spent is the store price of UNLOCK_SLOT, taken from the starting 500.
				Assert.Equal((slots + 1, 500 - GameServer.PlayerItems.StorePrice(GameServer.PlayerItems.UNLOCK_SLOT)), Me(h, p => (p.equip_max_slot, p.gold)));
			}
		}

		[Fact]
		public void J96_TheHelperSendsToTheIdleBlacksmith()
		{
			using (var h = Smith())
			{
				lock (h.Server.World)
				{
					var p = h.Server.World.Find(AccountProxy.UserID);
					var castle = p.City.Buildings.First(b => b.type_id == 1);
					var walls = p.City.Buildings.First(b => b.type_id == 2);
					// Castle and walls are both raised to 2 and pushed separately. At castle level
					// 2 no helper button shows yet.
					castle.level = walls.level = 2;
					h.Server.Push(p, 0, new { building = castle });
					h.Server.Push(p, 0, new { building = walls });
				}
				h.WaitFor(() => CityProxy.Instance.City.getCastleBuilding().level == 2, "castle 2");
				Assert.Null(Player.Host.Find("btnHelper"));
				// the castle reaches level 3 (now, with gold): the helper button shows
				Steps.Tap(h, "castle(Clone)");
				MenuListItem item = null;
				h.WaitFor(() => MainGame.Instance.currentMenuList != null && (item = MainGame.Instance.currentMenuList.GetMenuItemByIcoName("ico_upgrade")) != null, "the castle's menu");
				Player.Host.Tap(item.gameObject);
				Steps.Tap(h, "btnBuildNow");
				h.WaitFor(() => Player.Host.Find("btnHelper") != null, "the helper button");
				Steps.Tap(h, "btnHelper");
				h.WaitForContent("help_content");
				HelperViewItem row = null;
				// The blacksmith's row is found by its localized description followed by "0/1".
				// Its go-to button closes the help and opens the blacksmith's menu.
				h.WaitFor(() => (row = EngineLoop.AllObjects().Select(o => o.GetComponent<HelperViewItem>()).FirstOrDefault(i => i != null && i.gameObject.activeInHierarchy && i.lblBodyDesc.text == I18n("helper.desc.equipment") + "\n0/1")) != null, "the blacksmith's row");
				Player.Host.Tap(row.btnGoto.gameObject);
				h.WaitFor(() => MainGame.Instance.currentMenuList != null && MainGame.Instance.currentMenuList.GetMenuItemByIcoName("ico_forge") != null, "the blacksmith's menu");
				Assert.False(h.Shows("help_content"));
			}
		}
	}
}
