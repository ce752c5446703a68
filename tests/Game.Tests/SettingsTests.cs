/*
 * Walks the settings dialog's entries through the harness: options toggles, language, blocked
 * players, the FAQ, notification switches, account binding, switching and new game, and search,
 * plus a check on translation keys built at runtime. Open is the shared route into every entry:
 * city, the settings button, then the entry by name. Each test asserts on its view's fields and,
 * where the choice is saved, on PlayerPrefs or on the server record read through h.Read or under a
 * lock on World. Waits use h.WaitFor with a label naming what is awaited.
 */
using static Game.Tests.Steps;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Settings, account and search (J106-J114).
	[Collection("Engine")]
	public class SettingsTests
	{

		// Chrome settings -> the settings menu -> one entry.
		static void Open(GameHarness h, string entry)
		{
			h.ToCity();
			Tap(h, "btnSettings");
			Shown<SettingsDialog>(h);
			Tap(h, "settings_content(Clone)/" + entry);
		}

		// The keys the code builds from a prefix and a value (a building's tips, a login chest, a bookmark kind, a map monster,
		// an equipment class and type) each have their English line, so no key shows.
		[Fact]
		public void EveryKeyBuiltFromAValueInPlayHasItsLine()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				var keys = GameServer.Data.Table("GDS_buildings").Select(b => "building." + b["TYPE"].ToLower() + ".tips")
					.Concat(System.Enum.GetNames(typeof(LoginChestType)).Select(c => "common." + c + ".chest"))
					.Concat(System.Enum.GetNames(typeof(BookMarkType)).Select(b => "common." + b.ToLower()))
					.Concat(GameServer.Data.Table("GDS_monster").Select(m => "monster.name." + m["NAME"]))
					.Concat(GameServer.Data.Table("GDS_equip_class").Select(c => "equipment." + c["EQUIP_CLASS"]))
					.Concat(System.Enum.GetNames(typeof(EquipTypeConstants)).Where(t => t.StartsWith("TYPE_")).Select(t => "common." + t.ToLower()));
				// A lookup that returns its own key is treated as having no line, so every built
				// key must translate to something else.
				Assert.All(keys, k => Assert.NotEqual(k, SELSAVIO.I18N.I18n.T(k)));
				Assert.Equal(SELSAVIO.I18N.I18n.T("effect.building_speed"), Utils.getPropertyName(1010010));   // a table's effect code names its property
			}
		}

		[Fact]
		public void J106_OptionsMusicSoundAdviser()
		{
			using (var h = new GameHarness())
			{
				Open(h, "btnOptions");
				var v = Shown<SettingsOptionsView>(h);
				// All three options start on.
				Assert.True(v.music.value && v.sound.value && v.adviser.value);
				Tap(h, "settings_options_content(Clone)/music");
				Tap(h, "settings_options_content(Clone)/adviser");
				Assert.False(v.music.value);
				Assert.False(v.musicOn.gameObject.activeSelf);
				Assert.True(v.musicOff.gameObject.activeSelf);
				// The toggles are stored as 0 or 1, read with a default of 1 so an unset key
				// counts as on; sound was not tapped and stays 1.
				Assert.Equal(0, PlayerPrefs.GetInt("music_toggle", 1));
				Assert.Equal(0, PlayerPrefs.GetInt("adviser_toggle", 1));
				Assert.Equal(1, PlayerPrefs.GetInt("sound_toggle", 1));
			}
		}

		[Fact]
		public void J107_LanguageRestartsInFrench()
		{
			using (var h = new GameHarness())
			{
				Open(h, "btnLanguage");
				var v = Shown<SettingsLanguageView>(h);
				// Save stays disabled until a language other than the current one is picked, so
				// tapping English leaves it off.
				Assert.False(v.btnSave.isEnabled);
				Tap(h, "settings_language(Clone)/buttons/en");
				Assert.False(v.btnSave.isEnabled);
				Tap(h, "settings_language(Clone)/buttons/fr");
				Assert.True(v.btnSave.isEnabled);
				Tap(h, "settings_language(Clone)/btnSave");
				// Saving restarts the game; the wait allows up to 30 for the French table to load
				// before checking the current language.
				h.WaitFor(() => SELSAVIO.I18N.I18n.T("common.yes") == "Oui", "French table", 30);
				Assert.Equal(LanguageConstants.fr, LanguageManager.currentLanguage);
				// Reaching the city again confirms the game comes back after the restart.
				h.ToCity();
			}
		}

		static GameServer.Player Srv(GameHarness h) { lock (h.Server.World) return h.Server.World.Players.Values.First(p => p.Conn != null); }

		[Fact]
		public void J108_UnblockAPlayerFromTheBlockedList()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				GameServer.Player troll;
				// A second server player with no connection, named so the list row can be checked.
				lock (h.Server.World) { troll = h.Server.World.NewPlayer("device-Troll", null); troll.player_name = "Troll"; }
				// The block goes straight through the proxy, so the test only drives the list and
				// its unblock button.
				BlockListProxy.Instance.OnAddBlackList(troll.player_id, 1, 0, PlayerProxy.Instance.UserId);
				h.WaitFor(() => BlockListProxy.Instance.IsPlayerBlocked(troll.player_id), "block");
				Open(h, "btnBlockedUsers");
				var v = Shown<SettingsBlockedPlayersView>(h);
				SettingsBlockedPlayersViewListItem item = null;
				h.WaitFor(() => (item = v.GetComponentInChildren<SettingsBlockedPlayersViewListItem>()) != null, "blocked list");
				Assert.Equal("Troll", item.PlayerNameLabel.text);
				Player.Host.Tap(item.transform.Find("btnUnblock").gameObject);
				h.WaitFor(() => !BlockListProxy.Instance.IsPlayerBlocked(troll.player_id), "unblock");
				// Unblocking clears the server's record as well as the client's.
				Assert.Empty(h.Read(p => p.Blocked));
				h.WaitFor(() => v.GetComponentsInChildren<SettingsBlockedPlayersViewListItem>().Length == 0, "list emptied");
			}
		}

		[Fact]
		public void J109_HowToPlayOpensTheFaq()
		{
			using (var h = new GameHarness())
			{
				var shown = Helpshift.HelpshiftSdk.getInstance().shown;
				// The SDK records each screen it is asked to show; clearing first leaves only this
				// test's call.
				shown.Clear();
				Open(h, "btnHowToPlay");
				Assert.Equal(new[] { "faqs" }, shown);
				// The FAQ opens without closing the settings dialog.
				Assert.NotNull(h.Find<SettingsDialog>());
			}
		}

		[Fact]
		public void J110_PushNotificationPreferences()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				// The switches arrive at start-up, so the view is opened only after they are
				// loaded.
				h.WaitFor(() => PushNotificationProxy.Instance.snsSwitch[0] == 1, "switches loaded at start", 20);
				Open(h, "btnNotifications");
				var v = Shown<SettingsNotificationsView>(h);
				Assert.True(v.worldMapToggle.value && v.socialToggle.value);
				Tap(h, "settings_notifications(Clone)/socialToggle");
				// The server stores the social switch as 0 first; the client's own switch changes
				// only when the reply comes back.
				h.WaitFor(() => h.Read(p => p.Sns["social"]) == 0, "social switch saved");
				h.WaitFor(() => PushNotificationProxy.Instance.snsSwitch[4] == 0, "reply applied");
				Assert.False(v.socialToggle.value);
				Assert.True(v.socialOff.gameObject.activeSelf);
				// Only the tapped switch changes; world map stays on.
				Assert.Equal(1, h.Read(p => p.Sns["worldmap"]));
				Tap(h, "settings_notifications(Clone)/timerToggle");
				// The timer toggle changes at once, with no wait for a reply.
				Assert.False(PushNotificationProxy.Instance.isTimerNotification);
			}
		}

		[Fact]
		public void J111_AccountInfoAndGoogleBindingNotSignedIn()
		{
			using (var h = new GameHarness())
			{
				Open(h, "btnAccount");
				var v = Shown<SettingsAccountView>(h);
				string unbound = "[9D1E0C]" + SELSAVIO.I18N.I18n.T("settings.account.unbind");
				// The colour-tagged "unbound" text shows only after the account state reply
				// arrives.
				h.WaitFor(() => v.lblState.text == unbound, "account state from 13503");
				Tap(h, "settings_account(Clone)/lblBindAccount");
				Shown<SettingsAccountBindView>(h);
				Tap(h, "settings_account_bind(Clone)/btnGoogle");
				h.WaitFor(() => h.Screen().Contains(SELSAVIO.I18N.I18n.T("toaster.account.login.failed")), "login failed toaster");
				// The failed Google login leaves neither Google nor Facebook bound.
				Assert.False(AccountProxy.isBindGP() || AccountProxy.isBindFB());
			}
		}

		// The Google stand-in never signs in: the switch reports that and the account stays.
		[Fact]
		public void J112_SwitchAccountReportsLoginFailed()
		{
			using (var h = new GameHarness())
			{
				Open(h, "btnAccount");
				Shown<SettingsAccountView>(h);
				// Remembered so the account can be shown not to change after the failed switch.
				int me = AccountProxy.UserID;
				Tap(h, "settings_account(Clone)/lblSwitchAccount");
				Shown<SettingsAccountSwitchView>(h);
				Tap(h, "settings_account_switch(Clone)/btnGoogle");
				Assert.Contains(SELSAVIO.I18N.I18n.T("alert.notice.switchaccount.step1"), h.Label("alert(Clone)/lblContent"));
				Tap(h, "alert(Clone)/btnOk");
				h.WaitFor(() => h.Screen().Contains(SELSAVIO.I18N.I18n.T("toaster.account.login.failed")), "login failed toaster");
				Assert.Equal(me, AccountProxy.UserID);
			}
		}

		[Fact]
		public void J113_StartANewGame()
		{
			using (var h = new GameHarness())
			{
				Open(h, "btnAccount");
				Shown<SettingsAccountView>(h);
				int old = AccountProxy.UserID;
				// The button is fetched before tapping so its state can be read while the confirm
				// alert is open: disabled there, enabled again after cancel.
				var btn = Player.Host.Find("settings_account(Clone)/lblNewGame").GetComponent<UIButton>();
				Tap(h, "settings_account(Clone)/lblNewGame");
				Assert.False(btn.isEnabled);
				Tap(h, "alert(Clone)/btnCanel");
				Assert.True(btn.isEnabled);
				Tap(h, "settings_account(Clone)/lblNewGame");
				Tap(h, "alert(Clone)/btnOk");
				// A restart signs in as a new, non-zero account; the wait allows up to 40.
				h.WaitFor(() => AccountProxy.UserID != 0 && AccountProxy.UserID != old, "a new account after the restart", 40);
				// The old server account keeps its record, but its device id is cleared to an
				// empty string.
				lock (h.Server.World) Assert.Equal("", h.Server.World.Find(old).mobile_id);
				h.NoErrors();
			}
		}

		[Fact]
		public void J114_SearchForPlayersAndAlliances()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				lock (h.Server.World) h.Server.World.NewPlayer("device-Seeker", null).player_name = "Seeker";
				Open(h, "btnSearch");
				var v = Shown<SettingsSearchPlayerView>(h);
				// The typed prefix "Seek" is enough to find the player named Seeker.
				h.Do("type settings_search_player_content(Clone)/InputLabel Seek");
				Tap(h, "settings_search_player_content(Clone)/btnSearch");
				SettingsSearchPlayerListItem item = null;
				h.WaitFor(() => (item = v.GetComponentInChildren<SettingsSearchPlayerListItem>()) != null, "player results");
				Assert.Equal("Seeker", item.PlayerNameLabel.text);
				// The alliance search view is driven directly, setting its input and calling its
				// click handler rather than tapping.
				var a = EngineLoop.AllObjects().Select(o => o.GetComponent<SettingsSearchAllianceView>()).First(c => c != null);
				a.input.value = "";
				a.OnClickSearch();
				// An empty name gives the "nothing typed" notice instead of a search.
				Assert.Equal(SELSAVIO.I18N.I18n.T("alert.notice.input.name.nothing"), a.lblResult.text);
			}
		}
	}
}
