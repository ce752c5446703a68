// Stand-in game server: mail (ApiMessageVO), kingdom and alliance chat (ChatServerVO) and block lists, kept per world.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>ApiMessageVO. content is sent Base64-encoded; reward_status 1 = a reward waits, 2 = taken.</summary>
	public class Mail
	{
		public long id;
		public int channel;
		public long type;
		public int from_id;
		public string from_name = "";
		public int from_icon;
		public int to_id;
		public string to_name = "";
		public int to_icon;
		public string title = "";
		public string content = "";
		public Dictionary<string, int> reward_list;
		public int send_time, life_time, reward_time, reward_status, status = 1;
	}

	/// <summary>ChatServerVO. alliance_name carries the sender's alliance tag ("" without one: ChatVO reads its length).</summary>
	public class ChatMsg
	{
		public int player_id;
		public string player_name;
		public string msg;
		public int avatar;
		public string alliance_name;
		public int vip_level, time, chat_type;
	}

	public partial class Player
	{
		[JsonIgnore] public List<Mail> Mails = new List<Mail>();
	}

	public partial class Alliance
	{
		/// <summary>Ids blocked on the alliance channel (13140/13142 channel 2).</summary>
		[JsonIgnore] public List<long> Blocked = new List<long>();
	}

	public partial class World
	{
		/// <summary>Mail channels (MessageProxy.MAX_ID) and types (MESSAGE / MessageContentType).</summary>
		public const int CH_SYSTEM = 0, CH_REPORT = 1, CH_PLAYER = 2, CH_ALLIANCE_ALL = 7;
		public const int MSG_NEWS = 0, MSG_GATHER = 1, MSG_MONSTER = 2, MSG_BE_SCOUT = 3, MSG_SCOUT = 4, MSG_OCCUPY = 5, MSG_PERSONAL = 6,
			MSG_BATTLE = 7, MSG_ALLIANCE_ALL = 12, MSG_TRANSPORT = 14, MSG_RALLY_DISMISS = 15;
		public const int CHAT_SYSTEM = 12000, CHAT_KINGDOM = 12001, CHAT_ALLIANCE = 12002, CHAT_ALLIANCE_DYN = 12003, CHAT_KEEP = 200;
		public readonly List<ChatMsg> KingdomChat = new List<ChatMsg>();
		public readonly Dictionary<long, List<ChatMsg>> AllianceChat = new Dictionary<long, List<ChatMsg>>(), AllianceFeed = new Dictionary<long, List<ChatMsg>>();

		/// <summary>
		/// Puts a mail in the player's box and tells the client (push 0 update_message). category is the
		/// channel (CH_*), type the message type (MSG_*); content is text, or an object sent as its JSON
		/// (the reports' fields, as the client's *Content classes read them). from null = the system.
		/// lifeTime is when the mail's reward expires (a time; the client counts down to it), a week by default.
		/// </summary>
		public Mail AddMail(Player p, int category, long type, object content, string title = "", Dictionary<string, int> reward = null, Player from = null, int lifeTime = 0)
		{
			Mail m = NewMail(p, category, type, content, title, reward, from, lifeTime);
			Deliver(p, m);
			return m;
		}

		public Mail NewMail(Player p, int category, long type, object content, string title = "", Dictionary<string, int> reward = null, Player from = null, int lifeTime = 0)
		{
			Mail m = new Mail {
				id = NextId(), channel = category, type = type, title = title ?? "", send_time = Now,
				life_time = lifeTime == 0 && reward != null ? Now + 7 * 86400 : lifeTime,
				content = Convert.ToBase64String(Encoding.UTF8.GetBytes(content as string ?? JsonConvert.SerializeObject(content))),
				reward_list = reward, reward_status = reward != null && reward.Count > 0 ? 1 : 0,
				to_id = p.player_id, to_name = p.player_name, to_icon = p.avatar
			};
			if (from != null) { m.from_id = from.player_id; m.from_name = from.player_name; m.from_icon = from.avatar; }
			return m;
		}

		public void Deliver(Player p, Mail m)
		{
			p.Mails.Add(m);
			if (p.Conn != null) p.Conn.Send(new { cmd = 0, payload = new { update_message = new { m.channel, m.type, max = m.id } } });
		}

		/// <summary>Sends a chat push (12000-12003) to the players given, or to everyone online; from null = the system (player_id -1).</summary>
		public ChatMsg Chat(int cmd, Player from, string msg, IEnumerable<Player> to = null, List<ChatMsg> keep = null)
		{
			Alliance a;
			ChatMsg c = new ChatMsg { player_id = -1, msg = msg, time = Now, chat_type = cmd - CHAT_SYSTEM };
			if (from != null)
			{
				c.player_id = from.player_id; c.player_name = from.player_name; c.avatar = from.avatar; c.vip_level = from.vip_level;
				c.alliance_name = Alliances.TryGetValue(from.alliance_id, out a) ? a.tag : "";
			}
			if (keep != null)
			{
				keep.Add(c);
				if (keep.Count > CHAT_KEEP) keep.RemoveAt(0);
			}
			foreach (Player p in to ?? Players.Values)
				if (p.Conn != null) p.Conn.Send(new { cmd, payload = c });
			return c;
		}

		public List<ChatMsg> ChatList(Dictionary<long, List<ChatMsg>> lists, long allianceId)
		{
			List<ChatMsg> l;
			if (!lists.TryGetValue(allianceId, out l)) lists[allianceId] = l = new List<ChatMsg>();
			return l;
		}

		/// <summary>Silences the player's chat and mail until the time given (push 0 forbid_info, BANTYPE.SILENCE); 0 lifts it.</summary>
		public void Silence(Player p, int until)
		{
			p.forbid_chat_endtime = until;
			if (p.Conn != null) p.Conn.Send(new { cmd = 0, payload = new { forbid_info = new { type = 2, ornot = until > Now ? 1 : 0, endtime = until } } });
		}

		/// <summary>A line in the alliance's feed (push 12003 to its members): "&lt;STRING_MSG_TYPE&gt;,&lt;name&gt;[,...]", e.g. "1,Lord1001" joined.</summary>
		public void AllianceNews(Alliance a, string msg)
		{
			Chat(CHAT_ALLIANCE_DYN, null, msg, a.Members.Select(Find).Where(p => p != null), ChatList(AllianceFeed, a.id));
		}
	}
}
