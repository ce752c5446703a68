// Stand-in game server: the tutorial's server side: player missions (13151's list, 13152 claim) with their progress from the city, and the nearest outpost (13010).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class TutorialCmds
	{
		const int BUILD = 1;

		static Dictionary<string, string> Gds(int id) { return Data.Row("GDS_mission", ("MISSION_ID", id)); }

		static Mission NewMission(int id) { return new Mission { type = 0, mtype = Data.Int(Gds(id), "MISSION_TYPE"), id = id }; }

		/// <summary>A new player's missions: the recommended chain's first one (CLASSIFICATION 1, no other mission's MISSION_NEXT).</summary>
		public static void Start(Player p)
		{
			var rows = Data.Table("GDS_mission");
			var next = new HashSet<string>(rows.Select(r => r["MISSION_NEXT"]));
			foreach (var row in rows.Where(r => r["CLASSIFICATION"] == "1" && r["ON_OFF"] == "1" && !next.Contains(r["MISSION_ID"])))
				p.Missions.Add(NewMission(Data.Int(row, "MISSION_ID")));
			Count(p);
		}

		/// <summary>
		/// Counts each mission's progress from the player's state, by MISSION_TYPE: 1 the target building's level, 2/21 the
		/// target units (troops or traps) held, 3/22 the target research's level, 4 monsters killed, 5 the lord's level,
		/// 8 being in an alliance, 16 how many of the target building stand. The ids that got done now.
		/// </summary>
		static List<int> Count(Player p)
		{
			var done = new List<int>();
			foreach (Mission m in p.Missions.Where(x => x.status == 0))
			{
				var row = Gds(m.id);
				string target = row["TYPE_TARGET"];
				switch (Data.Int(row, "MISSION_TYPE"))
				{
					case BUILD: m.count = p.City.Buildings.Where(b => b.type_id.ToString() == target).Select(b => b.level).DefaultIfEmpty(0).Max(); break;
					case 2: case 21: m.count = p.Troops.GetValueOrDefault(target) + p.Traps.GetValueOrDefault(target); break;
					case 3: case 22: m.count = p.Techs.GetValueOrDefault(target); break;
					case 4: m.count = p.monsters_killed; break;
					case 5: m.count = p.level; break;
					case 8: m.count = p.alliance_id > 0 ? 1 : 0; break;
					case 16: m.count = p.City.Buildings.Count(b => b.type_id.ToString() == target); break;
					default: continue;
				}
				if (m.count >= Data.Int(row, "COUNT")) { m.status = 1; done.Add(m.id); }
			}
			return done;
		}

		/// <summary>After the city changed: a mission done now goes to the client in a cmd 0 push.</summary>
		public static void Progress(Player p)
		{
			var done = Count(p);
			if (done.Count > 0 && p.Conn != null) p.Conn.Server.Push(p, 0, new { mission_list = p.Missions, mission_finish_id = done[0] });
		}

		/// <summary>Claims a done mission: its rewards, and the chain's next mission in its place.</summary>
		[Cmd(13152)]
		static object Claim(Req r)
		{
			Player p = r.Player;
			Mission m = p.Missions.FirstOrDefault(x => x.id == r.Int("mission_id"));
			if (m == null || m.status != 1) throw new GameError(13152, "task.not.complete");
			var row = Gds(m.id);
			if (p.GainExp(Data.Int(row, "REWARD_EXP"))) r.Server.Push(p, 0, new { player_config = p.Config() });
			p.food += Data.Int(row, "REWARD_FOOD"); p.wood += Data.Int(row, "REWARD_WOOD"); p.stone += Data.Int(row, "REWARD_STONE"); p.ore += Data.Int(row, "REWARD_ORE");
			p.silver += Data.Int(row, "REWARD_SILVER"); p.gold += Data.Int(row, "REWARD_GOLD");
			for (int i = 1; i <= 4; i++)
			{
				string item = row["ITEM_ID" + i];
				if (item.Length > 0) p.Inventory[item] = (p.Inventory.TryGetValue(item, out int n) ? n : 0) + Data.Int(row, "ITEM_COUNT" + i);
			}
			p.Missions.Remove(m);
			int next = Data.Int(row, "MISSION_NEXT");
			if (next > 0 && Gds(next) != null) p.Missions.Add(NewMission(next));
			Count(p);
			return new { player_resource = p.Resource(), inventory = p.Inventory, mission_list = p.Missions };
		}

		/// <summary>The tutorial's outpost: the nearest map object to the city that is not a city.</summary>
		[Cmd(13010)]
		static object NearestOutpost(Req r)
		{
			City c = r.Player.City;
			MapObj o = r.World.MapObjs.Values.Where(x => x.Kingdom == World.KINGDOM && x.obj_type != MapObj.CITY && x.obj_type != MapObj.LINE)
				.OrderBy(x => Math.Abs(x.x - c.xCoord) + Math.Abs(x.y - c.yCoord)).FirstOrDefault();
			return new { fte_pos = o == null ? new { x = c.xCoord + 2, y = c.yCoord } : new { x = o.x, y = o.y } };
		}
	}
}
