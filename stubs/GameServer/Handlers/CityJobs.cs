// Stand-in game server: city jobs (J07-J22): builder jobs, speed-ups, collect, help, unlock, items, walls, wishing tree, VIP.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class CityJobs
	{
		public const int BUILDER = 10, RESEARCH = 20, VIP = 70, FREE_SECONDS = 300;
		/// <summary>The castle's effects on alliance help: how many helps a job may get, and the percent of its time each one cuts.</summary>
		internal const int ALLIANCE_HELP_COUNT = 105001, ALLIANCE_HELP_TIME = 105002;
		internal static int CastleLevel(Player p) { return p.City.Buildings.Where(b => b.type_id == 1).Select(b => b.level).DefaultIfEmpty(1).Max(); }
		static readonly string[] Res = { "food", "wood", "stone", "ore" };

		// ---- design tables ----
		static string TypeName(int typeId) { var b = Data.Row("GDS_buildings", ("ID", typeId)); return b == null ? "" : b["TYPE"]; }
		internal static Dictionary<string, string> Level(int typeId, int level) { return Data.Row("GDS_building_levels", ("TYPE", TypeName(typeId)), ("LEVEL", level)); }
		static Dictionary<string, string> Item(int id) { return Data.Row("GDS_items", ("ID", id)); }
		internal static int Effect(Dictionary<string, string> row, int effect)
		{
			for (int i = 1; i <= 4; i++) if (Data.Int(row, "EFFECT_" + i) == effect) return Data.Int(row, "EFFECT_" + i + "_VALUE");
			return 0;
		}
		static int Config(int id, int def) { return Data.Int(Data.Row("GDS_gameconfig", ("ID", id)), "CONTENT", def); }

		// ---- player state ----
		static int GetRes(Player p, string k) { switch (k) { case "food": return p.food; case "wood": return p.wood; case "stone": return p.stone; case "ore": return p.ore; case "silver": return p.silver; } return p.gold; }
		internal static void AddRes(Player p, string k, int v)
		{
			switch (k) { case "food": p.food += v; break; case "wood": p.wood += v; break; case "stone": p.stone += v; break; case "ore": p.ore += v; break; case "silver": p.silver += v; break; default: p.gold += v; break; }
		}
		static void PayGold(Player p, int gold)
		{
			if (gold < 0 || p.gold < gold) throw new GameError(13001, "alert.notenough.gold");
			p.gold -= gold;
		}
		static int Count(Player p, int item) { int n; return p.Inventory.TryGetValue(item.ToString(), out n) ? n : 0; }
		static Dictionary<string, int> SetCount(Player p, int item, int n)
		{
			if (n > 0) p.Inventory[item.ToString()] = n; else p.Inventory.Remove(item.ToString());
			return new Dictionary<string, int> { { item.ToString(), Math.Max(n, 0) } };
		}
		/// <summary>Takes count of an item from the bag; what is missing is bought with the gold given (at least its store price).</summary>
		static Dictionary<string, int> TakeItem(Player p, int item, int count, int gold)
		{
			var row = Item(item);
			if (row == null || count <= 0) throw new GameError(13041, "alert.item.notexist");
			int have = Count(p, item), missing = Math.Max(0, count - have);
			if (missing > 0)
			{
				if (gold <= 0 || gold < Data.Int(row, "STORE_PRICE") * missing) throw new GameError(13042, "alert.item.notenough");
				PayGold(p, gold);
			}
			return SetCount(p, item, have - (count - missing));
		}
		static Building FindBuilding(Player p, long id) { return p.City.Buildings.FirstOrDefault(b => b.building_id == id); }
		static Job FindJob(Player p, long id) { return p.Jobs.FirstOrDefault(j => j.id == id); }
		static int Content(Job j, string key) { object v; return j.content.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0; }

		// ---- builder jobs ----
		static Job IdleBuilder(Req r)
		{
			Job j = FindJob(r.Player, r.Long("jw_id"));
			if (j == null || j.type != BUILDER || j.status != 0) throw new GameError(13011, "worker.full");
			return j;
		}

		static Job StartBuilder(Req r, Job j, Building b, int subType, int toLevel, int seconds)
		{
			j.status = 1; j.start_time = r.Now; j.end_time = r.Now + seconds;
			j.sub_type = subType; j.help_count = j.for_help = 0;
			j.content = new Dictionary<string, object> { { "b_id", b.building_id }, { "b_type", b.type_id }, { "to_level", toLevel }, { "slot", b.slot } };
			r.World.WatchJobs(r.Server);
			return j;
		}

		/// <summary>Ends a job now (time up, instant or speed-up) and returns what changed, as the cmd 0 push carries it.</summary>
		public static Dictionary<string, object> Finish(Player p, Job j)
		{
			var push = new Dictionary<string, object>();
			if (j.type == BUILDER)
			{
				Building b = FindBuilding(p, Content(j, "b_id"));
				if (b != null)
				{
					if (j.sub_type == 3)
					{
						b.status = -1;
						p.City.Buildings.Remove(b);
					}
					else
					{
						b.level = Content(j, "to_level");
						b.status = 1;   // the upgrade is done (the client checks the helper on a castle at status 1)
						var row = Level(b.type_id, b.level);
						if (p.GainExp(Data.Int(row, "REWARD_XP"))) push["inventory"] = p.Inventory;
						p.power += Data.Int(row, "REWARD_POWER");
						p.EarnEventPoints(7, 0, 1);
						if (b.type_id == 1) p.City.level = b.level;
						if (b.type_id == 2) p.City.defence = Effect(row, 101007);
					}
					push["building"] = b;
					push["player_config"] = p.Config();
					TutorialCmds.Progress(p);
				}
				j.status = 0;
			}
			else if (j.type == VIP) j.status = 0;
			else if (j.type == RESEARCH)
			{
				p.Techs[Content(j, "t_id").ToString()] = Content(j, "to_level");
				j.status = 0;
				push["techs"] = p.Techs;
			}
			push["job"] = j;
			return push;
		}

		static object Result(Player p, Building b, Job j)
		{
			return new { building = b, player_resource = p.Resource(), job = j, player_config = p.Config(), inventory = p.Inventory };
		}

		/// <summary>Construct (building_id 0) or upgrade to to_level; resource holds what the quick shop bought with gold.</summary>
		[Cmd(13011)]
		static object Construct(Req r)
		{
			Player p = r.Player;
			int type = r.Int("building_type"), toLevel = r.Int("to_level"), slot = r.Int("slot_id");
			JObject paid = r.Args["resource"] as JObject ?? new JObject();
			Func<string, int> bought = k => paid[k] == null ? 0 : (int)paid[k];
			Building b = r.Long("building_id") == 0 ? null : FindBuilding(p, r.Long("building_id"));
			if (b == null)
			{
				if (p.City.Buildings.Any(x => x.slot == slot)) throw new GameError(13011, "building.slot.used");
				if (toLevel != 1 || Data.Row("GDS_buildings", ("ID", type)) == null) throw new GameError(13011, "building.not.exist");
			}
			else if (toLevel != b.level + 1) throw new GameError(13011, "building.level.wrong");
			if (b != null) type = b.type_id;
			var row = Level(type, toLevel);
			if (row == null) throw new GameError(13011, "common.maxlevel");
			Require(p, row, 13011);
			if (p.Jobs.Any(x => x.status == 1 && b != null && Content(x, "b_id") == b.building_id)) throw new GameError(13011, "worker.full");
			Job j = IdleBuilder(r);
			foreach (string k in Res)
				if (GetRes(p, k) + bought(k) < Data.Int(row, "COST_" + k.ToUpper())) throw new GameError(13011, "alert.notenough.resource");
			int item = Data.Int(row, "COST_ITEM"), need = Data.Int(row, "COST_ITEM_CNT");
			if (item > 0 && Count(p, item) + bought("item_count") < need) throw new GameError(13011, "alert.item.notenough");
			PayGold(p, bought("gold"));
			foreach (string k in Res) AddRes(p, k, -Math.Min(GetRes(p, k), Data.Int(row, "COST_" + k.ToUpper())));
			if (item > 0) SetCount(p, item, Math.Max(0, Count(p, item) - need));
			if (b == null)
			{
				b = new Building { building_id = r.World.NextId(), type_id = type, level = 0, slot = slot, collect_time = r.Now };
				p.City.Buildings.Add(b);
			}
			StartBuilder(r, j, b, b.level < 1 ? 1 : 2, toLevel, Data.Int(row, "COST_TIME"));
			return Result(p, b, j);
		}

		[Cmd(13013)]
		static object Demolish(Req r)
		{
			Player p = r.Player;
			Building b = FindBuilding(p, r.Long("building_id"));
			if (b == null || b.type_id == 1) throw new GameError(13013, "building.not.exist");
			if (p.Jobs.Any(x => x.status == 1 && Content(x, "b_id") == b.building_id)) throw new GameError(13013, "worker.full");
			Job j = IdleBuilder(r);
			StartBuilder(r, j, b, 3, b.level, Data.Int(Level(b.type_id, b.level), "COST_TIME"));
			return Result(p, b, j);
		}

		/// <summary>Cancels a builder job: the level's costs come back and the worker is free.</summary>
		[Cmd(13014)]
		static object CancelBuild(Req r)
		{
			Player p = r.Player;
			Job j = FindJob(p, r.Long("jw_id"));
			if (j == null || j.type != BUILDER || j.status != 1) throw new GameError(13014, "worker.notbusy");
			Building b = FindBuilding(p, Content(j, "b_id"));
			if (j.sub_type != 3 && b != null)
			{
				var row = Level(b.type_id, Content(j, "to_level"));
				foreach (string k in Res) AddRes(p, k, Data.Int(row, "COST_" + k.ToUpper()));
				if (b.level == 0) { b.status = -1; p.City.Buildings.Remove(b); }
			}
			j.status = 0; j.start_time = j.end_time = 0; j.for_help = j.help_count = 0;
			j.content = new Dictionary<string, object>();
			return Result(p, b, j);
		}

		/// <summary>Cancels training (jobs 31-35): the units' costs come back and the trainer is free.</summary>
		[Cmd(13023)]
		static object CancelTrain(Req r)
		{
			Player p = r.Player;
			Job j = FindJob(p, r.Long("jw_id"));
			if (j == null || j.type < 31 || j.type > 35 || j.status != 1) throw new GameError(13023, "worker.notbusy");
			var unit = Data.Row("GDS_units_levels", ("ID", Content(j, "t_type")));
			foreach (string k in Res) AddRes(p, k, Data.Int(unit, "COST_" + k.ToUpper()) * Content(j, "t_count"));
			j.status = 0; j.start_time = j.end_time = 0; j.for_help = j.help_count = 0;
			return new { player_resource = p.Resource(), player_config = p.Config(), job = j };
		}

		/// <summary>A property's percent (its effect id, e.g. 1030010 the training speed) from the player's buildings, researches and skills, as the client adds it up.</summary>
		internal static int Percent(Player p, int effect)
		{
			int sum = p.City.Buildings.Sum(b => Effect(Level(b.type_id, b.level), effect));
			foreach (var t in p.Techs) sum += Effect(Data.Row("GDS_research_levels", ("ID", t.Key), ("LEVEL", t.Value)), effect);
			foreach (var s in p.Skills) sum += Effect(Data.Row("GDS_skill_levels", ("ID", s.Key), ("LEVEL", s.Value)), effect);
			return sum;
		}

		/// <summary>The buildings a level needs (REQ_BUILDINGn at REQ_BUILDINGn_LV or higher).</summary>
		static void Require(Player p, Dictionary<string, string> row, int cmd)
		{
			for (int i = 1; i <= 2; i++)
			{
				int req = Data.Int(row, "REQ_BUILDING" + i), reqLv = Data.Int(row, "REQ_BUILDING" + i + "_LV");
				if (req > 0 && !p.City.Buildings.Any(x => x.type_id == req && x.level >= reqLv)) throw new GameError(cmd, "building.require.notmeet");
			}
		}

		/// <summary>Builds to_level at once: the resources held go, gems gold pays the rest and the time (new building when building_id is 0).</summary>
		[Cmd(13016)]
		static object Instant(Req r)
		{
			Player p = r.Player;
			int toLevel = r.Int("to_level"), gems = r.Int("gems"), slot = r.Int("slot_id");
			Building b = r.Long("building_id") == 0 ? null : FindBuilding(p, r.Long("building_id"));
			int type = b == null ? r.Int("building_type") : b.type_id;
			var row = Level(type, toLevel);
			if (row == null || (b == null ? toLevel != 1 || p.City.Buildings.Any(x => x.slot == slot) : toLevel != b.level + 1)) throw new GameError(13016, "building.level.wrong");
			if (b != null && p.Jobs.Any(x => x.status == 1 && Content(x, "b_id") == b.building_id)) throw new GameError(13016, "worker.full");
			Require(p, row, 13016);
			PayGold(p, gems);
			foreach (string k in Res) AddRes(p, k, -Math.Min(GetRes(p, k), Data.Int(row, "COST_" + k.ToUpper())));
			int item = Data.Int(row, "COST_ITEM");
			if (item > 0) SetCount(p, item, Math.Max(0, Count(p, item) - Data.Int(row, "COST_ITEM_CNT")));
			if (b == null) p.City.Buildings.Add(b = new Building { building_id = r.World.NextId(), type_id = type, slot = slot, collect_time = r.Now });
			var job = new Job { type = BUILDER, sub_type = b.level < 1 ? 1 : 2, content = new Dictionary<string, object> { { "b_id", b.building_id }, { "to_level", toLevel } } };
			Finish(p, job);
			return new { building = b, player_resource = p.Resource(), player_config = p.Config(), city = p.City, inventory = p.Inventory };
		}

		static object InstantReply(Player p, Dictionary<string, object> done)
		{
			object b, t;
			done.TryGetValue("building", out b);
			done.TryGetValue("techs", out t);
			return new { building = b, job = done["job"], player_resource = p.Resource(), player_config = p.Config(), city = p.City, techs = t };
		}

		/// <summary>Ends the time left: builder and research jobs finish, others stay to be collected.</summary>
		static Dictionary<string, object> EndNow(Req r, Job j)
		{
			j.end_time = r.Now;
			if (j.type == BUILDER || j.type == RESEARCH) return Finish(r.Player, j);
			return new Dictionary<string, object> { { "job", j } };
		}

		/// <summary>Finishes a running job for gems gold; 0 gold when the time left is within the free time (builder jobs).</summary>
		[Cmd(13051)]
		static object InstantJob(Req r)
		{
			Player p = r.Player;
			Job j = FindJob(p, r.Long("jw_id"));
			if (j == null || j.status != 1) throw new GameError(13051, "worker.notbusy");
			int left = Math.Max(0, j.end_time - r.Now), gems = r.Int("gems");
			if (j.type == VIP || gems <= 0 && (j.type != BUILDER || left > FreeSeconds(r))) throw new GameError(13051, "alert.notenough.gold");
			PayGold(p, Math.Max(0, gems));
			return InstantReply(p, EndNow(r, j));
		}

		static int FreeSeconds(Req r)
		{
			Job vip = r.Player.Jobs.FirstOrDefault(x => x.type == VIP && x.status == 1 && x.end_time > r.Now);
			var row = Data.Row("GDS_vip_service", ("VIP_LV", Math.Max(1, r.Player.vip_level)));
			return FREE_SECONDS + (vip == null || row == null ? 0 : Data.Int(row, "VIP_PRIVILEGE_NUM_2"));
		}

		/// <summary>Speed-up items: each takes VALUE seconds off; missing items are bought with gold.</summary>
		[Cmd(13050)]
		static object SpeedUp(Req r)
		{
			Player p = r.Player;
			Job j = FindJob(p, r.Long("jw_id"));
			int item = r.Int("item_id"), count = r.Int("item_count");
			if (j == null || j.status != 1) throw new GameError(13050, "worker.notbusy");
			var items = TakeItem(p, item, count, r.Int("gold"));
			int seconds = Data.Int(Item(item), "VALUE") * count;
			if (item == 20101 || item == 20102) seconds = Math.Max(0, j.end_time - r.Now) * Data.Int(Item(item), "VALUE") / 100;
			j.end_time -= seconds;
			Dictionary<string, object> done = j.end_time <= r.Now ? EndNow(r, j) : new Dictionary<string, object> { { "job", j } };
			object b;
			done.TryGetValue("building", out b);
			return new { job = j, building = b, player_resource = p.Resource(), item = items };
		}

		// ---- resources ----
		static readonly Dictionary<int, (string res, int income, int cap)> Producers = new Dictionary<int, (string, int, int)> {
			{ 16, ("food", 102001, 102011) }, { 17, ("wood", 102002, 102012) }, { 18, ("stone", 102003, 102013) }, { 19, ("ore", 102004, 102014) } };

		/// <summary>What a farm, logging camp, quarry or mine holds: what was left (last_collect_count) plus its hourly income since collect_time, up to its capacity.</summary>
		public static int Produced(Building b, int now)
		{
			(string res, int income, int cap) e;
			if (!Producers.TryGetValue(b.type_id, out e)) return 0;
			var row = Level(b.type_id, b.level);
			return (int)Math.Min(Effect(row, e.cap), b.last_collect_count + (long)Effect(row, e.income) * Math.Max(0, now - b.collect_time) / 3600);
		}

		[Cmd(13015)]
		static object Collect(Req r)
		{
			Player p = r.Player;
			Building b = FindBuilding(p, r.Long("building_id"));
			if (b == null || !Producers.ContainsKey(b.type_id) || b.level < 1) throw new GameError(13015, "building.not.exist");
			int n = Produced(b, r.Now);
			AddRes(p, Producers[b.type_id].res, n);
			b.collect_time = r.Now;
			b.last_collect_count = 0;
			return new { building = b, player_resource = p.Resource() };
		}

		/// <summary>Asks the alliance to help a running job.</summary>
		[Cmd(16063)]
		static object AskHelp(Req r)
		{
			Player p = r.Player;
			Job j = FindJob(p, r.Long("job_id"));
			if (p.alliance_id == 0 || r.Long("alliance_id") != p.alliance_id) throw new GameError(16063, "alliance.not.exist");
			if (j == null || j.status != 1 || j.for_help != 0) throw new GameError(16063, "alliance.help.requested");
			j.for_help = 1;
			j.max_help_count = Effect(Level(1, CastleLevel(p)), ALLIANCE_HELP_COUNT);   // the castle's help count
			r.World.PushMembers(r.World.AllianceOf(p), p, World.NOTICE_TIP_HELP);   // the others' help badges
			return new { job = j };
		}

		/// <summary>Opens field 4, 5 or 6 once the castle reaches level 2, 5 or 10.</summary>
		[Cmd(13085)]
		static object UnlockField(Req r)
		{
			City c = r.Player.City;
			string slot = r.Int("slot_pos").ToString();
			int need = slot == "4" ? 2 : slot == "5" ? 5 : slot == "6" ? 10 : int.MaxValue;
			Building castle = c.Buildings.FirstOrDefault(b => b.type_id == 1);
			if (!c.lock_slot.ContainsKey(slot) || c.lock_slot[slot] == 1 || castle == null || castle.level < need) throw new GameError(13085, "unlock.slot.condition");
			c.lock_slot[slot] = 1;
			return new { city = c };
		}

		// ---- items ----
		static int StorePrice(int item)
		{
			var s = Data.Row("GDS_store", ("ID", item));
			return s != null ? Data.Int(s, "STORE_PRICE") : Data.Int(Item(item), "STORE_PRICE");
		}

		[Cmd(13040)]
		static object BuyItem(Req r)
		{
			Player p = r.Player;
			int item = r.Int("item_id"), count = r.Int("item_count");
			if (Item(item) == null || count <= 0) throw new GameError(13040, "alert.item.notexist");
			PayGold(p, StorePrice(item) * count);
			return new { item = SetCount(p, item, Count(p, item) + count), player_resource = p.Resource() };
		}

		/// <summary>Uses resource (type 1) and stamina items.</summary>
		static object Use(Player p, int item, int count, int now = 0)
		{
			var row = Item(item);
			if (row == null || count <= 0 || Count(p, item) < count) throw new GameError(13041, "alert.item.notenough");
			object buff = PlayerItems.UseBuff(p, item, count, now);
			if (buff != null) return buff;
			string[] name = row["NAME"].Split('.');
			if (Data.Int(row, "TYPE") == 1 && Res.Contains(name[1])) AddRes(p, name[1], Data.Int(row, "VALUE") * count);
			else if (name[1] == "stamina") p.SetStamina(p.Stamina(now) + Data.Int(row, "VALUE") * count, now);
			else throw new GameError(13041, "alert.item.cannot.use");
			return new { player_resource = p.Resource(), player_config = p.Config(), item = SetCount(p, item, Count(p, item) - count) };
		}

		[Cmd(13041)] static object UseItem(Req r) { return Use(r.Player, r.Int("item_id"), r.Int("item_count"), r.Now); }

		[Cmd(13042)]
		static object BuyAndUse(Req r)
		{
			Player p = r.Player;
			int item = r.Int("item_id"), count = Math.Max(1, r.Int("item_count"));
			if (Item(item) == null) throw new GameError(13042, "alert.item.notexist");
			PayGold(p, StorePrice(item) * count);
			SetCount(p, item, Count(p, item) + count);
			return Use(p, item, count, r.Now);
		}

		// ---- castle and walls ----
		static int MaxDurability(City c) { return Data.Int(Data.Row("GDS_castle_fire", ("CASTLE_LV", Math.Max(1, c.level))), "DURABILITY", 100); }

		static int WallCapacity(City c)
		{
			Building w = c.Buildings.FirstOrDefault(b => b.type_id == 2);
			return w == null ? 0 : Effect(Level(2, w.level), 101007);
		}

		/// <summary>Repairs the wall by gameconfig 102001 points, once every 102002 seconds.</summary>
		[Cmd(13082)]
		static object RepairWall(Req r)
		{
			City c = r.Player.City;
			int cap = WallCapacity(c);
			if (c.defence >= cap) throw new GameError(13082, "wall.defense.full");
			if (c.update_time + Config(102002, 1800) > r.Now) throw new GameError(13082, "wall.defense.repairing");
			c.defence = Math.Min(cap, c.defence + Config(102001, 1));
			c.update_time = r.Now;
			return c;
		}

		/// <summary>Fills the castle durability with item 40301 (bought with gold when missing).</summary>
		[Cmd(13083)]
		static object FillDurability(Req r)
		{
			Player p = r.Player;
			var items = TakeItem(p, 40301, 1, r.Int("gold"));
			p.City.durability = MaxDurability(p.City);
			p.City.durability_update = r.Now;
			return new { city = p.City, item = items };
		}

		/// <summary>Fills the wall defence with item 40302 (bought with gold when missing).</summary>
		[Cmd(13084)]
		static object FillDefense(Req r)
		{
			Player p = r.Player;
			if (p.City.defence >= WallCapacity(p.City)) throw new GameError(13084, "wall.defense.full");
			var items = TakeItem(p, 40302, 1, r.Int("gold"));
			p.City.defence = WallCapacity(p.City);
			p.City.update_time = r.Now;
			return new { city = p.City, item = items };
		}

		// ---- wishing tree ----
		static Wish WishOf(Req r)
		{
			Player p = r.Player;
			var today = DateTimeOffset.FromUnixTimeSeconds(r.Now).UtcDateTime.Date;
			if (p.Wish == null) p.Wish = new Wish();
			if (DateTimeOffset.FromUnixTimeSeconds(p.Wish.last_wish_time).UtcDateTime.Date != today)
			{
				p.Wish.free_count = Data.Int(Data.Row("GDS_wishtree", ("LEVEL", p.Wish.wish_level)), "FREE", 3);
				foreach (var t in p.Wish.wish_content) { t["f"] = 0; t["g"] = 0; t["i"] = 0; }
				p.Wish.last_wish_time = r.Now;
			}
			return p.Wish;
		}

		[Cmd(13106)] static object WishInfo(Req r) { return new { player_wish = WishOf(r), player_resource = r.Player.Resource(), reward_rate = 0 }; }

		/// <summary>A wish for resource type 1..5: free while free or item wishes are left, else (g + 1) * 2 gold.</summary>
		[Cmd(13105)]
		static object MakeWish(Req r)
		{
			Player p = r.Player;
			Wish w = WishOf(r);
			int type = r.Int("type"), gold = r.Int("gold");
			var t = w.wish_content.FirstOrDefault(x => x["t"] == type);
			var row = Data.Row("GDS_wishtree", ("LEVEL", w.wish_level));
			if (t == null || row == null) throw new GameError(13105, "wishingtree.type.wrong");
			if (w.free_count + w.item_count > 0)
			{
				if (w.free_count > 0) { w.free_count--; t["f"]++; } else { w.item_count--; t["i"]++; }
			}
			else
			{
				if (gold < (t["g"] + 1) * 2) throw new GameError(13105, "alert.notenough.gold");
				PayGold(p, gold);
				t["g"]++;
			}
			int rate = r.World.Random.Next(10) == 0 ? 2 : 1;
			string[] cols = { "", "FOOD", "WOOD", "STONE", "ORE", "SILVER" };
			AddRes(p, cols[type].ToLower(), Data.Int(row, "WISH_" + cols[type]) * rate);
			w.last_wish_time = r.Now;
			if (++w.wish_exp >= Data.Int(row, "XP_REQUIRED", int.MaxValue) && Data.Row("GDS_wishtree", ("LEVEL", w.wish_level + 1)) != null)
			{
				w.wish_exp = 0;
				w.wish_level++;
			}
			return new { player_wish = w, player_resource = p.Resource(), reward_rate = rate };
		}

		// ---- VIP ----
		/// <summary>Activates VIP for the item's VALUE seconds (added to a running VIP time).</summary>
		[Cmd(13171)]
		static object VipStart(Req r)
		{
			Player p = r.Player;
			int item = r.Int("item_id");
			var row = Item(item);
			if (row == null || !row["NAME"].StartsWith("item.vipactive")) throw new GameError(13171, "alert.item.notexist");
			var items = TakeItem(p, item, 1, r.Int("gold"));
			Job j = p.Jobs.FirstOrDefault(x => x.type == VIP);
			if (j == null) p.Jobs.Add(j = new Job { id = r.World.NextId(), player_id = p.player_id, type = VIP });
			if (j.status != 1 || j.end_time < r.Now) { j.status = 1; j.start_time = r.Now; j.end_time = r.Now; }
			j.end_time += Data.Int(row, "VALUE");
			r.World.WatchJobs(r.Server);
			return new { item = items, player_resource = p.Resource(), job = j };
		}

		/// <summary>Adds VIP points (VALUE each); the level follows GDS_vip_service.</summary>
		[Cmd(13172)]
		static object VipPoints(Req r)
		{
			Player p = r.Player;
			int item = r.Int("item_id"), count = Math.Max(1, r.Int("item_count"));
			var row = Item(item);
			if (row == null || !row["NAME"].StartsWith("item.vippoint")) throw new GameError(13172, "alert.item.notexist");
			var items = TakeItem(p, item, count, r.Int("gold"));
			p.vip_exp += Data.Int(row, "VALUE") * count;
			foreach (var lv in Data.Table("GDS_vip_service"))
				if (p.vip_exp >= Data.Int(lv, "VIPLVUP_COUNT")) p.vip_level = Math.Max(p.vip_level, Data.Int(lv, "VIP_LV"));
			return new { item = items, player_resource = p.Resource(), player_config = p.Config() };
		}
	}
}
