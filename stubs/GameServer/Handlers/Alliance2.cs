// Stand-in game server: alliance part two: the help list (16062, 16064, 16065), gifts (16100-16103).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Alliance2Cmds
	{
		static Alliance Own(Req r)
		{
			Alliance a = r.World.AllianceOf(r.Player);
			if (a == null || (r.Args["alliance_id"] != null && r.Long("alliance_id") != a.id)) throw new GameError(r.Cmd, "alert.notice.alliance.not.member");
			return a;
		}

		/// <summary>The members' running jobs asking for help, not yet helped by the player nor fully helped.</summary>
		static IEnumerable<(Player p, Job j)> Requests(Req r, Alliance a, bool others)
		{
			HashSet<int> by;
			return a.MemberPlayers(r.World).Where(p => !others || p != r.Player)
				.SelectMany(p => p.Jobs.Where(j => j.status == 1 && j.for_help == 1 && j.help_count < j.max_help_count && j.end_time > r.Now
					&& !(r.World.Helpers.TryGetValue(j.id, out by) && by.Contains(r.Player.player_id))).Select(j => (p, j)));
		}

		/// <summary>One help: the job's remaining time shrinks by 1% of its length (at least a minute); the helper earns help points.</summary>
		static void Help(Req r, Player owner, Job j)
		{
			HashSet<int> by;
			if (!r.World.Helpers.TryGetValue(j.id, out by)) r.World.Helpers[j.id] = by = new HashSet<int>();
			by.Add(r.Player.player_id);
			j.help_count++;
			j.end_time -= Math.Max(World.HELP_MIN_SECONDS, (j.end_time - j.start_time) / 100);
			r.Player.HelpPoints = Math.Min(World.HELP_POINT_MAX, r.Player.HelpPoints + World.HELP_POINT);
			if (j.end_time <= r.Now) { j.end_time = r.Now; r.Server.Push(owner, 0, CityJobs.Finish(owner, j)); }
			else r.Server.Push(owner, 0, new { job = j });
		}

		[Cmd(16064)] static object HelpList(Req r)
		{
			Alliance a = Own(r);
			return new {
				list = Requests(r, a, false).Select(x => new {
					x.j.id, jw_type = x.j.type, jw_subtype = x.j.sub_type, type_key_id = 0, x.j.end_time, x.j.for_help, x.j.help_count, x.j.max_help_count,
					x.p.player_id, x.p.player_name, player_avatar = x.p.avatar, x.j.status, jw_content = x.j.content
				}).ToList(),
				cur_point = r.Player.HelpPoints, max_point = World.HELP_POINT_MAX
			};
		}

		[Cmd(16062)] static object HelpOne(Req r)
		{
			Alliance a = Own(r);
			var x = Requests(r, a, true).FirstOrDefault(q => q.j.id == r.Long("job_id"));
			if (x.j == null) throw new GameError(r.Cmd, "alliance.help.invalid");
			Help(r, x.p, x.j);
			return new { cur_point = r.Player.HelpPoints, max_point = World.HELP_POINT_MAX };
		}

		[Cmd(16065)] static object HelpAll(Req r)
		{
			Alliance a = Own(r);
			foreach (var x in Requests(r, a, true).ToList()) Help(r, x.p, x.j);
			return new { };
		}

		[Cmd(16100)] static object GiftList(Req r)
		{
			return new { list = r.Player.Gifts };
		}

		/// <summary>Opens a gift: the rewards of its row at the alliance's gift level ({type, id, _, count}: 1 item, 2 resource 1-4).</summary>
		[Cmd(16101)] static object OpenGift(Req r)
		{
			Alliance a = Own(r);
			Player p = r.Player;
			AllianceGift g = p.Gifts.FirstOrDefault(x => x.id == r.Long("id"));
			if (g == null || g.status != 1) throw new GameError(r.Cmd, "alliance.gift.not.exist");
			if (g.end_time <= r.Now) throw new GameError(r.Cmd, "alliance.gift.expired");
			string cell = Data.Row("GDS_alliance_gift", ("ID", g.gift_id))?["LEVEL_" + Math.Max(1, a.gift_level)] ?? "";
			int[][] rows = Newtonsoft.Json.JsonConvert.DeserializeObject<int[][]>(cell.Replace('{', '[').Replace('}', ']')) ?? new int[0][];
			var inventory = new Dictionary<string, int>();
			foreach (int[] x in rows)
			{
				if (x[0] == 1) { int n; p.Inventory.TryGetValue(x[1].ToString(), out n); p.Inventory[x[1].ToString()] = inventory[x[1].ToString()] = n + x[3]; }
				else if (x[0] == 2 && x[1] == 1) p.food += x[3];
				else if (x[0] == 2 && x[1] == 2) p.wood += x[3];
				else if (x[0] == 2 && x[1] == 3) p.stone += x[3];
				else if (x[0] == 2 && x[1] == 4) p.ore += x[3];
			}
			g.status = 2;
			g.gift_content = rows.Select(x => new[] { x[0], x[1], x[3] }).ToArray();
			r.World.AddGiftPoints(a, World.GIFT_POINT);
			r.Server.Push(p, 0, new { player_resource = p.Resource() });
			return new { alliance_gift = g, alliance = a.Refresh(r.World), inventory, player_config = p.Config() };
		}

		static bool Clearable(World w, AllianceGift g) { return g.status == 2 || g.end_time <= w.Now; }

		[Cmd(16102)] static object ClearGift(Req r)
		{
			AllianceGift g = r.Player.Gifts.FirstOrDefault(x => x.id == r.Long("id"));
			if (g == null || !Clearable(r.World, g)) throw new GameError(r.Cmd, "alliance.gift.not.clear");
			r.Player.Gifts.Remove(g);
			return new { del_list = new[] { new[] { g.id } } };
		}

		[Cmd(16103)] static object ClearAllGifts(Req r)
		{
			long[] ids = r.Player.Gifts.Where(g => Clearable(r.World, g)).Select(g => g.id).ToArray();
			r.Player.Gifts.RemoveAll(g => ids.Contains(g.id));
			return new { del_list = new[] { ids } };
		}
	}
}
