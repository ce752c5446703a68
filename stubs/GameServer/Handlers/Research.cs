// Stand-in game server: research (13121 start, 13122 instant, 13123 cancel, the finish push) and skills (13111 learn, 13112 reset).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class ResearchCmds
	{
		public const int SKILL_RESET = 20401, MONSTER_SKILL_RESET = 20402;
		static readonly string[] Res = { "food", "wood", "stone", "ore" };

		static Dictionary<string, string> Level(int id, int level) { return Data.Row("GDS_research_levels", ("ID", id), ("LEVEL", level)); }
		static int Lv(Dictionary<string, int> d, int id) { int v; return d.TryGetValue(id.ToString(), out v) ? v : 0; }
		static int Cost(Dictionary<string, string> row, string res) { return Data.Int(row, "COST_" + res.ToUpperInvariant()); }
		static int Content(Job j, string key) { object v; return j.content.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0; }
		static int Get(Player p, string k) { switch (k) { case "food": return p.food; case "wood": return p.wood; case "stone": return p.stone; } return p.ore; }
		static void Add(Player p, string k, int v) { switch (k) { case "food": p.food += v; break; case "wood": p.wood += v; break; case "stone": p.stone += v; break; default: p.ore += v; break; } }
		static void PayGold(Player p, int gold)
		{
			if (gold < 0 || p.gold < gold) throw new GameError(13001, "alert.notenough.gold");
			p.gold -= gold;
		}

		/// <summary>The level row of tech_id's to_level, checked against the current level, the college level and the required techs.</summary>
		static Dictionary<string, string> NextLevel(Req r, out int id, out int toLevel)
		{
			Player p = r.Player;
			id = r.Int("tech_id"); toLevel = r.Int("to_level");
			var row = Level(id, toLevel);
			if (row == null || toLevel != Lv(p.Techs, id) + 1) throw new GameError(13121, "research.level.wrong");
			Building college = p.City.Buildings.FirstOrDefault(b => b.type_id == World.COLLEGE);
			if (Data.Int(row, "REQ_BUILDING1") != 0 && (college == null ? 0 : college.level) < Data.Int(row, "REQ_BUILDING1_LV")) throw new GameError(13121, "research.requirement.unmet");
			for (int i = 1; i <= 3; i++)
			{
				int req = Data.Int(row, "REQ_SCIENCE" + i), reqLv = Data.Int(row, "REQ_SCIENCE" + i + "_LV");
				if (req != 0 && reqLv > 0 && Lv(p.Techs, req) < reqLv) throw new GameError(13121, "research.requirement.unmet");
			}
			int tech = id;
			if (p.Jobs.Any(j => j.type == CityJobs.RESEARCH && j.status == 1 && Content(j, "t_id") == tech)) throw new GameError(13121, "research.busy");
			return row;
		}

		/// <summary>The level reached: the tech's level, its rewards, the researcher idle again; what the cmd 0 push carries.</summary>
		public static Dictionary<string, object> Done(Player p, Job j)
		{
			var row = Level(Content(j, "t_id"), Content(j, "to_level"));
			var push = CityJobs.Finish(p, j);
			if (p.GainExp(Data.Int(row, "REWARD_XP"))) push["inventory"] = p.Inventory;
			p.power += Data.Int(row, "REWARD_POWER");
			push["player_config"] = p.Config();
			TutorialCmds.Progress(p);
			return push;
		}

		/// <summary>Starts a research on the idle researcher work_id; resource holds what the quick shop bought with gold.</summary>
		[Cmd(13121)]
		static object Study(Req r)
		{
			Player p = r.Player;
			int id, toLevel;
			var row = NextLevel(r, out id, out toLevel);
			Job j = p.Jobs.FirstOrDefault(x => x.id == r.Long("work_id"));
			if (j == null || j.type != CityJobs.RESEARCH || j.status != 0) throw new GameError(13121, "warnning.research.queue.full");
			var bought = r.Args["resource"] as Newtonsoft.Json.Linq.JObject;
			Func<string, int> Bought = k => bought != null && bought[k] != null ? (int)bought[k] : 0;
			if (Res.Any(k => Get(p, k) + Bought(k) < Cost(row, k))) throw new GameError(13121, "alert.notenough.resource");
			PayGold(p, Bought("gold"));
			foreach (string k in Res) Add(p, k, -Math.Max(0, Cost(row, k) - Bought(k)));
			j.status = 1; j.start_time = r.Now; j.end_time = r.Now + Data.Int(row, "COST_TIME"); j.life_time = j.end_time - j.start_time;
			j.help_count = j.for_help = 0;
			j.content = new Dictionary<string, object> { { "t_id", id }, { "to_level", toLevel } };
			r.World.WatchResearch(r.Server);
			return new { player_resource = p.Resource(), job = j };
		}

		/// <summary>Researches the next level at once for the gold the client priced (time and missing resources); the resources the player has are spent.</summary>
		[Cmd(13122)]
		static object Instant(Req r)
		{
			Player p = r.Player;
			int id, toLevel;
			var row = NextLevel(r, out id, out toLevel);
			PayGold(p, r.Int("gold"));
			foreach (string k in Res) Add(p, k, -Math.Min(Get(p, k), Cost(row, k)));
			Done(p, new Job { type = CityJobs.RESEARCH, content = new Dictionary<string, object> { { "t_id", id }, { "to_level", toLevel } } });
			return new { player_config = p.Config(), player_resource = p.Resource(), techs = p.Techs };
		}

		/// <summary>Stops the research on work_id and gives its resources back.</summary>
		[Cmd(13123)]
		static object Cancel(Req r)
		{
			Player p = r.Player;
			Job j = p.Jobs.FirstOrDefault(x => x.id == r.Long("work_id"));
			if (j == null || j.type != CityJobs.RESEARCH || j.status != 1) throw new GameError(13123, "worker.notbusy");
			var row = Level(Content(j, "t_id"), Content(j, "to_level"));
			foreach (string k in Res) Add(p, k, Cost(row, k));
			j.status = 0; j.start_time = j.end_time = j.life_time = 0;
			j.content = new Dictionary<string, object>();
			return new { player_config = p.Config(), player_resource = p.Resource(), job = j };
		}

		static Dictionary<string, string> Skill(int id, int level) { return Data.Row("GDS_skill_levels", ("ID", id), ("LEVEL", level)); }

		/// <summary>Learns skill_id's to_level for one point of its tree (type 1 development, 2 monster).</summary>
		[Cmd(13111)]
		static object LevelUpSkill(Req r)
		{
			Player p = r.Player;
			int id = r.Int("skill_id"), toLevel = r.Int("to_level");
			var row = Skill(id, toLevel);
			if (row == null || toLevel != Lv(p.Skills, id) + 1) throw new GameError(13111, "skill.level.wrong");
			if (Lv(p.Skills, Data.Int(row, "REQ_SKILL1")) < Data.Int(row, "REQ_SKILL_LV1") || Lv(p.Skills, Data.Int(row, "REQ_SKILL2")) < Data.Int(row, "REQ_REQ_SKILL2_LV"))
				throw new GameError(13111, "skill.requirement.unmet");
			bool monster = Data.Int(row, "TYPE") == 2;
			if ((monster ? p.hero_monster_point : p.hero_skill_point) <= 0) throw new GameError(13111, "skill.points.notenough");
			if (monster) p.hero_monster_point--; else p.hero_skill_point--;
			p.Skills[id.ToString()] = toLevel;
			return new { skills = p.Skills, player_config = p.Config() };
		}

		/// <summary>Resets one tree (type 1 or 2) with its reset item, bought with gold when the bag has none; the points come back.</summary>
		[Cmd(13112)]
		static object ResetSkill(Req r)
		{
			Player p = r.Player;
			int type = r.Int("type"), gold = r.Int("gold"), item = type == 2 ? MONSTER_SKILL_RESET : SKILL_RESET, have;
			if (type != 1 && type != 2) throw new GameError(13112, "skill.type.wrong");
			p.Inventory.TryGetValue(item.ToString(), out have);
			if (have <= 0)
			{
				var store = Data.Row("GDS_store", ("ID", item)) ?? Data.Row("GDS_items", ("ID", item));
				if (gold <= 0 || gold < Data.Int(store, "STORE_PRICE")) throw new GameError(13112, "alert.item.notenough");
				PayGold(p, gold);
			}
			else if (have == 1) p.Inventory.Remove(item.ToString());
			else p.Inventory[item.ToString()] = have - 1;
			var tree = p.Skills.Where(s => Data.Int(Data.Row("GDS_skill", ("ID", s.Key)), "TYPE", 1) == type).ToList();
			int points = tree.Sum(s => s.Value);
			foreach (var s in tree) p.Skills.Remove(s.Key);
			if (type == 2) p.hero_monster_point += points; else p.hero_skill_point += points;
			return new {
				player_config = p.Config(), player_resource = p.Resource(),
				item = new Dictionary<string, int> { { item.ToString(), Math.Max(0, have - 1) } }, skills = p.Skills
			};
		}
	}
}
