// Stand-in game server: alliance support state (who helped which job, help points, alliance gifts, rallies, store buys, quests).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>ApiAllianceGiftVO; status 1 unopened, 2 opened; gift_content [type, id, count] rows once opened.</summary>
	public class AllianceGift
	{
		public long id;
		public int player_id, gift_id, create_time, end_time, status = 1;
		public int[][] gift_content;
	}

	/// <summary>RallyMemberVO: one march in a rally.</summary>
	public class RallyMember
	{
		public long march_id, job_id;
		public int player_id, player_icon, march_type, start_time, end_time;
		public string player_name;
		public Dictionary<string, int> troops = new Dictionary<string, int>();
	}

	/// <summary>A rally of an alliance against a city, as RallyAttackVO / RallyDefendVO show it (a_ attacker, d_ defender).</summary>
	public class Rally
	{
		public int a_x, a_y, d_x, d_y, a_member_count, d_member_count, a_player_id, a_player_icon, d_player_id, d_city_level;
		public string a_player_name, d_player_name, a_alliance_tag, d_alliance_tag;
		public long a_alliance_id, d_alliance_id, a_city_id, d_city_id;
		public int a_hallofwar_capacity, d_embassy_capacity, a_march_type, a_rally_start, a_rally_end, a_slots_num;
		public Dictionary<string, string> a_slots_special = new Dictionary<string, string>();
		public List<RallyMember> rally_members = new List<RallyMember>();
		public List<object> reinforce = new List<object>();
	}

	/// <summary>ApiAllianceShopBuyVO: one purchase from the alliance store.</summary>
	public class AllianceShopBuy
	{
		public long id;
		public int player_id, avatar, item_id, item_count, time;
		public string player_name;
	}

	public partial class Alliance
	{
		/// <summary>Store stock: item id → count (bought into the store from the catalogue with funds).</summary>
		[JsonIgnore] public Dictionary<int, int> Stock = new Dictionary<int, int>();
		[JsonIgnore] public List<AllianceShopBuy> ShopBuys = new List<AllianceShopBuy>();
		/// <summary>Funds each member earned the alliance (ApiAllianceShopVO.alliance_point).</summary>
		[JsonIgnore] public Dictionary<int, int> Funds = new Dictionary<int, int>();
	}

	/// <summary>ApiAllianceTaskVO: status 0 waiting, 1 started (done once the quest job's time is up), 2 collected.</summary>
	public class AllianceQuest
	{
		public int pos, mid, status, time;
	}

	public partial class Player
	{
		[JsonIgnore] public List<AllianceQuest> Quests;
		/// <summary>Rally and attack alerts not yet seen (ui_notify_*; cleared by 13104).</summary>
		[JsonIgnore] public List<string> Notifies = new List<string>();
		/// <summary>When the quest list may be refreshed for free again.</summary>
		[JsonIgnore] public int QuestRefresh;
		[JsonIgnore] public List<AllianceGift> Gifts = new List<AllianceGift>();
		/// <summary>Help points earned today (ReceiveAllianceHelpListVO.cur_point).</summary>
		[JsonIgnore] public int HelpPoints;
	}

	public partial class World
	{
		public const int HELP_POINT = 10, HELP_POINT_MAX = 1000, HELP_MIN_SECONDS = 60;
		/// <summary>Job id → the players who helped it.</summary>
		public readonly Dictionary<long, HashSet<int>> Helpers = new Dictionary<long, HashSet<int>>();
		public readonly List<Rally> Rallies = new List<Rally>();
		public const int GIFT_LIFE = 86400, GIFT_POINT = 10;

		/// <summary>Gift ids are 64-bit numbers, as the client keeps them (and reads a cleared list of them as long[][]).</summary>
		public const long GIFT_IDS = 1L << 32;

		/// <summary>Gives every member a gift of the design table's id (from a quest, a purchase).</summary>
		public void GiveGifts(Alliance a, int giftId, int count = 1)
		{
			foreach (Player m in a.MemberPlayers(this))
				for (int i = 0; i < count; i++) m.Gifts.Add(new AllianceGift { id = GIFT_IDS + NextId(), player_id = m.player_id, gift_id = giftId, create_time = Now, end_time = Now + GIFT_LIFE });
		}

		/// <summary>A rally or attack alert ("rally_attack_start", "rally_defend_start,TAG,name", ...) kept until seen and pushed as ui_notify_one.</summary>
		public void Notify(Server server, Player p, string notify)
		{
			p.Notifies.Add(notify);
			server.Push(p, 0, new { ui_notify_one = notify });
		}

		/// <summary>Adds gift points; the level follows GDS_alliance_gift_level (START_POINT..END_POINT).</summary>
		public void AddGiftPoints(Alliance a, int points)
		{
			a.gift_exp += points;
			var row = Data.Table("GDS_alliance_gift_level").LastOrDefault(x => Data.Int(x, "START_POINT") <= a.gift_exp);
			if (row != null) a.gift_level = Data.Int(row, "ALLIANCE_GIFTLV");
		}
	}
}
