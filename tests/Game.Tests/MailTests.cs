/*
 * Drives the client through mailbox, chat and block-list jobs against an in-process GameServer.
 * Each test builds a harness in the city and changes the server World under its lock to add
 * players, mail or chat lines. It then taps live UI objects and waits until the client proxies and
 * views show the change. Helpers wrap the lock, create extra players, deliver mail and wait for it
 * to arrive, and find rows by their label text. Assertions check both the client (proxies, labels,
 * buttons) and the server (mailboxes, chat lists, inventory, block list).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELSAVIO.I18N;
using UnityEngine;
using WelveLia;
using Xunit;
using SrvPlayer = GameServer.Player;

namespace Game.Tests
{
	// J72-J81: mailbox, reports, private messages, rewards, chat, translation and the block list.
	[Collection("Engine")]
	public class MailTests
	{
		// ---- helpers ----

		static SrvPlayer Me(GameHarness h) { lock (h.Server.World) return h.Server.World.Players.Values.First(p => p.Conn != null); }

		/// <summary>
		/// Every World read or write in these tests goes through the World's lock, held only while
		/// the delegate runs. The result is returned out of the lock, so asserts never run while it
		/// is held.
		/// </summary>
		static T Srv<T>(GameHarness h, Func<GameServer.World, T> f) { lock (h.Server.World) return f(h.Server.World); }

		static SrvPlayer Other(GameHarness h, string name = "Other")
		{
			// Me picks the first player with a Conn and is expected to keep returning the client's
			// own player, not the extras made here.
			return Srv(h, w => { var o = w.NewPlayer("device-" + name, null); o.player_name = name; return o; });
		}

		static GameServer.Mail Mail(GameHarness h, SrvPlayer to, int category, long type, object content, string title = "", Dictionary<string, int> reward = null, SrvPlayer from = null)
		{
			// After AddMail, waits until the client's MessageProxy holds a message with the same
			// id under that category and type. If it never arrives, the test fails with a message
			// naming the mail id.
			var m = Srv(h, w => w.AddMail(to, category, type, content, title, reward, from));
			Assert.True(h.RunUntil(() => MessageProxy.Instance.GetMessageCountByCategoryAndType(category, type) > 0 && MessageProxy.Instance.GetMessageListByType(category, type).Any(c => c.id == m.id)), "mail " + m.id + " did not arrive");
			return m;
		}

		static GameHarness City()
		{
			var h = new GameHarness();
			// The two-second wait lets the start-up pushes settle before tests count messages;
			// these include the welcome mail, which the news counts include.
			h.ToCity();
			h.Do("wait 2");
			return h;
		}

		/// <summary>
		/// Only components on objects active in the hierarchy count, so hidden or pooled rows are
		/// never matched.
		/// </summary>
		static IEnumerable<T> Live<T>() where T : Component { return EngineLoop.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null); }

		/// <summary>
		/// Asserts the object exists and is active before tapping, then waits 0.3 s so the tap's
		/// effects show before the next step.
		/// </summary>
		static void Tap(GameHarness h, GameObject go) { Assert.True(go != null && go.activeInHierarchy); Player.Host.Tap(go); h.Do("wait 0.3"); }   // by object: rows and tabs share names

		static void Tap(GameHarness h, Component c) { Tap(h, c.gameObject); }

		// The button whose onClick calls the method (as the prefab wires it).
		static GameObject Button(string method)
		{
			// When several live buttons wire the same method, the last one found is used. With
			// none it returns null, and OpenChat then falls back to the bottom chat bar.
			return Live<UIButton>().Where(b => b.onClick.Any(d => d.methodName == method)).Select(b => b.gameObject).LastOrDefault();
		}

		static MessageList OpenMailbox(GameHarness h)
		{
			Tap(h, Button("OnMail"));
			// On failure the message is h.Screen(), so the report shows what was on screen when
			// the wait gave up.
			Assert.True(h.RunUntil(() => h.Find<MessageList>() != null, 5), h.Screen());
			return h.Find<MessageList>();
		}

		static ChatNavigation OpenChat(GameHarness h)
		{
			Tap(h, Button("OnChat") ?? h.Find<BottomChatView>().gameObject);
			// A currentIndex of 0 or more means the navigation has selected a tab. The extra half
			// second lets that tab's list fill.
			Assert.True(h.RunUntil(() => h.Find<ChatNavigation>() != null && h.Find<ChatNavigation>().currentIndex >= 0, 5), h.Screen());
			h.Do("wait 0.5");
			return h.Find<ChatNavigation>();
		}

		/// <summary>
		/// Matches either label because news rows are found by title or summary while
		/// private-message rows are found by sender name, as in Row("Friend").
		/// </summary>
		static MessageListItem Row(string summary) { return Live<MessageListItem>().FirstOrDefault(i => i.lblSummary.text == summary || i.lblTitle.text == summary); }

		/// <summary>
		/// Uses Contains because the content label can wrap the text in markup, as the shared
		/// report's "[u]Battle[/u]" link does.
		/// </summary>
		static ChatMessageListItem ChatRow(string text) { return Live<ChatMessageListItem>().FirstOrDefault(i => i.lblContent.text.Contains(text)); }

		// A player's drag up through the whole list, in steps the list follows.
		static void DragToEnd(GKListView lv) { for (float y = 0; y < lv.getTotalHeight() - lv.dragPanel.panel.baseClipRegion.w; y += 50) Player.Host.Drag(Live<ChatMessageListItem>().First().gameObject, new Vector2(0, 50)); }

		/// <summary>
		/// Server mail content is base64 of UTF-8 text, and this decodes it back to the typed body.
		/// </summary>
		static string Text(GameServer.Mail m) { return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(m.content)); }

		// A battle report as the map's march results send it: the player attacked `defender`'s city and won.
		static object Battle(SrvPlayer attacker, SrvPlayer defender)
		{
			var none = new Dictionary<string, int>();
			// Attacker fields carry the attacker's id, name and city, and defender fields the
			// defender's, so the report reads as a won attack on the defender's city. The troop
			// maps agree: 100 of "101" minus 10 dead leaves 90, and all 50 defenders die, which
			// leaves the empty map.
			return new {
				succ = 1, winner = 0, grade = 1, target_objid = defender.City.city_id, target_objtype = GameServer.MapObj.CITY, x = defender.City.xCoord, y = defender.City.yCoord, done_time = 0,
				a_player_id = new[] { attacker.player_id }, a_player_name = new[] { attacker.player_name }, a_player_avatar = new[] { 1 },
				a_alliance_tag = "", a_alliance_name = "", a_city_x = attacker.City.xCoord, a_city_y = attacker.City.yCoord,
				d_player_id = new[] { defender.player_id }, d_player_name = new[] { defender.player_name }, d_player_avatar = new[] { 1 },
				d_alliance_tag = "", d_guild_name = "", d_city_x = defender.City.xCoord, d_city_y = defender.City.yCoord,
				a_troops_before = new Dictionary<string, int> { { "101", 100 } }, a_troops_after = new Dictionary<string, int> { { "101", 90 } },
				a_troops_wounded = none, a_troop_boost = none, a_troop_bonus = none,
				d_troops_before = new Dictionary<string, int> { { "101", 50 } }, d_troops_after = none, d_troops_wounded = none, d_troop_boost = none, d_troop_bonus = none,
				food_looted = new[] { 100 }, wood_looted = new[] { 0 }, stone_looted = new[] { 0 }, ore_looted = new[] { 0 },
				a_detail_troops_rest = new[] { new Dictionary<string, int> { { "101", 90 } } }, a_detail_troops_dead = new[] { new Dictionary<string, int> { { "101", 10 } } },
				d_detail_troops_rest = new[] { none }, d_detail_troops_dead = new[] { new Dictionary<string, int> { { "101", 50 } } },
				detail_food_looted = new[] { 100 }, detail_wood_looted = new[] { 0 }, detail_stone_looted = new[] { 0 }, detail_ore_looted = new[] { 0 }
			};
		}

		// ---- one test per job ----

		[Fact]
		public void J72_OpenTheMailboxAndReadNewsAndAReport()
		{
			using (var h = City())
			{
				var me = Me(h);
				var enemy = Other(h, "Enemy");
				Mail(h, me, GameServer.World.CH_REPORT, GameServer.World.MSG_BATTLE, Battle(me, enemy));
				var list = OpenMailbox(h);
				Assert.Equal("1", list.lblNewsCount.text);   // the new lord's welcome
				Assert.Equal("1", list.lblReportCount.text);
				Tap(h, Row("Welcome, my lord"));
				Assert.Contains("Welcome to the kingdom", h.Find<NewsListItem>().lblContent.text);
				// Opening the welcome marks it read, so the news count drops from 1 to 0.
				Assert.Equal("0", list.lblNewsCount.text);
				Tap(h, list.btnBack);
				Tap(h, list.tabReports);
				Assert.Equal(MessageViewTab.REPORTS, list.CurrentTab);
				Tap(h, Live<MessageListItem>().Single());
				Assert.True(h.RunUntil(() => h.Find<ReportListItem>() != null, 3), h.Screen());
				// The report's title names the defender, "Enemy".
				Assert.Contains("Enemy", h.Find<ReportListItem>().lblTitle.text);
				// Opening the report marks it read, just as the news did.
				Assert.Equal("0", list.lblReportCount.text);
			}
		}

		[Fact]
		public void J73_DeleteMail()
		{
			using (var h = City())
			{
				Mail(h, Me(h), GameServer.World.CH_SYSTEM, GameServer.World.MSG_NEWS, "old news", "Old");
				OpenMailbox(h);
				var row = Row("Old");
				Tap(h, row.deleteButton);   // shut until the row is swiped
				Assert.Equal(2, MessageProxy.Instance.GetMessageCountByViewTab(MessageViewTab.NEWS));   // with the welcome
				// A 200-unit swipe to the left opens the row, and the one-second wait lets the
				// delete button come out before the second tap.
				Player.Host.Drag(row.gameObject, new Vector2(-200, 0));
				h.Do("wait 1");
				Tap(h, row.deleteButton);
				// Only this tap deletes: the news count drops from 2 to 1 and the row leaves the
				// list.
				Assert.Equal(1, MessageProxy.Instance.GetMessageCountByViewTab(MessageViewTab.NEWS));
				Assert.Null(Row("Old"));
			}
		}

		[Fact]
		public void J74_ReplyToAPrivateMessage()
		{
			using (var h = City())
			{
				var me = Me(h);
				var friend = Other(h, "Friend");
				// A mail from friend starts the private thread. The "o" title is never shown: the
				// mail tab row is found by sender name.
				Mail(h, me, GameServer.World.CH_PLAYER, GameServer.World.MSG_PERSONAL, "Hello neighbour", "o", null, friend);
				var list = OpenMailbox(h);
				Tap(h, list.tabMail);
				Tap(h, Row("Friend"));
				var thread = h.Find<PrivateTemplate>();
				Assert.NotNull(ChatRow("Hello neighbour"));
				// The harness "type" command takes the quoted scene path of the input, then the
				// text to enter.
				h.Do("type \"" + Player.Host.PathOf(thread.txtContent.gameObject) + "\" Thanks, see you");
				Tap(h, thread.btnSend);
				Assert.True(h.RunUntil(() => ChatRow("Thanks, see you") != null, 5), h.Screen());
				// The reply is checked on the server through the friend's newest mail: its decoded
				// body begins with the typed text and its from_id is the client's player.
				Assert.StartsWith("Thanks, see you", Srv(h, w => Text(friend.Mails.Last())));
				Assert.Equal(me.player_id, Srv(h, w => friend.Mails.Last().from_id));
				Assert.True(ChatRow("Thanks, see you").type == 1, "own message on the right");
			}
		}

		[Fact]
		public void J75_ClaimTheRewardOfSystemMail()
		{
			using (var h = City())
			{
				var m = Srv(h, w => Me(h).Mails.Single());   // the new lord's welcome, with supplies
				OpenMailbox(h);
				Tap(h, Row("Welcome, my lord"));
				var news = h.Find<NewsListItem>();
				Assert.Equal(I18n.T("common.claim"), news.lblCollect.text);
				// Tapped through Player.Host with no wait, so the flying reward icon is checked
				// while it is still animating.
				Player.Host.Tap(news.btnCollect.gameObject);
				Assert.True(Live<FlyIcon>().Any(i => i.texture.gameObject.activeSelf), "the reward icon flies to the store");
				Assert.True(h.RunUntil(() => ItemProxy.Instance.getPlayerItemVO(10101) != null, 5), h.Screen());
				// The welcome's supplies reach the server inventory as 2 of 10101 and 1 of 20301.
				Assert.Equal((2, 1), Srv(h, w => (Me(h).Inventory["10101"], Me(h).Inventory["20301"])));
				// A reward_status of 2 marks the reward as claimed; the refused-claim test sets
				// this same value to mean the reward was already taken.
				Assert.Equal(2, Srv(h, w => m.reward_status));
				// The client's stored copy of the mail gets a nonzero reward_time once the claim
				// succeeds.
				Assert.True(MessageProxy.Instance.GetMessageListByType(0, 0).Single(x => x.id == m.id).reward_time > 0, "claim stored in the DB");
				Assert.Equal(I18n.T("common.claimed"), h.Find<NewsListItem>().lblCollect.text);
			}
		}

		[Fact]
		public void J76_OpenABattleReportSharedInChat()
		{
			using (var h = City())
			{
				var me = Me(h);
				var ally = Other(h, "Ally");
				// The report goes into the ally's mailbox, not the client's, so opening it from
				// chat has to load another player's report by id.
				var report = Srv(h, w => w.AddMail(ally, GameServer.World.CH_REPORT, GameServer.World.MSG_BATTLE, Battle(ally, me)));
				OpenChat(h);
				// The kingdom chat line wraps a link to the report's id. The test only taps it and
				// expects the report dialog for that mail.
				Srv(h, w => w.Chat(GameServer.World.CHAT_KINGDOM, ally, "[url=" + report.id + "*7*1][u]Battle[/u][/url]", null, w.KingdomChat));
				Assert.True(h.RunUntil(() => ChatRow("Battle") != null, 5), h.Screen());
				Tap(h, ChatRow("Battle").lblContent);
				Assert.True(h.RunUntil(() => h.Find<ReportSingleDialog>() != null && h.Find<ReportListItem>() != null, 5), h.Screen());
				// In this report the client's player is the defender, and the title shows that
				// player's name.
				Assert.Contains(me.player_name, h.Find<ReportListItem>().lblTitle.text);
			}
		}

		static GameServer.Alliance JoinAlliance(GameHarness h, SrvPlayer p, params SrvPlayer[] others)
		{
			var a = Srv(h, w =>
			{
				// Creates an alliance led by p and makes every listed player a member at position
				// 1. Only p is pushed the alliance and config, and the test waits until the
				// client's AllianceProxy reports one.
				var al = new GameServer.Alliance { id = w.NextId(), name = "Mailers", tag = "MLR", leader_id = p.player_id };
				w.Alliances[al.id] = al;
				foreach (var m in new[] { p }.Concat(others)) { al.Members.Add(m.player_id); m.alliance_id = al.id; m.alliance_pos = 1; }
				h.Server.Push(p, 0, new { alliance = al, player_config = p.Config() });
				return al;
			});
			Assert.True(h.RunUntil(() => AllianceProxy.Instance.HasAlliance, 5));
			return a;
		}

		// Opens the one report in the mailbox and shares it, confirming the alert.
		static void ShareTheReport(GameHarness h)
		{
			OpenMailbox(h);
			Tap(h, h.Find<MessageList>().tabReports);
			Tap(h, Live<MessageListItem>().Single());
			Assert.True(h.RunUntil(() => h.Find<ReportListItem>() != null, 3), h.Screen());
			Tap(h, h.Find<ReportListItem>().shardBtn);
			// Taps Last among alerts with the share-confirm text, so an older alert still on
			// screen does not take the tap.
			Tap(h, Live<GKAlert>().Last(a => a.lblContent.text == I18n.T("alert.notice.share.confirm")).btnOk);
		}

		[Fact]
		public void J77_ShareAReportToAllianceChat()
		{
			using (var h = City())
			{
				var me = Me(h);
				var mate = Other(h, "Mate");
				var a = JoinAlliance(h, me, mate);
				var m = Mail(h, me, GameServer.World.CH_REPORT, GameServer.World.MSG_BATTLE, Battle(me, Other(h, "Foe")));
				ShareTheReport(h);
				// Exactly one line reaches the alliance's server chat, and it begins with the link
				// to the shared mail's id.
				Assert.True(h.RunUntil(() => Srv(h, w => w.ChatList(w.AllianceChat, a.id).Count) == 1, 5), h.Screen());
				Assert.StartsWith("[url=" + m.id + "*7*1]", Srv(h, w => w.AllianceChat[a.id][0].msg));
				// The client's alliance cache then holds an entry flagged as a link.
				Assert.True(h.RunUntil(() => ChatProxy.Instance.GetChatCacheList(ChatProxy.Instance.alliance).Any(c => c.isUrl), 5));
			}
		}

		[Fact]
		public void J78_ReadKingdomChat()
		{
			using (var h = City())
			{
				var other = Other(h, "Herald");
				Srv(h, w => w.Chat(GameServer.World.CHAT_KINGDOM, other, "Market opens at dawn", null, w.KingdomChat));
				// Waits for the proxy's count before opening chat, so the row has to come from the
				// message already cached.
				Assert.True(h.RunUntil(() => ChatProxy.Instance.GetMsgCount(ChatProxy.Instance.kingdom) == 1, 5));
				OpenChat(h);
				var row = ChatRow("Market opens at dawn");
				Assert.NotNull(row);
				Assert.Equal("Herald", row.lblName.text);
			}
		}

		[Fact]
		public void J79_SendAKingdomChatMessage()
		{
			using (var h = City())
			{
				var chat = OpenChat(h);
				h.Do("type \"" + Player.Host.PathOf(chat.kingdomView.chat.inputTxt.gameObject) + "\" Hello kingdom");
				Tap(h, chat.kingdomView.chat.sendButton);
				Assert.True(h.RunUntil(() => ChatRow("Hello kingdom") != null, 5), h.Screen());
				// The server stores the exact typed text as the only kingdom line, and the client
				// clears the input after sending.
				Assert.Equal("Hello kingdom", Srv(h, w => w.KingdomChat.Single().msg));
				Assert.Equal("", chat.kingdomView.chat.inputTxt.value);
			}
		}

		[Fact]
		public void J80_TranslateAChatMessage()
		{
			using (var h = City())
			{
				var other = Other(h, "Stranger");
				OpenChat(h);
				Srv(h, w => w.Chat(GameServer.World.CHAT_KINGDOM, other, "Bonjour a tous", null, w.KingdomChat));
				Assert.True(h.RunUntil(() => ChatRow("Bonjour a tous") != null, 5), h.Screen());
				Tap(h, ChatRow("Bonjour a tous").btnTranslator);
				// Single: this is the only line in the kingdom cache, so vo is the one the
				// translate button acted on.
				var vo = ChatProxy.Instance.GetChatCacheList(ChatProxy.Instance.kingdom).Single();
				Assert.True(h.RunUntil(() => vo.hasTranslation, 5), h.Screen());
				Assert.Equal("Bonjour a tous", vo.translation_msg);   // no translation service: the text as it is
				Assert.True(vo.isShowTranslation && !vo.isTranslating);
			}
		}

		[Fact]
		public void J81_BlockAndUnblockAPlayerFromChat()
		{
			using (var h = City())
			{
				var me = Me(h);
				var troll = Other(h, "Troll");
				OpenChat(h);
				Srv(h, w => w.Chat(GameServer.World.CHAT_KINGDOM, troll, "spam spam", null, w.KingdomChat));
				Assert.True(h.RunUntil(() => ChatRow("spam spam") != null, 5), h.Screen());
				var row = ChatRow("spam spam");
				// Tapping the bubble background opens the row's tooltip. For a player not yet
				// blocked, its button reads "Block".
				Tap(h, row.chatBg);
				Assert.Equal("Block", row.Tooltip.BlockButton.GetComponentInChildren<UILabel>().text);
				Tap(h, row.Tooltip.BlockButton);
				Assert.True(h.RunUntil(() => BlockListProxy.Instance.IsPlayerBlocked(troll.player_id), 5));
				// Blocking is also stored on the server, in the client player's Blocked list.
				Assert.Contains(troll.player_id, Srv(h, w => me.Blocked.ToList()));
				Assert.True(h.RunUntil(() => ChatRow("spam spam") == null, 3), "the blocked player's messages are hidden");
				Srv(h, w => w.Chat(GameServer.World.CHAT_KINGDOM, troll, "more spam", null, w.KingdomChat));
				h.Do("wait 1");
				// Lines the blocked player sends after the block are hidden too, not only the rows
				// already shown.
				Assert.Null(ChatRow("more spam"));
				// Unblock from the private thread's tooltip (PrivateTemplateMediator.OnBlockPlayer).
				Mail(h, me, GameServer.World.CH_PLAYER, GameServer.World.MSG_PERSONAL, "let me explain", "o", null, troll);
				// The chat dialog is closed first so the mailbox opens over the city.
				GKFrameManager.Instance.Hide("chat_navigation_dialog");
				var list = OpenMailbox(h);
				Tap(h, list.tabMail);
				Tap(h, Row("Troll"));
				var pm = ChatRow("let me explain");
				Tap(h, pm.chatBg);
				// The same tooltip in the private thread now reads "Unblock", and tapping it
				// clears the block on both the client and the server.
				Assert.Equal("Unblock", pm.Tooltip.BlockButton.GetComponentInChildren<UILabel>().text);
				Tap(h, pm.Tooltip.BlockButton);
				Assert.True(h.RunUntil(() => !BlockListProxy.Instance.IsPlayerBlocked(troll.player_id), 5));
				Assert.DoesNotContain(troll.player_id, Srv(h, w => me.Blocked.ToList()));
			}
		}

		// ---- the rules and error paths these jobs rest on ----

		[Fact]
		public void ChatIsNotSentWhenBlankOrSilenced()
		{
			using (var h = City())
			{
				var chat = OpenChat(h);
				// The quoted input path is reused, so each "type" below needs only the text
				// appended.
				var input = "\"" + Player.Host.PathOf(chat.kingdomView.chat.inputTxt.gameObject) + "\" ";
				// Whitespace only: this first send must be dropped for being blank.
				h.Do("type " + input + "   ");
				Tap(h, chat.kingdomView.chat.sendButton);
				// Silences the client's player for an hour from server time. Srv needs a value, so
				// the lambda returns 0.
				Srv(h, w => { w.Silence(Me(h), w.Now + 3600); return 0; });
				Assert.True(h.RunUntil(() => PlayerProxy.Instance.IsSilence(), 5));
				h.Do("type " + input + "let me speak");
				Tap(h, chat.kingdomView.chat.sendButton);
				h.Do("wait 1");
				// Neither the blank message nor the message sent while silenced reaches the
				// server.
				Assert.Empty(Srv(h, w => w.KingdomChat.ToList()));
				Assert.True(chat.kingdomView.chat.sendButton.isEnabled, "the send button is given back");
			}
		}

		[Fact]
		public void PrivateReplyIsNotSentWhenBlankOrSilenced()
		{
			using (var h = City())
			{
				var friend = Other(h, "Pen");
				Mail(h, Me(h), GameServer.World.CH_PLAYER, GameServer.World.MSG_PERSONAL, "write back", "o", null, friend);
				Tap(h, OpenMailbox(h).tabMail);
				Tap(h, Row("Pen"));
				var thread = h.Find<PrivateTemplate>();
				var input = "\"" + Player.Host.PathOf(thread.txtContent.gameObject) + "\" ";
				h.Do("type " + input + "  ");
				Tap(h, thread.btnSend);
				// After the blank send the button stays enabled, so the player can still type a
				// real reply.
				Assert.True(thread.btnSend.isEnabled);
				Srv(h, w => { w.Silence(Me(h), w.Now + 3600); return 0; });
				Assert.True(h.RunUntil(() => PlayerProxy.Instance.IsSilence(), 5));
				h.Do("type " + input + "hello?");
				Tap(h, thread.btnSend);
				h.Do("wait 1");
				Assert.True(thread.btnSend.isEnabled, "CANCEL_SEND_MESSAGE gives the button back");
				// The friend's mailbox gets no player-channel mail from either attempt.
				Assert.Empty(Srv(h, w => friend.Mails.Where(x => x.channel == GameServer.World.CH_PLAYER).ToList()));
			}
		}

		[Fact]
		public void AClaimTheServerRefusesShowsItsMessageAndMarksTheRewardTaken()
		{
			using (var h = City())
			{
				var m = Mail(h, Me(h), GameServer.World.CH_SYSTEM, GameServer.World.MSG_NEWS, "A gift", "Gift", new Dictionary<string, int> { { "10001", 2 } });
				Srv(h, w => m.reward_status = 2);   // taken on another device
				OpenMailbox(h);
				Tap(h, Row("Gift"));
				Tap(h, h.Find<NewsListItem>().btnCollect);
				Assert.True(h.RunUntil(() => h.Find<GKAlert>() != null, 5), h.Screen());
				// The alert's text is passed as the failure message, so a mismatch shows what the
				// alert actually said.
				Assert.True(I18n.T("message.reward.collected") == h.Find<GKAlert>().lblContent.text, h.Find<GKAlert>().lblContent.text);
				// The refusal grants nothing, yet the client still records a reward_time and
				// disables the collect button, so the reward shows as taken.
				Assert.False(Srv(h, w => Me(h).Inventory.ContainsKey("10001")));
				Assert.True(MessageProxy.Instance.GetMessageListByType(0, 0).Single(x => x.id == m.id).reward_time > 0);
				Assert.False(h.Find<NewsListItem>().btnCollect.isEnabled);
			}
		}

		[Fact]
		public void WithoutAnAllianceTheAllianceChatAndSharingOpenTheAllianceTutorial()
		{
			using (var h = City())
			{
				var me = Me(h);
				Mail(h, me, GameServer.World.CH_REPORT, GameServer.World.MSG_BATTLE, Battle(me, Other(h, "Foe")));
				ShareTheReport(h);
				// Sharing without an alliance opens the alliance tutorial and closes the mailbox.
				Assert.True(h.RunUntil(() => h.Find<AllianceTutorialView>() != null, 3), h.Screen());
				Assert.Null(h.Find<MessageList>());
				GKFrameManager.Instance.Hide("alliance_tutorial_dialog");
				var chat = OpenChat(h);
				// The alliance tab is found by its localized title and must also open the
				// tutorial, and no alliance chat line is ever written.
				Tap(h, Live<TabButton>().Single(t => t.lblTitle.text == I18n.T("chat.tab.alliance")));
				Assert.True(h.RunUntil(() => h.Find<AllianceTutorialView>() != null, 3), h.Screen());
				Assert.Empty(Srv(h, w => w.AllianceChat.Values.SelectMany(l => l).ToList()));
			}
		}

		[Fact]
		public void MailArrivesOnceAcrossPagesAndRepeatedNotices()
		{
			using (var h = City())
			{
				var me = Me(h);
				GameServer.Mail last = null;
				// 25 news mails plus the welcome make the 26 the client must count.
				Srv(h, w => { for (int i = 0; i < 25; i++) last = w.AddMail(me, GameServer.World.CH_SYSTEM, GameServer.World.MSG_NEWS, "news " + i, "N" + i); return 0; });
				Assert.True(h.RunUntil(() => MessageProxy.Instance.GetMessageCountByViewTab(MessageViewTab.NEWS) == 26, 10));   // with the welcome
				Srv(h, w => { w.Deliver(me, last); me.Mails.Remove(last); return 0; });   // the same notice again
				MessageProxy.Instance.ReloadMessage();   // and a reconnect's reload
				h.Do("wait 2");
				// The repeated notice and the reload leave the count at 26, so a mail id already
				// held is not stored twice.
				Assert.Equal(26, MessageProxy.Instance.GetMessageCountByViewTab(MessageViewTab.NEWS));
				// The stored highest system-mail id equals the newest mail's id.
				Assert.Equal(last.id.ToString(), PlayerPrefs.GetString(MessageProxy.Instance.MessageIdNameInPlayerPrefs("max_id_sys")));
			}
		}

		[Fact]
		public void J83_AChatLinesPortraitOpensThatPlayersProfile()
		{
			using (var h = City())
			{
				var other = Other(h, "Talker");
				Srv(h, w => { w.Chat(GameServer.World.CHAT_KINGDOM, other, "hello", null, w.KingdomChat); return 0; });
				Assert.True(h.RunUntil(() => ChatProxy.Instance.GetMsgCount(ChatProxy.Instance.kingdom) == 1, 5));
				OpenChat(h);
				// Tapping the line's portrait, not its text, opens the speaker's profile, whose
				// title shows the name.
				Tap(h, ChatRow("hello").ico_player);
				Assert.True(h.RunUntil(() => h.Find<PlayerInfoView>() != null, 5), h.Screen());
				Assert.Contains("Talker", h.Label("popbigwindow(Clone)/head/lblTitle"));
			}
		}

		[Fact]
		public void OlderChatLoadsFromTheHistoryWhenTheListEnds()
		{
			using (var h = City())
			{
				var other = Other(h, "Talker");
				// Sends 25 kingdom lines from one player, and the proxy must hold all 25 before
				// the chat opens.
				Srv(h, w => { for (int i = 1; i <= 25; i++) w.Chat(GameServer.World.CHAT_KINGDOM, other, "line " + i, null, w.KingdomChat); return 0; });
				Assert.True(h.RunUntil(() => ChatProxy.Instance.GetMsgCount(ChatProxy.Instance.kingdom) == 25, 5));
				var lv = OpenChat(h).kingdomView.chat.listview;
				Assert.NotNull(ChatRow("line 25"));
				DragToEnd(lv);   // the last row ("load more") asks for the rest when it shows
				Assert.True(h.RunUntil(() => lv.numOfRows(lv) == 25, 10), "the five oldest lines load through 12010\n" + h.Screen());
				DragToEnd(lv);
				Assert.NotNull(ChatRow("line 1["));
			}
		}
	}
}
