// Stand-in game server: troops and traps (13021 train, 13022 instant, 13024 collect, 13025 dismiss), the hospital
// (13071 heal, 13072 dismiss wounded, 13073 collect, 13074 instant heal), the embassy's list (13033) and the watchtower
// (13060, also pushed when a march sets out for a city). Sending reinforcements back is the march recall, 13032.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class TroopsCmds
	{
		static readonly string[] Res = { "food", "wood", "stone", "ore" };
		/// <summary>The training-speed effect (property 103001, a percent): training takes base / (1 + percent / 100).</summary>
		const int TRAINING_SPEED = 1030010;

		static Dictionary<string, string> Unit(int id)
		{
			return Data.Row("GDS_units_levels", ("ID", id)) ?? throw new GameError(13020, "troops.error.unknown");
		}

		static bool IsTrap(Dictionary<string, string> unit) { return Data.Int(unit, "TYPE") == 10; }

		static int Get(Player p, string res) { return res == "food" ? p.food : res == "wood" ? p.wood : res == "stone" ? p.stone : p.ore; }

		static void Set(Player p, string res, int v)
		{
			if (res == "food") p.food = v; else if (res == "wood") p.wood = v; else if (res == "stone") p.stone = v; else p.ore = v;
		}

		/// <summary>Resource → amount for units of the given counts (suffix "" to train, "_HEAL" to heal), and the seconds it takes.</summary>
		static Dictionary<string, int> Cost(Dictionary<string, int> units, string suffix, out int seconds)
		{
			var cost = Res.ToDictionary(r => r, r => 0);
			seconds = 0;
			foreach (var u in units)
			{
				var row = Unit(int.Parse(u.Key));
				foreach (string r in Res) cost[r] += Data.Int(row, "COST_" + r.ToUpper() + suffix) * u.Value;
				seconds += Data.Int(row, "COST_TIME" + suffix) * u.Value;
			}
			return cost;
		}

		/// <summary>Pays a cost from the resources plus the extra the player bought (args "resource") with its gold.</summary>
		static void Pay(Player p, Dictionary<string, int> cost, JObject extra)
		{
			Func<string, int> x = k => extra == null || extra[k] == null ? 0 : (int)extra[k];
			if (x("gold") > p.gold) throw new GameError(13020, "troops.error.gold");
			if (Res.Any(r => Get(p, r) + x(r) < cost[r])) throw new GameError(13020, "troops.error.resource");
			foreach (string r in Res) Set(p, r, Math.Max(0, Get(p, r) - cost[r]));
			p.gold -= x("gold");
		}

		/// <summary>Pays gold, then whatever resources there are toward the cost (the gold covered the rest).</summary>
		static void PayGold(Player p, int gold, Dictionary<string, int> cost)
		{
			if (gold < 0 || gold > p.gold) throw new GameError(13020, "troops.error.gold");
			p.gold -= gold;
			foreach (string r in Res) Set(p, r, Math.Max(0, Get(p, r) - cost[r]));
		}

		static Job MyJob(Req r, Func<Job, bool> kind)
		{
			Job j = r.Player.Jobs.FirstOrDefault(x => x.id == r.Long("jw_id") && kind(x));
			return j ?? throw new GameError(13020, "troops.error.unknown");
		}

		/// <summary>Adds (or with a negative count removes) units to the city and their power.</summary>
		static void AddUnits(Player p, Dictionary<string, int> units, int sign = 1)
		{
			foreach (var u in units)
			{
				var row = Unit(int.Parse(u.Key));
				var box = IsTrap(row) ? p.Traps : p.Troops;
				int have = box.GetValueOrDefault(u.Key);
				if (u.Value < 0 || sign < 0 && u.Value > have) throw new GameError(13020, "troops.error.count");
				box[u.Key] = have + sign * u.Value;
				p.power = Math.Max(0, p.power + sign * (long)Data.Int(row, "REWARD_POWER") * u.Value);
			}
		}

		static Dictionary<string, int> Counts(Req r, string key)
		{
			var d = (r.Args[key] as JObject)?.ToObject<Dictionary<string, int>>() ?? new Dictionary<string, int>();
			d = d.Where(kv => kv.Value != 0).ToDictionary(kv => kv.Key, kv => kv.Value);
			if (d.Count == 0 || d.Values.Any(v => v < 0)) throw new GameError(13020, "troops.error.count");
			return d;
		}

		static void Finish(Job j) { j.status = 0; j.content = new Dictionary<string, object>(); }

		[Cmd(13021)] static object Train(Req r)
		{
			Player p = r.Player;
			var unit = Unit(r.Int("troop_type"));
			Job j = MyJob(r, x => x.type == World.TrainJobType(Data.Int(unit, "TYPE")));
			if (j.status != 0) throw new GameError(13020, "troops.error.busy");
			int count = r.Int("troop_count"), seconds;
			if (count <= 0) throw new GameError(13020, "troops.error.count");
			Pay(p, Cost(new Dictionary<string, int> { { unit["ID"], count } }, "", out seconds), r.Args["resource"] as JObject);
			seconds = (int)Math.Floor(seconds / (1 + CityJobs.Percent(p, TRAINING_SPEED) * 0.01));
			j.status = 1; j.start_time = r.Now; j.end_time = r.Now + seconds;
			j.content = new Dictionary<string, object> { { "t_type", int.Parse(unit["ID"]) }, { "t_count", count } };
			return new { player_resource = p.Resource(), job = j };
		}

		[Cmd(13024)] static object TrainCollect(Req r)
		{
			Player p = r.Player;
			Job j = MyJob(r, x => x.type > 30 && x.type < 36);
			if (j.status != 1 || j.end_time > r.Now + 1) throw new GameError(13020, "troops.error.notready");
			AddUnits(p, new Dictionary<string, int> { { j.content["t_type"].ToString(), Convert.ToInt32(j.content["t_count"]) } });
			p.EarnEventPoints(3, Convert.ToInt32(j.content["t_type"]), Convert.ToInt32(j.content["t_count"]));
			Finish(j);
			TutorialCmds.Progress(p);
			return new { job = j, troops = p.Troops, traps = p.Traps, player_config = p.Config() };
		}

		[Cmd(13022)] static object InstantTrain(Req r)
		{
			Player p = r.Player;
			var units = new Dictionary<string, int> { { Unit(r.Int("troop_type"))["ID"], r.Int("troop_count") } };
			if (units.Values.First() <= 0) throw new GameError(13020, "troops.error.count");
			int seconds;
			PayGold(p, r.Int("gems"), Cost(units, "", out seconds));
			AddUnits(p, units);
			p.EarnEventPoints(3, r.Int("troop_type"), units.Values.First());
			TutorialCmds.Progress(p);
			return new { player_resource = p.Resource(), player_config = p.Config(), troops = p.Troops, traps = p.Traps };
		}

		[Cmd(13025)] static object Dismiss(Req r)
		{
			Player p = r.Player;
			AddUnits(p, new Dictionary<string, int> { { Unit(r.Int("utype"))["ID"], r.Int("ucount") } }, -1);
			return new { troops = p.Troops, traps = p.Traps, player_resource = p.Resource(), player_config = p.Config() };
		}

		/// <summary>Checks there are that many wounded units in the hospital and, with take, takes them out.</summary>
		static void Wounded(Player p, Dictionary<string, int> units, bool take)
		{
			if (units.Any(u => u.Value > p.HoldTroops.GetValueOrDefault(u.Key))) throw new GameError(13020, "troops.error.count");
			if (take) foreach (var u in units) p.HoldTroops[u.Key] -= u.Value;
		}

		[Cmd(13071)] static object Heal(Req r)
		{
			Player p = r.Player;
			Job j = MyJob(r, x => x.type == World.HOSPITAL_JOB);
			if (j.status != 0) throw new GameError(13020, "troops.error.busy");
			var units = Counts(r, "cure_troops");
			int seconds;
			var cost = Cost(units, "_HEAL", out seconds);
			Wounded(p, units, false);
			Pay(p, cost, r.Args["resource"] as JObject);
			Wounded(p, units, true);
			foreach (var u in units) p.CureTroops[u.Key] = u.Value;
			j.status = 1; j.start_time = r.Now; j.end_time = r.Now + seconds;
			j.content = new Dictionary<string, object> { { "troops", units } };
			return new { job = j, hold_troops = p.HoldTroops, cure_troops = p.CureTroops, player_resource = p.Resource() };
		}

		[Cmd(13073)] static object HealCollect(Req r)
		{
			Player p = r.Player;
			Job j = MyJob(r, x => x.type == World.HOSPITAL_JOB);
			if (j.status != 1 || j.end_time > r.Now + 1) throw new GameError(13020, "troops.error.notready");
			var units = p.CureTroops.Where(u => u.Value > 0).ToDictionary(u => u.Key, u => u.Value);
			AddUnits(p, units);
			p.troops_healed += units.Values.Sum();
			p.CureTroops.Clear();
			Finish(j);
			return new { job = j, troops = p.Troops, cure_troops = p.CureTroops, player_config = p.Config() };
		}

		[Cmd(13074)] static object InstantHeal(Req r)
		{
			Player p = r.Player;
			var units = Counts(r, "cure_troops");
			int seconds;
			var cost = Cost(units, "_HEAL", out seconds);
			Wounded(p, units, false);
			PayGold(p, r.Int("gems"), cost);
			Wounded(p, units, true);
			AddUnits(p, units);
			p.troops_healed += units.Values.Sum();
			return new { hold_troops = p.HoldTroops, cure_troops = p.CureTroops, player_resource = p.Resource(), troops = p.Troops, player_config = p.Config() };
		}

		[Cmd(13072)] static object DismissWounded(Req r)
		{
			Player p = r.Player;
			Wounded(p, new Dictionary<string, int> { { Unit(r.Int("utype"))["ID"], Math.Max(0, r.Int("ucount")) } }, true);
			return new { hold_troops = p.HoldTroops };
		}

		static int Get(Job j, string key) { object v; return j.content.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0; }

		/// <summary>Other players' marches (job type 40) heading for, or (staying) staying in, this player's city.</summary>
		static IEnumerable<(Player owner, Job job)> MarchesTo(World w, Player p, bool staying)
		{
			return w.Players.Values.Where(o => o != p).SelectMany(o => o.Jobs.Select(j => (o, j)))
				.Where(x => x.j.type == WorldMapCmds.MARCH && x.j.status == 1 && Get(x.j, "end_x") == p.City.xCoord && Get(x.j, "end_y") == p.City.yCoord
					&& Get(x.j, "march_type") != WorldMapCmds.BACK && (Get(x.j, "staying") == 1) == staying);
		}

		/// <summary>The reinforcements in the embassy: allies' reinforce marches on their way (status 0) or staying (1).</summary>
		[Cmd(13033)] static object ReinforceList(Req r)
		{
			return new {
				list = MarchesTo(r.World, r.Player, false).Concat(MarchesTo(r.World, r.Player, true)).Where(x => Get(x.job, "march_type") == WorldMapCmds.REINFORCE)
					.Select(x => new { job_id = x.job.id, march_id = x.job.id, x.owner.player_id, x.owner.player_name, player_icon = x.owner.avatar, march_type = Get(x.job, "march_type"), troops = x.job.content["troops"], status = Get(x.job, "staying") }).ToList()
			};
		}

		/// <summary>ApiMarchInfo of a march coming to the city.</summary>
		static object MarchInfo(World w, Player owner, Job j)
		{
			Alliance a;
			w.Alliances.TryGetValue(owner.alliance_id, out a);
			var troops = (Dictionary<string, int>)j.content["troops"];
			return new {
				owner.player_id, owner.player_name, player_avatar = owner.avatar, player_level = owner.level, owner.alliance_id, alliance_tag = a == null ? null : a.tag,
				march_type = Get(j, "march_type"), target_objtype = Get(j, "target_objtype"), target_objid = j.content["target_objid"], start_x = Get(j, "start_x"), start_y = Get(j, "start_y"),
				j.start_time, j.end_time, troops_power = troops.Sum(t => Data.Int(Unit(int.Parse(t.Key)), "REWARD_POWER") * t.Value), troops, troops_bonus = new List<int>(),
				other_player_ids = new List<int>(), other_player_names = new List<string>(), other_player_avatars = new List<int>(), other_troops = new List<Dictionary<string, int>>()
			};
		}

		/// <summary>The watchtower: marches of other players on their way to this city.</summary>
		[Cmd(13060)] static object WatchTower(Req r)
		{
			return new { march_infos = MarchesTo(r.World, r.Player, false).Select(x => MarchInfo(r.World, x.owner, x.job)).ToList() };
		}

		/// <summary>Push 13060 to the player whose city a new march (job type 40) is heading for; call it where the march sets out.</summary>
		public static void MarchSetOut(Server s, Job j)
		{
			Player owner = s.World.Find(j.player_id);
			Player target = s.World.Players.Values.FirstOrDefault(p => p != owner && p.City != null && p.City.xCoord == Get(j, "end_x") && p.City.yCoord == Get(j, "end_y"));
			if (owner == null || target == null) return;
			Alliance a;
			s.World.Alliances.TryGetValue(owner.alliance_id, out a);
			s.Push(target, 13060, new { attacker_id = owner.player_id, attacker_name = owner.player_name, arrive_time = j.end_time, attack_type = Get(j, "march_type"), attacker_alliance_tag = a == null ? null : a.tag });
		}
	}
}
