// Stand-in game server: alliance state (members and ranks, applications, invitations, comments) and the helpers alliance handlers share.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>An application to join (AllianceApplyVO without the member part); status 0 waiting, 1 accepted, 2 rejected, 3 cancelled.</summary>
	public class AllianceApply
	{
		public long id, alliance_id, reply_id;
		public int player_id, apply_time, reply_time, status;
	}

	/// <summary>ApiReplyAllianceInviteVO; status 0 invited, 1 accepted, 2 refused. The mail carrying it is MailId.</summary>
	public class AllianceInvite
	{
		public long id, alliance_id;
		public int invited_id, send_id, send_time, status;
		[JsonIgnore] public long MailId;
	}

	/// <summary>AllianceCommentVO (a guest-book line).</summary>
	public class AllianceComment
	{
		public long id, allianceid, from_allianceid;
		public int playerid, sendtime, inblacklist;
		public string from_alliance_tag = "", playername, badge, content;
	}

	/// <summary>Alliance ranks (Player.alliance_pos): 1..3 members, 4 officer (R4), 5 leader (R5).</summary>
	public partial class Alliance
	{
		public const int RANK_NEW = 1, RANK_R4 = 4, RANK_LEADER = 5;
		[JsonIgnore] public List<AllianceComment> CommentList = new List<AllianceComment>();

		public IEnumerable<Player> MemberPlayers(World w) { return Members.Select(w.Find).Where(p => p != null); }

		/// <summary>Refreshes what AllianceInfoVO derives from the members (count, power, leader).</summary>
		public Alliance Refresh(World w)
		{
			member_count = Members.Count;
			alliance_power = MemberPlayers(w).Sum(p => p.power);
			Player l = w.Find(leader_id);
			if (l != null) { leader_name = l.player_name; leader_avatar = l.avatar; }
			Applicants = w.Applies.Where(x => x.alliance_id == id && x.status == 0).Select(x => x.player_id).ToList();
			Comments = CommentList.Count;
			return this;
		}
	}

	public partial class World
	{
		public const int NEED_CREATE_LEVEL = 5, MAX_MEMBERS_DEFAULT = 50;
		/// <summary>Alliance feed lines (STRING_MSG_TYPE): "type,name[,args]".</summary>
		public const int NEWS_JOIN = 1, NEWS_LEAVE = 2, NEWS_KICK = 3, NEWS_DEMOTE = 4;
		/// <summary>Alliance mail (type 8) goes in the system channel: the client lists category 0 under News and opens type 8 with its AllianceTemplate.</summary>
		public const int MAIL_ALLIANCE_CH = 0, MAIL_ALLIANCE = 8, INVITE_TYPE = 9, REJECT_TYPE = 10, KICK_OUT_TYPE = 11;
		/// <summary>Push notice ids and positions (NoticeTypeConstants / NoticePositionConstants).</summary>
		public const int NOTICE_REFRESH = 10, NOTICE_MEMBER = 1010106, NOTICE_COMMENT = 1010105, NOTICE_KICK = 2110101, NOTICE_TIP_HELP = 3010102;
		public readonly List<AllianceApply> Applies = new List<AllianceApply>();
		public readonly List<AllianceInvite> Invites = new List<AllianceInvite>();

		public int MaxMembers { get { return Data.Int(Data.Row("GDS_gameconfig", ("ID", 104007)), "CONTENT", MAX_MEMBERS_DEFAULT); } }

		public Alliance AllianceOf(Player p)
		{
			Alliance a;
			return p != null && Alliances.TryGetValue(p.alliance_id, out a) ? a : null;
		}

		/// <summary>A new alliance led by the player.</summary>
		public Alliance NewAlliance(Player leader, string name, string tag, string lang, string icon)
		{
			Alliance a = new Alliance { id = NextId(), name = name, tag = tag, language = lang, icon = icon, desc = "", notice = "", founder_id = leader.player_id, leader_id = leader.player_id, create_time = Now, status = 1, gift_level = 1 };
			Alliances.Add(a.id, a);
			Join(a, leader, Alliance.RANK_LEADER);
			return a;
		}

		/// <summary>Makes the player a member: other applications of the player are closed.</summary>
		public void Join(Alliance a, Player p, int rank = Alliance.RANK_NEW)
		{
			if (!a.Members.Contains(p.player_id)) a.Members.Add(p.player_id);
			p.alliance_id = a.id;
			p.alliance_pos = rank;
			foreach (AllianceApply x in Applies.Where(x => x.player_id == p.player_id && x.status == 0).ToList())
			{
				x.status = x.alliance_id == a.id ? 1 : 3;
				x.reply_time = Now;
				Alliance other;
				if (Alliances.TryGetValue(x.alliance_id, out other)) other.Refresh(this);
			}
			a.Refresh(this);
			AllianceNews(a, NEWS_JOIN + "," + p.player_name);
			PushMembers(a, p, NOTICE_MEMBER);
		}

		/// <summary>Takes the player out (news: NEWS_LEAVE or NEWS_KICK); the last member leaving disbands the alliance.</summary>
		public void Leave(Alliance a, Player p, int news)
		{
			a.Members.Remove(p.player_id);
			p.alliance_id = 0;
			p.alliance_pos = 0;
			if (a.Members.Count == 0)
			{
				Alliances.Remove(a.id);
				Applies.RemoveAll(x => x.alliance_id == a.id);
				Invites.RemoveAll(x => x.alliance_id == a.id);
				return;
			}
			a.Refresh(this);
			AllianceNews(a, news + "," + p.player_name);
			PushMembers(a, null, NOTICE_MEMBER);
		}

		/// <summary>Push 0 with a refresh notice (and the changed alliance) to every member online but one.</summary>
		public void PushMembers(Alliance a, Player except, int notice)
		{
			foreach (Player m in a.MemberPlayers(this))
				if (m != except && m.Conn != null) m.Conn.Send(new { cmd = 0, payload = new { alliance = a, notice = new { id = notice.ToString(), type = NOTICE_REFRESH, args = new Dictionary<string, object>() } } });
		}

		/// <summary>An alliance mail (AllianceContent): invitation, rejection or kick-out, with the alliance's name.</summary>
		public Mail AllianceMail(Player to, Player from, Alliance a, int messageType, long inviteId = 0)
		{
			Mail m = NewMail(to, MAIL_ALLIANCE_CH, MAIL_ALLIANCE, new {
				alliance_id = a.id, alliance_name = a.name, alliance_tag = a.tag, alliance_icon = 0, invite_id = inviteId,
				inviter_id = from != null ? from.player_id : 0, inviter_name = from != null ? from.player_name : "", message_type = messageType
			}, "", null, from);
			if (messageType == INVITE_TYPE) m.status = 0;
			Deliver(to, m);
			return m;
		}
	}
}
