/*
 * Walks the client through every alliance screen, from the intro and creation to the member lists,
 * invitations, comments, block list and mass mail. Server state is set directly under the World's
 * lock, and each test then checks that the client view and the server objects agree. Other players
 * exist only on the server, made with no connection by Other, and given alliances through Found.
 * InAlliance creates the alliance with the player as founder and, below leader rank, hands the
 * lead to a "Boss". Home opens the alliance page once its data has loaded. As in the sibling
 * class, the shared static error buffer and log handler feed the failure messages, and the
 * "Engine" collection keeps the tests from running at the same time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ServerPlayer = GameServer.Player;
using World = GameServer.World;
using Alliance = GameServer.Alliance;
using AllianceApply = GameServer.AllianceApply;
using ServerInvite = GameServer.AllianceInvite;
using AllianceCmds = GameServer.AllianceCmds;

namespace Game.Tests
{
	// Alliances (J51-J64): the entry page, create, join/apply, the home page, notice and description, settings,
	// members and applications, leave, invites, comments, block list, rank preview and the alliance mail. Other players
	// live on the server only.
	[Collection("Engine")]
	public class AllianceTests
	{
		/// <summary>
		/// Tap paths used by several tests, kept in one place.
		/// </summary>
		const string HudAllianceButton = "chrome/leftLayout/btnAlliance", CreateButton = "create_alliance(Clone)/btnCreate";

		static World W(GameHarness h) { return h.Server.World; }

		static ServerPlayer Me(GameHarness h)
		{
			// Single requires exactly one connected player; all other players here are created
			// with no connection.
			lock (W(h)) return W(h).Players.Values.Single(p => p.Conn != null);
		}

		static ServerPlayer Other(GameHarness h, string name, long power = 100)
		{
			// The power is set so the new player has a value for lists and searches to show; it
			// defaults to 100.
			lock (W(h))
			{
				ServerPlayer p = W(h).NewPlayer(null, null);
				p.player_name = name;
				p.power = power;
				return p;
			}
		}

		static Alliance Found(GameHarness h, ServerPlayer leader, string name, string tag, int needCheck = 0)
		{
			lock (W(h))
			{
				// need_check is set after creation: 0 lets anyone join, 1 makes players apply, and
				// the join-list test uses 2 for an invitation-only alliance.
				Alliance a = W(h).NewAlliance(leader, name, tag, "en", "1_2_3");
				a.need_check = needCheck;
				return a;
			}
		}

		// The player in an alliance (led by "Boss" unless the rank is 5), as the server and the client both know it; the
		// join-alliance tutorial of the first opening is already seen.
		static Alliance InAlliance(GameHarness h, int rank = Alliance.RANK_LEADER)
		{
			ServerPlayer me = Me(h);
			Alliance a;
			lock (W(h))
			{
				// The player founds the alliance first, which makes them a member in any case.
				a = W(h).NewAlliance(me, "Iron Wolves", "IWF", "en", "1_2_3");
				if (rank != Alliance.RANK_LEADER)
				{
					ServerPlayer boss = W(h).NewPlayer(null, null);
					boss.player_name = "Boss";
					// For a lower rank, Boss joins as leader and takes over leader_id. The
					// player's rank is then set, and Refresh brings the alliance's view of its
					// members up to date.
					W(h).Join(a, boss, Alliance.RANK_LEADER);
					a.leader_id = boss.player_id;
					me.alliance_pos = rank;
					a.Refresh(W(h));
				}
				if (!me.states.Contains(3)) me.states.Add(3);
				me.Conn.Send(new { cmd = 0, payload = new { player_config = me.Config(), alliance = a } });
			}
			// Returns once PlayerProxy reports the alliance and rank; with the default,
			// alliancePos must be the leader's rank.
			Assert.True(h.RunUntil(() => PlayerProxy.Instance.allianceID == a.id && PlayerProxy.Instance.alliancePos == rank, 10));
			return a;
		}

		static T Shown<T>(GameHarness h, float seconds = 10) where T : Component
		{
			T view = null;
			// The found view is kept through the lambda. A timeout reports the type, the captured
			// errors and the screen.
			Assert.True(h.RunUntil(() => (view = h.Find<T>()) != null, seconds), typeof(T).Name + " did not show\n" + Errors + "\n" + h.Screen());
			return view;
		}

		static AllianceDialog Home(GameHarness h)
		{
			h.Do("tap " + HudAllianceButton);
			AllianceDialog d = Shown<AllianceDialog>(h);
			// Also waits for a name in the label, so checks on the page's text see loaded data.
			Assert.True(h.RunUntil(() => d.allianceVO != null && d.allianceVO.Id > 0 && d.lblName.text.Length > 0, 10));
			return d;
		}

		/// <summary>
		/// Shared by every test in the class; City clears it for each new harness.
		/// </summary>
		static readonly System.Text.StringBuilder Errors = new System.Text.StringBuilder();
		/// <summary>
		/// Keeps the log handler, which lives for the whole process, from being added more than
		/// once.
		/// </summary>
		static bool listening;

		static void Wait(GameHarness h, Func<bool> condition, string what)
		{
			// All waits use the same 10-second limit.
			Assert.True(h.RunUntil(condition, 10), what + "\n" + Errors + "\n" + h.Screen());
		}

		static void Confirm(GameHarness h)
		{
			// Waits for the confirmation alert, then accepts it and waits until it has closed.
			Shown<GKAlert>(h);
			Ok(h);
		}

		// The join page's search, until the alliance of that leader is listed.
		static void Search(GameHarness h, string text, string leader)
		{
			h.Do("type searchInput " + text);
			h.Do("tap joinallianceview_content(Clone)/btnSearch");
			// The result is recognised by the "leader: " line of the row for that leader.
			Wait(h, () => h.Screen().Contains("leader: " + leader), "search result");
		}

		static void Ok(GameHarness h)
		{
			// Waits until the alert has gone so later taps reach the view under it.
			h.Do("tap alert(Clone)/btnOk");
			Wait(h, () => h.Find<GKAlert>() == null, "alert closed");
		}

		static GameHarness City()
		{
			GameHarness h = new GameHarness();
			Errors.Clear();
			// Only errors and exceptions are recorded.
			if (!listening) Application.logMessageReceived += (m, st, t) => { if (t == LogType.Exception || t == LogType.Error) Errors.AppendLine(m + "\n" + st); };
			listening = true;
			h.ToCity();
			// The pushes are listened to a moment after the city shows.
			Assert.True(h.RunUntil(() => !MainGame.Instance.IsInvoking("MainSceneLoadedCommandReceiveServerBroadCast"), 10));
			return h;
		}

		[Fact]
		public void J51_TheAllianceButtonShowsTheIntroWithoutAnAlliance()
		{
			using (GameHarness h = City())
			{
				h.Do("tap " + HudAllianceButton);
				AllianceTutorialView intro = Shown<AllianceTutorialView>(h);
				// Checks the create label and the seventh description line, which are filled in
				// after the view opens.
				Wait(h, () => intro.lblCreate.text == I18N("common.create") && intro.lblDescs[6].text == I18N("alliance.join.tutorial.6"), "intro texts");
				h.Do("tap btn_group/btnJoin");
				Shown<JoinAllianceView>(h);
			}
		}

		[Fact]
		public void J52_CreateAnAllianceOpensItsHomePage()
		{
			using (GameHarness h = City())
			{
				// Creation needs castle level 5, as the creation checks test shows.
				CastleLevel(h, 5);
				h.Do("tap " + HudAllianceButton);
				Shown<AllianceTutorialView>(h);
				h.Do("tap btn_group/btnCreate");
				Shown<CreateAlliance>(h);
				h.Do("type txtName Iron Wolves");
				h.Do("type txtTag IWF");
				h.Do("tap " + CreateButton);
				AllianceDialog d = Shown<AllianceDialog>(h);
				// The home page shows the new alliance as "(tag)name".
				Wait(h, () => d.lblName.text == "(IWF)Iron Wolves", "home page name");
				Alliance a = W(h).AllianceOf(Me(h));
				Assert.Equal(Me(h).player_id, a.leader_id);
				Assert.Equal(a.id, PlayerProxy.Instance.allianceID);
				// The creator's rank on the client is 5, the leader's.
				Assert.Equal(5, PlayerProxy.Instance.alliancePos);
			}
		}

		[Fact]
		public void J53_FindAnAllianceApplyCancelAndJoin()
		{
			using (GameHarness h = City())
			{
				Alliance open = Found(h, Other(h, "Wolf"), "Open Gate", "OPN");
				Alliance closed = Found(h, Other(h, "Bear"), "Closed Gate", "CLS", 1);
				h.Do("tap " + HudAllianceButton);
				h.Do("tap btn_group/btnJoin");
				Shown<JoinAllianceView>(h);
				Search(h, "Closed", "Bear");
				TapJoin(h, "[CLS]Closed Gate");
				// The client lists the application under the alliance id as a string key.
				Wait(h, () => AllianceProxy.Instance.AppliedDictionary.ContainsKey(closed.id.ToString()), "applied");
				// Because need_check is 1, the player is only listed as an applicant, not made a
				// member.
				Assert.Equal(new[] { Me(h).player_id }, closed.Applicants);
				Wait(h, () => h.Screen().Contains("label=\"" + I18N("common.cancel") + "\""), "cancel shown");
				// The same join button now cancels the application.
				TapJoin(h, "[CLS]Closed Gate");
				Wait(h, () => AllianceProxy.Instance.AppliedDictionary.Count == 0, "cancelled");
				// Refresh returns the alliance, so its applicants can be checked in one
				// expression.
				Assert.Empty(closed.Refresh(W(h)).Applicants);

				Search(h, "Open", "Wolf");
				TapJoin(h, "[OPN]Open Gate");
				Wait(h, () => PlayerProxy.Instance.allianceID == open.id, "joined");
				// With need_check 0, the join makes the player a member at once and opens the home
				// page.
				Assert.Contains(Me(h).player_id, open.Members);
				Shown<AllianceDialog>(h);
				h.NoErrors();
			}
		}

		[Fact]
		public void J54_TheHomePageShowsTheAlliance()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, 3);
				lock (W(h)) { a.notice = "Gather at dawn"; a.desc = "We hold the river"; }
				AllianceDialog d = Home(h);
				Wait(h, () => d.lblNotice.text == "Gather at dawn", "notice");
				Assert.Equal("(IWF)Iron Wolves", d.lblName.text);
				Assert.Equal("Boss", d.lblLeader.text);
				// Two members: the player and Boss.
				Assert.Equal("2", d.lblMembers.text);
				Assert.Equal("We hold the river", d.pageThree.input.value);
				Assert.True(d.pageOne.gameObject.activeSelf);
				// Rank 3 cannot edit the notice, so its button is hidden.
				Assert.False(d.btnEditNotice.gameObject.activeSelf);
				// The feed's first line is formatted with the leader's name.
				Wait(h, () => h.Screen().Contains(string.Format(I18N("alliance.dynamic1"), "Boss")), "the feed's line");
			}
		}

		[Fact]
		public void J55_AnOfficerEditsTheNoticeAndTheDescription()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, Alliance.RANK_R4);
				AllianceDialog d = Home(h);
				h.Do("tap btnEditNotice");
				Shown<SendMessage>(h);
				h.Do("type txtInput Rally at noon");
				h.Do("tap btnSend");
				Wait(h, () => d.lblNotice.text == "Rally at noon", "notice shown");
				Assert.Equal("Rally at noon", a.notice);
				// The description has no send button: typing alone must save it on both server and
				// client.
				h.Do("type pageThree/input Shields up");
				Wait(h, () => a.desc == "Shields up" && AllianceProxy.Instance.alliance.desc == "Shields up", "description saved");
			}
		}

		[Fact]
		public void J56_TheLeaderChangesNameTagAndRecruitment()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer me = Me(h);
				// Gold is pushed through the resource payload, since the client checks its own
				// copy before allowing a rename.
				lock (W(h)) { me.gold = 2000; me.Conn.Send(new { cmd = 0, payload = new { player_resource = me.Resource() } }); }
				Wait(h, () => PlayerProxy.Instance.HasEnoughGold(2000, false), "gold");
				int gold = me.gold;
				Home(h);
				h.Do("tap pageTwo/btnSettings");
				Shown<AllianceSettings>(h);
				h.Do("type txtAllianceName Stone Wolves");
				h.Do("tap btnChangeName");
				Wait(h, () => a.name == "Stone Wolves", "renamed");
				// The rename costs exactly AllianceCmds.NAME_GOLD.
				Assert.Equal(gold - AllianceCmds.NAME_GOLD, Me(h).gold);
				h.Do("type txtAllianceTag STW");
				h.Do("tap btnChangeTag");
				Wait(h, () => a.tag == "STW" && AllianceProxy.Instance.alliance.tag == "STW", "retagged");
				// The "on" box switches recruitment to applications, which is need_check 1 on the
				// server.
				h.Do("tap cbxon");
				Wait(h, () => a.need_check == 1 && AllianceProxy.Instance.alliance.recruitment, "recruitment by application");
				h.Do("tap langs/fr");
				Wait(h, () => a.language == "fr" && AllianceProxy.Instance.alliance.Language == "fr", "language");
			}
		}

		[Fact]
		public void J57_TheLeaderAcceptsAnApplicantAndManagesRanks()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				ServerPlayer bob = Other(h, "Bob");
				// The application is added straight to the world's list, as if Bob had applied.
				lock (W(h)) W(h).Applies.Add(new AllianceApply { id = W(h).NextId(), alliance_id = a.id, player_id = bob.player_id, apply_time = W(h).Now });
				Home(h);
				h.Do("tap btnMembers");
				AllianceMembersView view = Shown<AllianceMembersView>(h);
				// The new-applicant group lists Bob before anyone is accepted.
				Wait(h, () => view.rankNew.members != null && view.rankNew.members.Count == 1, "application listed");
				h.Do("tap rankNew/titleSprite");
				h.Do("tap rankNew/grid/0/menuButton");
				h.Do("tap btnAccept");
				Wait(h, () => bob.alliance_id == a.id, "accepted");
				// The rank groups run from highest to lowest: ranks[4] holds rank 1, ranks[3] rank
				// 2 and ranks[2] rank 3.
				Wait(h, () => view.ranks[4].members != null && view.ranks[4].members.Any(m => m.id == bob.player_id), "bob at rank 1");
				// Promote and kick are called on the view directly and then confirmed in the
				// alert.
				view.OnPromoteAllianceMember(view.ranks[4].members.First(m => m.id == bob.player_id));
				Confirm(h);
				Wait(h, () => bob.alliance_pos == 2, "promoted");
				Wait(h, () => view.ranks[3].members.Any(m => m.id == bob.player_id), "bob at rank 2");
				view.OnKickAllianceMember(view.ranks[3].members.First(m => m.id == bob.player_id));
				Confirm(h);
				Wait(h, () => bob.alliance_id == 0, "kicked");
				Assert.DoesNotContain(bob.player_id, a.Members);
				// The kicked player receives an alliance mail.
				Assert.Contains(bob.Mails, m => m.type == World.MAIL_ALLIANCE);
			}
		}

		[Fact]
		public void J58_LeavingTheAllianceClearsIt()
		{
			using (GameHarness h = City())
			{
				// Rank 2 is a plain member, so leaving needs only the confirmation.
				Alliance a = InAlliance(h, 2);
				Home(h);
				h.Do("tap pageTwo/btnQuit");
				Confirm(h);
				Wait(h, () => PlayerProxy.Instance.allianceID <= 0, "left");
				Assert.DoesNotContain(Me(h).player_id, a.Members);
				// Leaving also closes the home page.
				Wait(h, () => h.Find<AllianceDialog>() == null, "home page closed");
			}
		}

		[Fact]
		public void J59_AnOfficerInvitesAPlayer()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, Alliance.RANK_R4);
				ServerPlayer cat = Other(h, "Catnip");
				Home(h);
				h.Do("tap pageTwo/btnInvites");
				Shown<AllianceInvites>(h);
				h.Do("type txtAllianceName Catnip");
				h.Do("tap alliance_invites(Clone)/btnSearch");
				Wait(h, () => h.Screen().Contains("lblName label=\"Catnip\""), "player found");
				h.Do("tap left/btnInvite");
				// The server records the invite by invited player and alliance.
				Wait(h, () => W(h).Invites.Any(i => i.invited_id == cat.player_id && i.alliance_id == a.id), "invited");
				// The invite also arrives as an alliance mail with status 0.
				Assert.Contains(cat.Mails, m => m.type == World.MAIL_ALLIANCE && m.status == 0);
			}
		}

		[Fact]
		public void J60_AcceptingAnInvitationFromTheMailJoins()
		{
			using (GameHarness h = City())
			{
				ServerPlayer boss = Other(h, "Boss");
				Alliance a = Found(h, boss, "River Kin", "RVK", 1);
				lock (W(h))
				{
					// The invite and its mail are made together; the invite keeps the mail's id so
					// the two stay linked.
					ServerInvite inv = new ServerInvite { id = W(h).NextId(), alliance_id = a.id, invited_id = Me(h).player_id, send_id = boss.player_id, send_time = W(h).Now };
					W(h).Invites.Add(inv);
					inv.MailId = W(h).AllianceMail(Me(h), boss, a, World.INVITE_TYPE, inv.id).id;
				}
				h.Do("tap chrome/leftLayout/btnMail");
				Shown<MessageList>(h);
				// alliance mail is listed under News (the first tab)
				MessageListItem row = null;
				// Skips the welcome mail every new player has, so the other active row is the
				// invitation.
				Wait(h, () => (row = UnityEngine.Object.FindObjectsOfType<MessageListItem>().FirstOrDefault(i => i.gameObject.activeInHierarchy && i.lblTitle.text != "Welcome, my lord")) != null, "invitation listed");
				Player.Host.Tap(row.gameObject);
				Wait(h, () => h.Screen().Contains("btnAccept"), "invitation shown");
				h.Do("tap btnGroup/btnAccept");
				Wait(h, () => PlayerProxy.Instance.allianceID == a.id, "joined by invitation");
				Assert.Contains(Me(h).player_id, a.Members);
				// Once answered, no alliance list item may still show its accept label.
				Wait(h, () => !EngineLoop.AllObjects().Any(o => o.activeInHierarchy && o.GetComponent<AllianceListItem>() != null && o.GetComponent<AllianceListItem>().lblAccept.gameObject.activeInHierarchy), "answered: no buttons");
				h.Do("tap closeButton");
				h.Do("tap chrome/leftLayout/btnAlliance");
				Shown<AllianceDialog>(h);
				h.NoErrors();
			}
		}

		[Fact]
		public void J61_PostACommentAndBlockItsAuthor()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, Alliance.RANK_R4);
				ServerPlayer troll = Other(h, "Troll");
				// Troll's comment is added directly on the server.
				lock (W(h)) a.CommentList.Add(new GameServer.AllianceComment { id = W(h).NextId(), allianceid = a.id, playerid = troll.player_id, playername = "Troll", content = "boo", sendtime = W(h).Now });
				Home(h);
				h.Do("tap btnComments");
				AllianceCommentView view = Shown<AllianceCommentView>(h);
				Wait(h, () => view.Data.Count == 1, "comment listed");
				h.Do("tap postButton");
				Shown<SendMessage>(h);
				h.Do("type txtInput Welcome all");
				h.Do("tap btnSend");
				// The new comment is listed first.
				Wait(h, () => view.Data.Count == 2 && view.Data[0].content == "Welcome all", "comment posted");
				Assert.Equal(2, a.CommentList.Count);
				AllianceCommentViewCell cell = EngineLoop.AllObjects().Select(g => g.GetComponent<AllianceCommentViewCell>()).First(c => c != null && c.gameObject.activeInHierarchy && c.lblUserName.text == "Troll");
				// The drag to the left reveals the row's block button; the wait lets the slide
				// finish before the tap.
				Player.Host.Drag(cell.gameObject, new Vector2(-200, 0));
				h.Do("wait 1");
				Player.Host.Tap(cell.btnBlack.gameObject);
				// Blocking stores the author's player id in the alliance's Blocked list.
				Wait(h, () => a.Blocked.Contains(troll.player_id), "author blocked");
			}
		}

		// A lord with no alliance writes in another alliance's guest book (16041): the comment shows with his avatar.
		[Fact]
		public void J61_ALordWithNoAllianceWritesInAnotherGuestBook()
		{
			using (GameHarness h = City())
			{
				Alliance open = Found(h, Other(h, "Wolf"), "Open Gate", "OPN");
				h.Do("tap " + HudAllianceButton);
				h.Do("tap btn_group/btnJoin");
				Shown<JoinAllianceView>(h);
				Search(h, "Open", "Wolf");
				h.Do("wait 1");
				// Tapping the row itself, not its Join button, opens the alliance's page as a
				// visitor.
				Player.Host.Tap(UnityEngine.Object.FindObjectsOfType<JoinAllianceItem>().Last(i => i.gameObject.activeInHierarchy && i.nameLabel.text == "[OPN]Open Gate").gameObject);
				Shown<AllianceDialog>(h);
				Wait(h, () => Player.Host.Find("btnComments") != null, "the guest book's button");
				h.Do("tap btnComments");
				AllianceCommentView view = Shown<AllianceCommentView>(h);
				h.Do("wait 1");   // the (empty) guest book has loaded
				h.Do("tap postButton");
				Shown<SendMessage>(h);
				h.Do("type txtInput Hello neighbours");
				h.Do("tap btnSend");
				Wait(h, () => view.Data.Count == 1 && view.Data[0].content == "Hello neighbours", "comment posted");
				// The comment's row carries the player's name as the author.
				Wait(h, () => h.Screen().Contains("label=\"" + Me(h).player_name + "\""), "the comment's row");
				h.NoErrors();
			}
		}

		[Fact]
		public void J62_TheBlockListShowsAndUnblocks()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, Alliance.RANK_R4);
				ServerPlayer troll = Other(h, "Troll");
				Alliance rival = Found(h, Other(h, "Rex"), "Rivals", "RIV");
				// Blocked holds player ids and alliance ids in one list; the view splits them into
				// two groups.
				lock (W(h)) { a.Blocked.Add(troll.player_id); a.Blocked.Add(rival.id); }
				Home(h);
				h.Do("tap pageTwo/btnBlock");
				AllianceBlockList view = Shown<AllianceBlockList>(h);
				// ranks[0] is the players group and ranks[1] the alliances group.
				Wait(h, () => view.ranks[0].PlayerList != null && view.ranks[0].PlayerList.Count == 1 && view.ranks[1].AllianceList.Count == 1, "block list");
				h.Do("tap players/titleSprite");   // the group opens on its rows
				Wait(h, () => h.Screen().Contains("UpName label=\"Troll\""), "the blocked row");
				// Tapping a blocked player's row unblocks them.
				h.Do("tap players/grid/0");
				Wait(h, () => view.ranks[0].PlayerList.Count == 0, "unblocked");
				h.NoErrors();
				// Only the blocked alliance's id remains.
				Assert.Equal(new long[] { rival.id }, a.Blocked);
			}
		}

		[Fact]
		public void J63_TheRankPreviewShowsTheRights()
		{
			using (GameHarness h = City())
			{
				// Even the lowest rank may open the preview.
				InAlliance(h, Alliance.RANK_NEW);
				Home(h);
				h.Do("tap pageTwo/btnRank");
				AllianceRankPreview view = Shown<AllianceRankPreview>(h);
				// The labels are filled once the rights data has arrived.
				Wait(h, () => view.lblKickMembers.text.Length > 0, "rights labels");
				h.NoErrors();
			}
		}

		[Fact]
		public void J64_AnOfficerMailsTheWholeAlliance()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, Alliance.RANK_R4);
				// The leader is another alliance member, so the mass mail must reach him.
				ServerPlayer boss = W(h).Find(a.leader_id);
				Home(h);
				h.Do("tap btnMassMessage");
				Shown<SendMessage>(h);
				h.Do("type txtInput March at dusk");
				h.Do("tap btnSend");
				Wait(h, () => boss.Mails.Any(m => m.channel == World.CH_ALLIANCE_ALL), "mail delivered");
				// Mail content is stored as Base64 of UTF-8 text, so it is decoded before the
				// check.
				Assert.Contains("March at dusk", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(boss.Mails.Last().content)));
			}
		}

		// CreateAlliance: below castle level 5 the button stays disabled with the warning; bad names and tags are
		// refused before sending; a name the server already knows comes back as its alert.
		[Fact]
		public void CreateChecksCastleNameTagAndShowsTheServersRefusal()
		{
			using (GameHarness h = City())
			{
				// An existing "Iron Wolves" lets the server refuse that name later.
				Found(h, Other(h, "Wolf"), "Iron Wolves", "IWF");
				h.Do("tap " + HudAllianceButton);
				h.Do("tap btn_group/btnCreate");
				CreateAlliance form = Shown<CreateAlliance>(h);
				Assert.True(form.lblWarning.gameObject.activeSelf);
				// At the starting castle level, the warning shows and the button is disabled.
				Assert.False(form.btnCreate.isEnabled);
				CastleLevel(h, 5);
				Wait(h, () => form.btnCreate.isEnabled && !form.lblWarning.gameObject.activeSelf, "create enabled at level 5");
				h.Do("type txtName Stone Bears");
				// The two-letter tag is refused by the client's length rule before anything is
				// sent.
				h.Do("type txtTag SB");
				h.Do("tap " + CreateButton);
				Assert.Equal(I18N("alert.notice.alliance.tag.len.rules"), Shown<GKAlert>(h).lblContent.text);
				Ok(h);
				h.Do("type txtName Iron Wolves");
				// A valid tag with the taken name passes the client checks, so the refusal must
				// come from the server.
				h.Do("type txtTag SBR");
				h.Do("tap " + CreateButton);
				Wait(h, () => h.Find<GKAlert>() != null && h.Find<GKAlert>().lblContent.text == "That alliance name is taken.", "server refusal shown");
				Assert.Equal(0, Me(h).alliance_id);
				// Only Wolf's alliance exists, so the refused creation left nothing behind.
				Assert.Single(W(h).Alliances);
			}
		}

		// The join list: a search under 3 characters is refused before sending; joining an invitation-only alliance
		// shows the server's refusal and leaves the player outside.
		[Fact]
		public void TheJoinListRefusesShortSearchesAndInvitationOnlyAlliances()
		{
			using (GameHarness h = City())
			{
				Alliance closed = Found(h, Other(h, "Bear"), "Closed Gate", "CLS", 2);
				h.Do("tap " + HudAllianceButton);
				h.Do("tap btn_group/btnJoin");
				Shown<JoinAllianceView>(h);
				// With no search, the join list already shows the alliance.
				Wait(h, () => h.Screen().Contains("leader: Bear"), "listed");
				// Two characters are below the three the client requires.
				h.Do("type searchInput Cl");
				h.Do("tap joinallianceview_content(Clone)/btnSearch");
				Assert.Equal(I18N("alert.notice.alliance.search.range"), Shown<GKAlert>(h).lblContent.text);
				Ok(h);
				// need_check 2 makes the alliance invitation-only, so the join is refused.
				h.Do("tap JoinAllianceItem(Clone)/btnJoin");
				Wait(h, () => h.Find<GKAlert>() != null && h.Find<GKAlert>().lblContent.text == I18N("alert.notice.alliance.invite.only"), "refusal shown");
				Assert.True(PlayerProxy.Instance.allianceID <= 0);
				Assert.DoesNotContain(Me(h).player_id, closed.Members);
			}
		}

		// Another alliance's page offers "apply" when it checks applications, and "cancel application" once applied.
		[Fact]
		public void AnotherAlliancesPageAppliesAndCancels()
		{
			using (GameHarness h = City())
			{
				Alliance closed = Found(h, Other(h, "Bear"), "Closed Gate", "CLS", 1);
				h.Do("tap " + HudAllianceButton);
				h.Do("tap btn_group/btnJoin");
				Shown<JoinAllianceView>(h);
				Wait(h, () => h.Screen().Contains("leader: Bear"), "listed");
				h.Do("tap JoinAllianceItem(Clone)");
				AllianceDialog d = Shown<AllianceDialog>(h);
				// The page shown must be the closed alliance's, with its join button visible.
				Wait(h, () => d.allianceVO != null && d.allianceVO.Id == closed.id && d.btnJoin.gameObject.activeSelf, "join button");
				// Because the alliance checks applications, the button reads "apply".
				Assert.Equal(I18N("common.apply"), d.lblJoin.text);
				// The member-only second page is hidden for an outsider.
				Assert.False(d.pageTwo.gameObject.activeSelf);
				h.Do("tap alliance_dialog(Clone)/btnJoin");
				Wait(h, () => closed.Refresh(W(h)).Applicants.Contains(Me(h).player_id), "applied");
			}
		}

		// Leaving: a leader with members is stopped before sending; an empty notice and an over-long description are
		// refused by the client.
		[Fact]
		public void TheClientRefusesLeaderLeavingEmptyNoticeAndLongDescription()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h);
				lock (W(h)) W(h).Join(a, Other(h, "Bob"));
				Home(h);
				// Waits until the client also counts Bob, since the leave check reads that count.
				Wait(h, () => AllianceProxy.Instance.alliance.MemberCount == 2, "two members");
				h.Do("tap pageTwo/btnQuit");
				// A leader with members is asked to disband instead and stays in the alliance.
				Assert.Equal(I18N("alert.notice.alliance.disband"), Shown<GKAlert>(h).lblContent.text);
				Ok(h);
				Assert.Contains(Me(h).player_id, a.Members);
				h.Do("tap btnEditNotice");
				Shown<SendMessage>(h);
				// Types an empty notice.
				h.Do("type txtInput ");
				h.Do("tap btnSend");
				Assert.Equal(I18N("alliance.notice.empty"), Shown<GKAlert>(h).lblContent.text);
				Ok(h);
				// Nine lines go over the client's limit, so the description stays empty on the
				// server.
				h.Do("type pageThree/input 1\n2\n3\n4\n5\n6\n7\n8\n9");
				Assert.Equal(I18N("alert.notice.alliance.desc.limit"), Shown<GKAlert>(h).lblContent.text);
				Assert.Equal("", a.desc);
			}
		}

		// A kick pushed by the server clears the alliance and closes its page; the server takes the member out.
		[Fact]
		public void BeingKickedClosesTheHomePage()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, 2);
				Home(h);
				ServerPlayer boss = W(h).Find(a.leader_id), me = Me(h);
				lock (W(h))
				{
					// The server removes the player as a kick, and the push then carries both the
					// new config and the kick notice.
					W(h).Leave(a, me, World.NEWS_KICK);
					me.Conn.Send(new { cmd = 0, payload = new { player_config = me.Config(), notice = new { id = World.NOTICE_KICK.ToString(), type = World.NOTICE_REFRESH } } });
				}
				Wait(h, () => PlayerProxy.Instance.allianceID <= 0 && h.Find<AllianceDialog>() == null, "home page closed");
				// The client's alliance data is reset to an empty alliance with Id 0.
				Assert.Equal(0, AllianceProxy.Instance.alliance.Id);
			}
		}

		// The member menu follows the viewer's rank: an officer (R4) may kick a rank 3 member but not promote them.
		[Fact]
		public void AnOfficersMenuKicksButDoesNotPromoteRankThree()
		{
			using (GameHarness h = City())
			{
				Alliance a = InAlliance(h, Alliance.RANK_R4);
				ServerPlayer bob = Other(h, "Bob");
				// Bob joins at rank 3, below the viewing officer.
				lock (W(h)) W(h).Join(a, bob, 3);
				Home(h);
				h.Do("tap btnMembers");
				AllianceMembersView view = Shown<AllianceMembersView>(h);
				Wait(h, () => view.ranks[2].members != null && view.ranks[2].members.Count == 1, "rank 3 listed");
				h.Do("tap rank3/titleSprite");
				// The rank 3 group's first grid child is Bob's row, once the group is open.
				AllianceMembersItem item = view.ranks[2].grid.transform.FindChild("0").GetComponent<AllianceMembersItem>();
				// Opens the member menu directly with the argument 4.
				item.showMenu(4);
				Assert.True(item.allianceMemeberEditPage.btnKick.gameObject.activeSelf);
				Assert.False(item.allianceMemeberEditPage.btnPromote.gameObject.activeSelf);
				Assert.True(item.allianceMemeberEditPage.btnDemote.gameObject.activeSelf);
			}
		}

		static string I18N(string key) { return SELSAVIO.I18N.I18n.T(key); }

		// Taps Join on the row the player sees showing the alliance (rows the list no longer shows may linger out of view).
		static void TapJoin(GameHarness h, string alliance)
		{
			h.Do("wait 1");   // the typed search and the button's each bring a list: the row is tapped once both are in
			JoinAllianceItem row = UnityEngine.Object.FindObjectsOfType<JoinAllianceItem>().Last(i => i.gameObject.activeInHierarchy && i.nameLabel.text == alliance);
			// The tap goes to the join label's parent object, the one that reacts to taps.
			Player.Host.Tap(row.lblJoin.transform.parent.gameObject);
		}

		static void CastleLevel(GameHarness h, int level)
		{
			ServerPlayer me = Me(h);
			lock (W(h))
			{
				// The castle is the building with type_id 1. The client must then report the same
				// level through getCastleBuilding.
				GameServer.Building castle = me.City.Buildings.First(b => b.type_id == 1);
				castle.level = level;
				me.Conn.Send(new { cmd = 0, payload = new { building = castle } });
			}
			Assert.True(h.RunUntil(() => CityProxy.Instance.City.getCastleBuilding().level == level, 10));
		}
	}
}
