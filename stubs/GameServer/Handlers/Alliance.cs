// Stand-in game server: alliances (16001, 16003-16015, 16020-16024, 16030-16031, 16040-16042, 16050, 16105), the alliance block list (13145) and player search (13103).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameServer
{
	public static class AllianceCmds
	{
		public const int PAGE = 10, COMMENT_PAGE = 10, NAME_GOLD = 500, TAG_GOLD = 200, BADGE_GOLD = 1000, COMMENT_MAX = 200;

		/// <summary>The player's own alliance, given by alliance_id, where the player holds at least the rank.</summary>
		static Alliance Own(Req r, int rank = 1, string key = "alliance_id")
		{
			Alliance a = r.World.AllianceOf(r.Player);
			if (a == null || (r.Args[key] != null && r.Long(key) != a.id)) throw new GameError(r.Cmd, "alert.notice.alliance.not.member");
			if (r.Player.alliance_pos < rank) throw new GameError(r.Cmd, "alert.notice.alliance.no.right");
			return a;
		}

		static Alliance ById(Req r, long id)
		{
			Alliance a;
			if (!r.World.Alliances.TryGetValue(id, out a)) throw new GameError(r.Cmd, "alert.notice.alliance.not.exist");
			return a;
		}

		/// <summary>A member of the alliance other than the player, below the player's rank.</summary>
		static Player Member(Req r, Alliance a, string key = "target_id")
		{
			Player t = r.World.Find(r.Int(key));
			if (t == null || t.alliance_id != a.id || t == r.Player) throw new GameError(r.Cmd, "alert.notice.alliance.not.member");
			if (t.alliance_pos >= r.Player.alliance_pos) throw new GameError(r.Cmd, "alert.notice.alliance.no.right");
			return t;
		}

		static void CheckName(Req r, string name, long self = 0)
		{
			if (name.Length < 3 || name.Length > 20 || !Regex.IsMatch(name, "^[A-Za-z0-9 ]+$")) throw new GameError(r.Cmd, "alliance.name.rules");
			if (r.World.Alliances.Values.Any(x => x.id != self && string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase))) throw new GameError(r.Cmd, "alert.notice.alliance.name.exist");
		}

		static void CheckTag(Req r, string tag, long self = 0)
		{
			if (!Regex.IsMatch(tag, "^[A-Za-z0-9]{3}$")) throw new GameError(r.Cmd, "alert.notice.alliance.tag.name.rules");
			if (r.World.Alliances.Values.Any(x => x.id != self && string.Equals(x.tag, tag, StringComparison.OrdinalIgnoreCase))) throw new GameError(r.Cmd, "alert.notice.alliance.tag.exist");
		}

		static void Pay(Req r, int gold)
		{
			if (r.Player.gold < gold) throw new GameError(r.Cmd, "alert.notice.gold.notenough");
			r.Player.gold -= gold;
		}

		/// <summary>AllianceChangeVO: the alliance after a change, shown to the other members too.</summary>
		static object Changed(Req r, Alliance a)
		{
			a.Refresh(r.World);
			r.World.PushMembers(a, r.Player, World.NOTICE_MEMBER);
			return new { alliance = a, player_resource = r.Player.Resource() };
		}

		static object MemberVO(Player p, World w)
		{
			return new { id = p.player_id, name = p.player_name, p.avatar, p.power, p.alliance_id, p.alliance_pos, last_update = p.Conn != null ? w.Now : p.stamina_update, online_flag = p.Conn != null ? 1 : 0 };
		}

		/// <summary>Push 0 to one player with its new config (and its alliance, or a notice).</summary>
		static void PushConfig(Req r, Player p, object notice = null)
		{
			Alliance a = r.World.AllianceOf(p);
			if (p.Conn != null) p.Conn.Send(new { cmd = 0, payload = new { player_config = p.Config(), alliance = a, notice } });
		}

		[Cmd(16001)] static object Recommend(Req r)
		{
			string s = r.Str("search").Trim();
			var found = r.World.Alliances.Values
				.Where(a => s.Length == 0 || a.name.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 || string.Equals(a.tag, s, StringComparison.OrdinalIgnoreCase))
				.Where(a => a.id != r.Player.alliance_id)
				.Select(a => a.Refresh(r.World)).OrderByDescending(a => a.alliance_power).ThenBy(a => a.id).ToList();
			return new { count = found.Count, list = found.Skip((Math.Max(1, r.Int("page", 1)) - 1) * PAGE).Take(PAGE).ToList() };
		}

		[Cmd(16003)] static object Create(Req r)
		{
			Player p = r.Player;
			if (p.alliance_id > 0) throw new GameError(r.Cmd, "alert.notice.alliance.already.in");
			Building castle = p.City.Buildings.FirstOrDefault(b => b.type_id == 1);
			if (castle == null || castle.level < World.NEED_CREATE_LEVEL) throw new GameError(r.Cmd, "dialogs.createalliance.tip");
			string name = r.Str("name").Trim(), tag = r.Str("tag").Trim();
			CheckName(r, name);
			CheckTag(r, tag);
			Alliance a = r.World.NewAlliance(p, name, tag, r.Str("lang", "en"), r.Str("icon"));
			return new { alliance = a, player_config = p.Config() };
		}

		[Cmd(16004)] static object ChangeName(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_LEADER);
			string name = r.Str("name").Trim();
			CheckName(r, name, a.id);
			Pay(r, NAME_GOLD);
			a.name = name;
			return Changed(r, a);
		}

		[Cmd(16005)] static object ChangeTag(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_LEADER);
			string tag = r.Str("tag").Trim();
			CheckTag(r, tag, a.id);
			Pay(r, TAG_GOLD);
			a.tag = tag;
			return Changed(r, a);
		}

		[Cmd(16006)] static object ChangeBadge(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_LEADER);
			if (r.Str("icon").Length == 0) throw new GameError(r.Cmd, "alert.notice.alliance.badge");
			Pay(r, BADGE_GOLD);
			a.icon = r.Str("icon");
			return Changed(r, a);
		}

		/// <summary>Recruitment: status 0 open (join at once), 1 by application.</summary>
		[Cmd(16007)] static object ChangeRecruitment(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_LEADER);
			int s = r.Int("status");
			if (s < 0 || s > 2) throw new GameError(r.Cmd, "alert.notice.alliance.status");
			a.need_check = s;
			return Changed(r, a);
		}

		[Cmd(16008)] static object ChangeDesc(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4);
			string desc = r.Str("desc");
			if (desc.Trim().Length == 0) throw new GameError(r.Cmd, "alliance.desc.empty");
			a.desc = desc;
			return Changed(r, a);
		}

		[Cmd(16009)] static object ChangeLanguage(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_LEADER);
			if (r.Str("lang").Length == 0) throw new GameError(r.Cmd, "alert.notice.alliance.language");
			a.language = r.Str("lang");
			return Changed(r, a);
		}

		[Cmd(16050)] static object EditNotice(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4);
			string notice = r.Str("notice");
			if (notice.Trim().Length == 0) throw new GameError(r.Cmd, "alliance.notice.empty");
			if (notice.Length > 125) throw new GameError(r.Cmd, "alert.notice.alliance.notice.long");
			a.notice = notice;
			a.Refresh(r.World);
			r.World.PushMembers(a, r.Player, World.NOTICE_MEMBER);
			return new { alliance = a, apply_count = a.Applicants.Count, comment_count = a.Comments };
		}

		[Cmd(16010)] static object Members(Req r)
		{
			Alliance a = ById(r, r.Long("alliance_id"));
			return new { list = a.MemberPlayers(r.World).Select(p => MemberVO(p, r.World)).ToList() };
		}

		[Cmd(16011)] static object Kick(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4);
			Player t = Member(r, a);
			r.World.Leave(a, t, World.NEWS_KICK);
			r.World.AllianceMail(t, r.Player, a, World.KICK_OUT_TYPE);
			PushConfig(r, t, new { id = World.NOTICE_KICK.ToString(), type = World.NOTICE_REFRESH, args = new Dictionary<string, object>() });
			return new { alliance = a };
		}

		[Cmd(16012)] static object Promote(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4);
			Player t = Member(r, a);
			if (t.alliance_pos + 1 >= r.Player.alliance_pos) throw new GameError(r.Cmd, "alert.notice.alliance.no.right");
			t.alliance_pos++;
			PushConfig(r, t);
			return new { alliance = a.Refresh(r.World) };
		}

		[Cmd(16013)] static object Demote(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4);
			Player t = Member(r, a);
			if (t.alliance_pos <= Alliance.RANK_NEW) throw new GameError(r.Cmd, "alert.notice.alliance.no.right");
			t.alliance_pos--;
			PushConfig(r, t);
			r.World.AllianceNews(a, World.NEWS_DEMOTE + "," + t.player_name + "," + (t.alliance_pos + 1) + "," + t.alliance_pos);
			return new { alliance = a.Refresh(r.World) };
		}

		/// <summary>Leave; the leader may only leave (disband) as the last member.</summary>
		[Cmd(16014)] static object Quit(Req r)
		{
			Alliance a = Own(r);
			if (r.Player.alliance_pos == Alliance.RANK_LEADER && a.Members.Count > 1) throw new GameError(r.Cmd, "alert.notice.alliance.disband");
			r.World.Leave(a, r.Player, World.NEWS_LEAVE);
			return new { alliance = a };
		}

		[Cmd(16015)] static object Transfer(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_LEADER);
			Player t = Member(r, a, "to_id");
			t.alliance_pos = Alliance.RANK_LEADER;
			r.Player.alliance_pos = Alliance.RANK_R4;
			a.leader_id = t.player_id;
			a.Refresh(r.World);
			PushConfig(r, t);
			return new { alliance = a, player_config = r.Player.Config() };
		}

		static object ApplyVO(World w, AllianceApply x)
		{
			Player p = w.Find(x.player_id);
			return new { x.id, name = p.player_name, p.avatar, p.power, x.alliance_id, alliance_pos = 0, last_update = p.stamina_update, online_flag = p.Conn != null ? 1 : 0, x.player_id, x.apply_time, x.reply_id, x.reply_time, x.status };
		}

		[Cmd(16020)] static object Applications(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4);
			return new { list = r.World.Applies.Where(x => x.alliance_id == a.id && x.status == 0 && r.World.Find(x.player_id) != null).Select(x => ApplyVO(r.World, x)).ToList() };
		}

		/// <summary>Join an open alliance at once, or apply to one that checks applications.</summary>
		[Cmd(16021)] static object Join(Req r)
		{
			Player p = r.Player;
			Alliance a = ById(r, r.Long("alliance_id"));
			if (p.alliance_id > 0) throw new GameError(r.Cmd, "alert.notice.alliance.already.in");
			if (a.Members.Count >= r.World.MaxMembers) throw new GameError(r.Cmd, "alert.notice.alliance.full");
			if (a.need_check == 2) throw new GameError(r.Cmd, "alert.notice.alliance.invite.only");
			if (a.need_check == 1)
			{
				if (!r.World.Applies.Any(x => x.alliance_id == a.id && x.player_id == p.player_id && x.status == 0))
					r.World.Applies.Add(new AllianceApply { id = r.World.NextId(), alliance_id = a.id, player_id = p.player_id, apply_time = r.Now });
				a.Refresh(r.World);
				r.World.PushMembers(a, null, World.NOTICE_MEMBER);
				return new { need_check = 1, alliance = (object)null, player_config = p.Config() };
			}
			r.World.Join(a, p);
			return new { need_check = 0, alliance = a, player_config = p.Config() };
		}

		/// <summary>status 1 accepts (the applicant joins), 2 rejects (the applicant gets a mail).</summary>
		[Cmd(16022)] static object ReplyApply(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4);
			AllianceApply x = r.World.Applies.FirstOrDefault(y => y.id == r.Long("apply_id") && y.alliance_id == a.id);
			if (x == null || x.status != 0) throw new GameError(r.Cmd, "alert.notice.alliance.apply.gone");
			Player p = r.World.Find(x.player_id);
			int status = r.Int("status");
			if (status == 1)
			{
				if (p.alliance_id > 0) throw new GameError(r.Cmd, "alert.notice.alliance.already.in");
				if (a.Members.Count >= r.World.MaxMembers) throw new GameError(r.Cmd, "alert.notice.alliance.full");
				r.World.Join(a, p);
				PushConfig(r, p);
			}
			else if (status == 2)
			{
				x.status = 2;
				r.World.AllianceMail(p, r.Player, a, World.REJECT_TYPE);
				a.Refresh(r.World);
			}
			else throw new GameError(r.Cmd, "alert.notice.alliance.status");
			x.reply_id = r.Player.player_id;
			x.reply_time = r.Now;
			return new { alliance_apply = ApplyVO(r.World, x) };
		}

		[Cmd(16023)] static object Applied(Req r)
		{
			return new { list = r.World.Applies.Where(x => x.player_id == r.Player.player_id && x.status == 0).ToDictionary(x => x.alliance_id.ToString(), x => x.id) };
		}

		[Cmd(16024)] static object CancelApply(Req r)
		{
			AllianceApply x = r.World.Applies.FirstOrDefault(y => y.id == r.Long("apply_id") && y.player_id == r.Player.player_id);
			if (x == null || x.status != 0) throw new GameError(r.Cmd, "alert.notice.alliance.apply.gone");
			x.status = 3;
			Alliance a;
			if (r.World.Alliances.TryGetValue(x.alliance_id, out a)) a.Refresh(r.World);
			return new { player_apply = new { x.id, x.status } };
		}

		[Cmd(16030)] static object Invite(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4);
			Player t = r.World.Find(r.Int("to_id"));
			if (t == null) throw new GameError(r.Cmd, "alert.notice.player.not.exist");
			if (t.alliance_id > 0) throw new GameError(r.Cmd, "alert.notice.alliance.player.in.alliance");
			if (r.World.Invites.Any(x => x.alliance_id == a.id && x.invited_id == t.player_id && x.status == 0)) throw new GameError(r.Cmd, "alert.notice.alliance.invited");
			AllianceInvite inv = new AllianceInvite { id = r.World.NextId(), alliance_id = a.id, invited_id = t.player_id, send_id = r.Player.player_id, send_time = r.Now };
			r.World.Invites.Add(inv);
			inv.MailId = r.World.AllianceMail(t, r.Player, a, World.INVITE_TYPE, inv.id).id;
			return new { alliance = a };
		}

		/// <summary>The invited player's answer: 1 accepts (joins), 2 refuses. The mail keeps the answer as its status.</summary>
		[Cmd(16031)] static object ReplyInvite(Req r)
		{
			Player p = r.Player;
			AllianceInvite inv = r.World.Invites.FirstOrDefault(x => x.id == r.Long("invite_id") && x.invited_id == p.player_id);
			if (inv == null || inv.status != 0) throw new GameError(r.Cmd, "alert.notice.alliance.invite.gone");
			int status = r.Int("status");
			if (status != 1 && status != 2) throw new GameError(r.Cmd, "alert.notice.alliance.status");
			if (status == 1)
			{
				Alliance a = ById(r, inv.alliance_id);
				if (p.alliance_id > 0) throw new GameError(r.Cmd, "alert.notice.alliance.already.in");
				if (a.Members.Count >= r.World.MaxMembers) throw new GameError(r.Cmd, "alert.notice.alliance.full");
				r.World.Join(a, p);
			}
			inv.status = status;
			Mail m = p.Mails.FirstOrDefault(x => x.id == inv.MailId || x.id == r.Long("message_id"));
			if (m != null) m.status = status;
			return new { alliance_invite = inv, player_config = p.Config() };
		}

		/// <summary>Page 0 is the newest COMMENT_PAGE; page n counts down the older ones (n = pages still to load).</summary>
		static object CommentPage(Req r, Alliance a, int page)
		{
			Alliance own = r.World.AllianceOf(r.Player);
			List<AllianceComment> all = a.CommentList;
			int from = page <= 0 ? Math.Max(0, all.Count - COMMENT_PAGE) : (page - 1) * COMMENT_PAGE;
			int to = page <= 0 ? all.Count : Math.Min(page * COMMENT_PAGE, Math.Max(0, all.Count - COMMENT_PAGE));
			var list = all.Skip(from).Take(Math.Max(0, to - from)).Reverse().ToList();
			foreach (AllianceComment c in list)
				c.inblacklist = own != null && (own.Blocked.Contains(c.playerid) || (c.from_allianceid > 0 && own.Blocked.Contains(c.from_allianceid))) ? 1 : 0;
			return new { comment_list = list, commentTotal = all.Count };
		}

		[Cmd(16040)] static object Comments(Req r)
		{
			return CommentPage(r, ById(r, r.Long("allianceid")), r.Int("page"));
		}

		[Cmd(16041)] static object AddComment(Req r)
		{
			Alliance a = ById(r, r.Long("allianceid"));
			string text = r.Str("content");
			if (text.Trim().Length == 0) throw new GameError(r.Cmd, "alliance.comment.empty");
			if (text.Length > COMMENT_MAX) throw new GameError(r.Cmd, "alliance.comment.characters");
			Alliance own = r.World.AllianceOf(r.Player);
			if (a.Blocked.Contains(r.Player.player_id) || (own != null && a.Blocked.Contains(own.id))) throw new GameError(r.Cmd, "alert.notice.alliance.comment.blocked");
			a.CommentList.Add(new AllianceComment {
				id = r.World.NextId(), allianceid = a.id, playerid = r.Player.player_id, playername = r.Player.player_name, content = text, sendtime = r.Now,
				from_allianceid = own != null ? own.id : 0, from_alliance_tag = own != null ? own.tag : "", badge = own != null ? own.icon : r.Player.avatar.ToString()   // a lord with no alliance shows his avatar
			});
			a.Refresh(r.World);
			r.World.PushMembers(a, r.Player, World.NOTICE_COMMENT);
			return CommentPage(r, a, 0);
		}

		[Cmd(16042)] static object ChangeComment(Req r)
		{
			Alliance a = Own(r, Alliance.RANK_R4, "allianceid");
			AllianceComment c = a.CommentList.FirstOrDefault(x => x.id == r.Long("number"));
			if (c == null) throw new GameError(r.Cmd, "alert.notice.alliance.comment.gone");
			c.inblacklist = r.Int("attr");
			return c;
		}

		/// <summary>Where the leader's castle is, and a free cell beside it to move to.</summary>
		[Cmd(16105)] static object LeaderPos(Req r)
		{
			Player p = r.Player;
			if (!p.states.Contains(3)) p.states.Add(3);
			Alliance a = r.World.AllianceOf(p);
			Player l = a == null ? null : r.World.Find(a.leader_id);
			int x = l != null ? l.City.xCoord : 0, y = l != null ? l.City.yCoord : 0, rx = x, ry = y;
			for (int d = 1; l != null && d < 10 && r.World.CityAt(rx, ry) != null; d++) { rx = x + d; ry = y + d; }
			return new {
				player_config = p.Config(), leader_pos = new { x, y }, recommend_pos = new { x = rx, y = ry },
				is_leader = l == p ? 1 : 0
			};
		}

		/// <summary>Players whose name holds s_name (not the player), PAGE a page from page 1: SearchPlayerVO.</summary>
		[Cmd(13103)] static object SearchPlayer(Req r)
		{
			string s = r.Str("s_name").Trim();
			if (s.Length == 0) throw new GameError(r.Cmd, "alert.notice.input.name.nothing");
			var found = r.World.Players.Values.Where(p => p != r.Player && p.player_name.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(p => p.player_name).ToList();
			return new {
				count = found.Count,
				list = found.Skip((Math.Max(1, r.Int("page", 1)) - 1) * PAGE).Take(PAGE).Select(p => new { id = p.player_id, na = p.player_name, ic = p.avatar, po = (int)p.power }).ToList()
			};
		}

		/// <summary>The alliance's block list: players (subchannel 1) and alliances (subchannel 2).</summary>
		[Cmd(13145)] static object AllianceBlackList(Req r)
		{
			Alliance a = ById(r, r.Long("allianceid"));
			return new {
				player = a.Blocked.Select(id => r.World.Find((int)id)).Where(p => p != null)
					.Select(p => new { p.player_name, player_power = p.power, player_icon = p.avatar, blockid = p.player_id }).ToList(),
				alliance = a.Blocked.Where(r.World.Alliances.ContainsKey).Select(id => r.World.Alliances[id])
					.Select(b => new { alliance_tag = b.tag, alliance_name = b.name, alliance_icon = b.icon, alliance_leader = b.leader_name, blockid = b.id }).ToList()
			};
		}
	}
}
