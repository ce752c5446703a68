// Stand-in game server: purchases (IAP receipts, week/month card gold).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class PurchasesCmds
	{
		const int WEEK = 6, MONTH = 7, DAY = 86400;

		static object Cards(Player p)
		{
			return new {
				player_resource = p.Resource(),
				weekly_card_draw_time = p.WeeklyCardDraw, weekly_card_end_time = p.WeeklyCardEnd,
				monthly_card_draw_time = p.MonthlyCardDraw, monthly_card_end_time = p.MonthlyCardEnd
			};
		}

		static Dictionary<string, string> Iap(Req r)
		{
			var row = Data.Row("GDS_iap", ("IAP_ID", r.Int("iap_id")));
			if (row == null) throw new GameError(10001, "iap.product.notexist");
			return row;
		}

		/// <summary>A store receipt: a transaction counts once (10003 when seen before); gold arrives, a card starts or extends.</summary>
		[Cmd(13200)] static object Payment(Req r)
		{
			Player p = r.Player;
			var row = Iap(r);
			string tid = r.Str("transaction_id");
			if (string.IsNullOrEmpty(r.Str("receipt_data")) || string.IsNullOrEmpty(tid)) throw new GameError(10002, "iap.receipt.missing");
			if (!p.Transactions.Add(tid)) throw new GameError(10003, "iap.receipt.used");
			int type = Data.Int(row, "IAP_TYPE");
			if (type != WEEK && type != MONTH) p.gold += Data.Int(row, "IAP_GOLD");
			if (type == WEEK) p.WeeklyCardEnd = System.Math.Max(p.WeeklyCardEnd, r.Now) + 7 * DAY;
			if (type == MONTH) p.MonthlyCardEnd = System.Math.Max(p.MonthlyCardEnd, r.Now) + 30 * DAY;
			return Cards(p);
		}

		/// <summary>The card's daily gold (IAP_GOLD, as the card view shows it): once a day while the card runs.</summary>
		[Cmd(13202)] static object DrawGoldByCard(Req r)
		{
			Player p = r.Player;
			var row = Iap(r);
			bool week = Data.Int(row, "IAP_TYPE") == WEEK;
			int end = week ? p.WeeklyCardEnd : p.MonthlyCardEnd, draw = week ? p.WeeklyCardDraw : p.MonthlyCardDraw;
			if (end <= r.Now) throw new GameError(10004, "iap.card.notactive");
			if (draw / DAY == r.Now / DAY) throw new GameError(10005, "common.claimed.today");
			p.gold += Data.Int(row, "IAP_GOLD");
			if (week) p.WeeklyCardDraw = r.Now; else p.MonthlyCardDraw = r.Now;
			return Cards(p);
		}

		/// <summary>Leaderboards: kingdom 1 power, 2 monsters killed, 3 castle level, 4 lord level (players); 5 power, 6 monsters killed (alliances).</summary>
		[Cmd(14001)] static object RankList(Req r)
		{
			int type = r.Int("type");
			if (type < 1 || type > 6) throw new GameError(10007, "rank.type.notexist");
			List<(long id, long score, object vo)> rows;
			if (type <= 4)
				rows = r.World.Players.Values.Select(p =>
				{
					Alliance a = p.alliance_id > 0 && r.World.Alliances.TryGetValue(p.alliance_id, out var x) ? x : null;
					long score = type == 1 ? p.power : type == 2 ? p.monsters_killed : type == 3 ? p.City.Buildings.Where(b => b.type_id == 1).Select(b => b.level).DefaultIfEmpty().Max() : p.level;
					return ((long)p.player_id, score, (object)new { p.player_id, p.player_name, p.alliance_id, alliance_name = a?.name, alliance_tag = a?.tag, p.avatar });
				}).ToList();
			else
				rows = r.World.Alliances.Values.Select(a => (a.id, type == 5 ? a.alliance_power : a.Members.Sum(m => (long)r.World.Find(m).monsters_killed),
					(object)new { player_id = a.leader_id, player_name = a.leader_name, alliance_id = a.id, alliance_name = a.name, alliance_tag = a.tag, avatar = a.leader_avatar })).ToList();
			var top = rows.OrderByDescending(x => x.score).ThenBy(x => x.id).Take(100).Select((x, i) => (x, rank: i + 1)).ToList();
			long mine = type <= 4 ? r.Player.player_id : r.Player.alliance_id;
			var me = top.FirstOrDefault(t => t.x.id == mine);
			return new {
				type, my_rank = me.x.vo == null ? 0 : me.rank,
				top_list = top.Select(t => Newtonsoft.Json.Linq.JObject.FromObject(t.x.vo).WithScoreAndRank(t.x.score, t.rank)).ToList()
			};
		}

		static Newtonsoft.Json.Linq.JObject WithScoreAndRank(this Newtonsoft.Json.Linq.JObject o, long score, int rank) { o["score"] = score; o["rank"] = rank; return o; }
	}
}
