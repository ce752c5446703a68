// Stand-in game server: alliance part two state (who helped which job, help points, alliance gifts).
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

	public partial class Player
	{
		[JsonIgnore] public List<AllianceGift> Gifts = new List<AllianceGift>();
		/// <summary>Help points earned today (ReceiveAllianceHelpListVO.cur_point).</summary>
		[JsonIgnore] public int HelpPoints;
	}

	public partial class World
	{
		public const int HELP_POINT = 10, HELP_POINT_MAX = 1000, HELP_MIN_SECONDS = 60;
		/// <summary>Job id → the players who helped it.</summary>
		public readonly Dictionary<long, HashSet<int>> Helpers = new Dictionary<long, HashSet<int>>();
		public const int GIFT_LIFE = 86400, GIFT_POINT = 10;

		/// <summary>Gives every member a gift of the design table's id (from a quest, a purchase).</summary>
		public void GiveGifts(Alliance a, int giftId, int count = 1)
		{
			foreach (Player m in a.MemberPlayers(this))
				for (int i = 0; i < count; i++) m.Gifts.Add(new AllianceGift { id = NextId(), player_id = m.player_id, gift_id = giftId, create_time = Now, end_time = Now + GIFT_LIFE });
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
