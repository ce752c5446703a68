// Stand-in game server: events (13300-13302), login chests (13311-13313) and seven-day login rewards (13800, 13801).
using System.Linq;

namespace GameServer
{
	public static class ActivityCmds
	{
		const int DAY = 86400;
		/// <summary>The reward of each login day (item id, count).</summary>
		static readonly (int id, int count)[] SevenDayItems = { (10101, 2), (40002, 2), (20302, 1), (30001, 1), (40003, 2), (40701, 2), (40008, 1) };

		static bool CanClaimSevenDay(Req r) { Player p = r.Player; return p.SevenDays < 7 && p.SevenDayClaimed / DAY != r.Now / DAY; }

		/// <summary>Days claimed so far and whether today's reward is still to claim (one a calendar day).</summary>
		[Cmd(13800)] static object SevenDays(Req r)
		{
			return new { day = r.Player.SevenDays, can_cliam = CanClaimSevenDay(r) ? 1 : 0, itemlist = SevenDayItems.Select(x => new { type = 1, x.id, x.count }).ToList() };
		}

		[Cmd(13801)] static object ClaimSevenDay(Req r)
		{
			Player p = r.Player;
			if (r.Int("day", -1) != p.SevenDays || !CanClaimSevenDay(r)) throw new GameError(13801, "common.claimed.today");
			var item = SevenDayItems[p.SevenDays++];
			p.SevenDayClaimed = r.Now;
			p.Inventory[item.id.ToString()] = (p.Inventory.TryGetValue(item.id.ToString(), out int n) ? n : 0) + item.count;
			return new { rewards = new { inventory = p.Inventory, player_config = p.Config(), player_resource = p.Resource() } };
		}

		static int Points(Player p, long key) { return p.EventPoints.TryGetValue(key, out int n) ? n : 0; }

		/// <summary>The event's points: the player's own, or (alliance events) the sum over the alliance's members.</summary>
		static int EventPoint(Req r, GameEvent e)
		{
			Player p = r.Player;
			if (e.event_type != 2) return Points(p, e.Key);
			return p.alliance_id > 0 && r.World.Alliances.TryGetValue(p.alliance_id, out var a) ? a.Members.Sum(m => Points(r.World.Find(m), e.Key)) : 0;
		}

		/// <summary>The events on show now, with the player's points and the tiers.</summary>
		[Cmd(13300)] static object Events(Req r)
		{
			return new {
				list = r.World.Events.Where(e => e.show_time <= r.Now && e.show_end_time > r.Now).Select(e =>
				{
					var o = Newtonsoft.Json.Linq.JObject.FromObject(e);
					o["ext"] = Newtonsoft.Json.Linq.JObject.FromObject(new { point = EventPoint(r, e), self_point = Points(r.Player, e.Key), key_id = e.Key, req_point = e.Req });
					return o;
				}).ToList()
			};
		}

		static GameEvent FindEvent(Req r)
		{
			GameEvent e = r.World.Events.FirstOrDefault(x => x.Key == r.Long("id") && x.event_type <= 2);
			if (e == null) throw new GameError(13301, "event.notexist");
			return e;
		}

		/// <summary>A point event: how points are earned, the tier and rank reward ids, and the alliance's members by points.</summary>
		[Cmd(13301)] static object EventInfo(Req r)
		{
			GameEvent e = FindEvent(r);
			Player p = r.Player;
			var members = e.event_type == 2 && p.alliance_id > 0 && r.World.Alliances.TryGetValue(p.alliance_id, out var a) ? a.Members.Select(m => r.World.Find(m)).ToList() : new System.Collections.Generic.List<Player>();
			return new {
				id = e.Key, reward = e.Reward, order_reward = e.OrderReward,
				demande = e.Demands.Select(d => new { d.type, d.id, d.count, d.point }).ToList(),
				alliance_list = members.Select(m => (m, pts: Points(m, e.Key))).OrderByDescending(x => x.pts).ThenBy(x => x.m.player_id)
					.Select((x, i) => new { order = i + 1, x.m.player_id, x.m.player_name, point = x.pts }).ToList()
			};
		}

		/// <summary>Past rounds of an event with their leaderboards: the events here run their first round, so none yet.</summary>
		[Cmd(13302)] static object EventLog(Req r)
		{
			FindEvent(r);
			return new { list = new object[0] };
		}

		static readonly int[] ChestPeriod = { 0, 3600, 14400, 86400 };

		static Chest FindChest(Req r)
		{
			Chest c = r.Player.Chests.FirstOrDefault(x => x.chest_type == r.Int("chest_type"));
			if (c == null) throw new GameError(13311, "loginchest.notexist");
			return c;
		}

		/// <summary>Opens a chest whose time has come: the rewards of its GDS_event_reward row at the castle's level; the next one starts its wait; silver and gold count up.</summary>
		[Cmd(13311)] static object OpenChest(Req r)
		{
			Player p = r.Player;
			Chest c = FindChest(r);
			// the client shows 13311's refusal as it comes, so it is sent as the text, not the key
			if (c.end_time > r.Now || (c.max_count > 0 && c.continu_count >= c.max_count)) throw new GameError(13311, Data.Row("GDS_localization_en", ("S_KEY", "loginchest.notready"))?["S_CONTENT"] ?? "loginchest.notready");
			int level = p.City.Buildings.Where(b => b.type_id == 1).Select(b => b.level).DefaultIfEmpty(1).Max();
			string cell = Data.Row("GDS_event_reward", ("REWARD_ID", c.chest_id))?["ITEM_" + level] ?? "";
			foreach (string part in cell.Split(new[] { "},{" }, System.StringSplitOptions.None))
			{
				int[] x = part.Trim('{', '}').Split(',').Select(int.Parse).ToArray();
				if (x[0] == 1) p.Inventory[x[1].ToString()] = (p.Inventory.TryGetValue(x[1].ToString(), out int n) ? n : 0) + x[2];
				else if (x[0] == 2) switch (x[1]) { case 1: p.food += x[2]; break; case 2: p.wood += x[2]; break; case 3: p.stone += x[2]; break; case 4: p.ore += x[2]; break; case 5: p.silver += x[2]; break; case 6: p.gold += x[2]; break; }
			}
			c.start_time = r.Now;
			c.end_time = r.Now + ChestPeriod[c.chest_type];
			if (c.chest_type > 1) c.continu_count++;
			r.Server.Push(p, 0, new { player_resource = p.Resource() });   // the client takes resources from the pushes
			return new { rewards = new { inventory = p.Inventory, player_config = p.Config(), player_resource = p.Resource() }, daily_chest = c };
		}

		/// <summary>A chest key item (GDS_items VALUE days, at least 1) adds gold chests to a locked gold chest.</summary>
		[Cmd(13312)] static object UnlockChest(Req r)
		{
			Player p = r.Player;
			Chest c = FindChest(r);
			string item = r.Int("item_id").ToString();
			var row = Data.Row("GDS_items", ("ID", item));
			if (row == null || !row["NAME"].StartsWith("item.loginchest") || !p.Inventory.TryGetValue(item, out int n) || n <= 0) throw new GameError(13312, "loginchest.nokey");
			p.Inventory[item] = n - 1;
			c.max_count = c.continu_count + Data.Int(row, "VALUE", 1);
			return new { inventory = new System.Collections.Generic.Dictionary<string, int> { { item, n - 1 } }, daily_chest = c };
		}

		/// <summary>A chest's reward row, now and for the next opening (the same row).</summary>
		[Cmd(13313)] static object ChestRewards(Req r)
		{
			Chest c = r.Player.Chests.FirstOrDefault(x => x.chest_id == r.Int("chest_id"));
			if (c == null) throw new GameError(13313, "loginchest.notexist");
			return new { id = c.chest_id, type = c.chest_type, reward = c.chest_id, next_id = c.chest_id, next_reward = c.chest_id };
		}
	}
}
