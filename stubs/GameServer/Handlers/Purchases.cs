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
			if (row == null) throw new GameError(10001, "no such product");
			return row;
		}

		/// <summary>A store receipt: a transaction counts once (10003 when seen before); gold arrives, a card starts or extends.</summary>
		[Cmd(13200)] static object Payment(Req r)
		{
			Player p = r.Player;
			var row = Iap(r);
			string tid = r.Str("transaction_id");
			if (string.IsNullOrEmpty(r.Str("receipt_data")) || string.IsNullOrEmpty(tid)) throw new GameError(10002, "no receipt");
			if (!p.Transactions.Add(tid)) throw new GameError(10003, "receipt already used");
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
			if (end <= r.Now) throw new GameError(10004, "no card");
			if (draw / DAY == r.Now / DAY) throw new GameError(10005, "already claimed today");
			p.gold += Data.Int(row, "IAP_GOLD");
			if (week) p.WeeklyCardDraw = r.Now; else p.MonthlyCardDraw = r.Now;
			return Cards(p);
		}
	}
}
