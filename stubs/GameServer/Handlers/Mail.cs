// Stand-in game server: mail (13130-13135), chat (12001, 12002, 12010), translation (12100) and the block list (13140, 13142).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	public static class MailCmds
	{
		public const string SIGN_SALT = "YOUR_SIGN_SALT";
		/// <summary>The error the client answers with its "silenced" toaster (NetRTS.HandleSvrCode).</summary>
		public const int SILENCED = 10004;
		const int MAIL_PAGE = 20, CHAT_PAGE = 10;

		static Player Other(Req r, int id)
		{
			Player p = r.World.Find(id);
			if (p == null) throw new GameError(r.Cmd, "player.not.exist");
			return p;
		}

		/// <summary>Newest mail id per channel.</summary>
		[Cmd(13130)] static object MessageMaxIds(Req r)
		{
			return new { channel_max = r.Player.Mails.GroupBy(m => m.channel).ToDictionary(g => g.Key.ToString(), g => g.Max(m => m.id)) };
		}

		/// <summary>The channel's mail newer than message_id, oldest first, a page at a time; max_id is the channel's newest (1 when empty).</summary>
		[Cmd(13131)] static object Messages(Req r)
		{
			int channel = r.Int("channel");
			long after = r.Long("message_id");
			List<Mail> all = r.Player.Mails.Where(m => m.channel == channel).ToList();
			return new {
				list = all.Where(m => m.id > after).OrderBy(m => m.id).Take(MAIL_PAGE).ToList(),
				max_id = all.Count == 0 ? 1 : all.Max(m => m.id)
			};
		}

		static object Update(Mail m) { return new { update_message = new { m.channel, m.type, max = m.id } }; }

		/// <summary>A private message: one mail in both boxes (not in the box of a player who blocked the sender).</summary>
		[Cmd(13132)] static object SendMessage(Req r)
		{
			Player to = Other(r, r.Int("to_id"));
			string text = r.Str("content");
			if (to == r.Player) throw new GameError(13132, "message.self");
			if (text.Trim().Length == 0) throw new GameError(13132, "message.empty");
			if (r.Player.forbid_chat_endtime > r.Now) throw new GameError(SILENCED, "chat.forbid");
			Mail m = r.World.NewMail(to, World.CH_PLAYER, World.MSG_PERSONAL, text, r.Str("title"), null, r.Player);
			r.Player.Mails.Add(m);
			if (!to.Blocked.Contains(r.Player.player_id)) r.World.Deliver(to, m);
			return Update(m);
		}

		/// <summary>A mail to every member of the player's alliance.</summary>
		[Cmd(13133)] static object SendMessageToAll(Req r)
		{
			Alliance a;
			if (!r.World.Alliances.TryGetValue(r.Long("to_alliance_id"), out a) || !a.Members.Contains(r.Player.player_id)) throw new GameError(13133, "alliance.not.member");
			string text = r.Str("content");
			if (text.Trim().Length == 0) throw new GameError(13133, "message.empty");
			Mail m = r.World.NewMail(r.Player, World.CH_ALLIANCE_ALL, World.MSG_ALLIANCE_ALL, text, r.Str("title"), null, r.Player);
			r.Player.Mails.Add(m);
			foreach (Player p in a.Members.Select(r.World.Find).Where(p => p != null && p != r.Player)) r.World.Deliver(p, m);
			return Update(m);
		}

		/// <summary>Takes the reward attached to a mail into the inventory; replies with the changed item counts.</summary>
		[Cmd(13134)] static object CollectReward(Req r)
		{
			long id = r.Long("message_id");
			Mail m = r.Player.Mails.FirstOrDefault(x => x.id == id && x.channel == r.Int("channel_id"));
			if (m == null) throw new GameError(13134, "message.not.exist");
			if (m.reward_status != 1) throw new GameError(13134, "message.reward.collected");
			if (m.life_time > 0 && m.life_time <= r.Now) throw new GameError(13134, "message.reward.expired");
			m.reward_status = 2;
			m.reward_time = r.Now;
			var changed = new Dictionary<string, int>();
			foreach (var kv in m.reward_list)
			{
				int n;
				r.Player.Inventory.TryGetValue(kv.Key, out n);
				r.Player.Inventory[kv.Key] = changed[kv.Key] = n + kv.Value;
			}
			return new { inventory = changed };
		}

		/// <summary>One mail by id, from any box (a report shared in chat).</summary>
		[Cmd(13135)] static object MessageById(Req r)
		{
			long id = r.Long("message_id");
			Mail m = r.World.Players.Values.SelectMany(p => p.Mails).FirstOrDefault(x => x.id == id);
			if (m == null) throw new GameError(13135, "message.not.exist");
			return new { message = m };
		}

		static string CheckChat(Req r)
		{
			string msg = r.Str("msg");
			if (msg.Trim().Length == 0) throw new GameError(r.Cmd, "chat.empty");
			if (r.Player.forbid_chat_endtime > r.Now) throw new GameError(SILENCED, "chat.forbid");
			return msg;
		}

		/// <summary>Kingdom chat: pushed to everyone online (12001), the sender too.</summary>
		[Cmd(12001)] static object KingdomChat(Req r)
		{
			r.World.Chat(World.CHAT_KINGDOM, r.Player, CheckChat(r), null, r.World.KingdomChat);
			return new { };
		}

		/// <summary>Alliance chat: pushed to the members online (12002).</summary>
		[Cmd(12002)] static object AllianceChat(Req r)
		{
			Alliance a;
			if (!r.World.Alliances.TryGetValue(r.Player.alliance_id, out a)) throw new GameError(12002, "alliance.not.member");
			string msg = CheckChat(r);
			r.World.Chat(World.CHAT_ALLIANCE, r.Player, msg, a.Members.Select(r.World.Find).Where(p => p != null), r.World.ChatList(r.World.AllianceChat, a.id));
			return new { };
		}

		/// <summary>
		/// Page 0: the newest CHAT_PAGE lines and the channel's count. Page p > 0 (the client asks with the
		/// number of pages it has not loaded) counts pages from the oldest, and its count is 0. Newest first.
		/// </summary>
		static List<ChatMsg> Page(List<ChatMsg> all, int page, out int count)
		{
			List<ChatMsg> newest = Enumerable.Reverse(all).ToList();
			int q = page <= 0 ? 0 : Math.Max(0, (newest.Count + CHAT_PAGE - 1) / CHAT_PAGE - page);
			count = page <= 0 ? newest.Count : 0;
			return newest.Skip(q * CHAT_PAGE).Take(CHAT_PAGE).ToList();
		}

		/// <summary>chat_type 0: kingdom and alliance; 1 kingdom, 2 alliance, 5 the alliance feed.</summary>
		[Cmd(12010)] static object ChatHistory(Req r)
		{
			int type = r.Int("chat_type"), page = r.Int("page"), wc = 0, ac = 0, dc = 0;
			long aid = r.Player.alliance_id;
			bool member = aid > 0 && r.World.Alliances.ContainsKey(aid);
			return new {
				world = type == 0 || type == 1 ? Page(r.World.KingdomChat, page, out wc) : null,
				alliance = member && (type == 0 || type == 2) ? Page(r.World.ChatList(r.World.AllianceChat, aid), page, out ac) : null,
				alliance_dyn = member && type == 5 ? Page(r.World.ChatList(r.World.AllianceFeed, aid), page, out dc) : null,
				world_max_count = wc, alliance_max_count = ac, alliance_dyn_max_count = dc
			};
		}

		/// <summary>No translation service here: the text comes back as it is, once the signature matches.</summary>
		[Cmd(12100)] static object Translate(Req r)
		{
			string msg = r.Str("msg");
			string v = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(msg + SIGN_SALT)));
			if (!string.Equals(v, r.Str("v"), StringComparison.OrdinalIgnoreCase)) throw new GameError(12100, "translation.sign");
			return new { msg, type = r.Int("type"), tag = r.Str("tag") };
		}

		/// <summary>Channel 1 blocks a player for the player; channel 2 blocks an id for the player's alliance.</summary>
		static object Block(Req r, bool add)
		{
			long id = r.Long("blockid");
			int channel = r.Int("channel");
			List<long> alliance = null;
			if (channel == 2)
			{
				Alliance a;
				if (!r.World.Alliances.TryGetValue(r.Player.alliance_id, out a)) throw new GameError(r.Cmd, "alliance.not.member");
				alliance = a.Blocked;
			}
			else if (id == r.Player.player_id) throw new GameError(r.Cmd, "block.self");
			bool has = alliance != null ? alliance.Contains(id) : r.Player.Blocked.Contains((int)id);
			if (add == has) throw new GameError(r.Cmd, add ? "block.already" : "block.not.blocked");
			Player p = channel == 2 ? r.World.Find((int)id) : Other(r, (int)id);
			if (alliance != null) { if (add) alliance.Add(id); else alliance.Remove(id); }
			else if (add) r.Player.Blocked.Add((int)id); else r.Player.Blocked.Remove((int)id);
			return new {
				blockid = id, uid = channel == 2 ? r.Long("pk_id") : r.Player.player_id, channel, subchannel = r.Int("subchannel"),
				player_name = p != null ? p.player_name : null, player_power = p != null ? p.power : 0, player_icon = p != null ? p.avatar : 0
			};
		}

		[Cmd(13140)] static object AddBlackList(Req r) { return Block(r, true); }

		[Cmd(13142)] static object DeleteBlackList(Req r) { return Block(r, false); }
	}
}
