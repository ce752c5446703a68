// Stand-in game server: the world map (J34-J50): tiles, tile info, the other kingdom, mini-map, bookmarks, explore, marches, relocate, merchant, market.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class WorldMapCmds
	{
		public const int HOSPITAL = 15, MARCH = 40, ATTACK = 1, BACK = 2, REINFORCE = 3, TRANSPORT = 4, SPY = 5, GATHER = 6, RESIDE = 7, REINFORCE_RESIDE = 11, TOWER = 15;
		public const int SECONDS_PER_TILE = 2, MIN_SECONDS = 10, MAX_MARCHES = 3;
		static readonly string[] Res = { "food", "wood", "stone", "ore" };

		static Dictionary<string, string> Unit(string id) { return Data.Row("GDS_units_levels", ("ID", id)); }
		static long Sum(Dictionary<string, int> troops, string col) { return troops == null ? 0 : troops.Sum(t => (long)t.Value * Data.Int(Unit(t.Key), col, 1)); }
		/// <summary>The client's hex distance: odd-r offset cells (x a column, y a row) in cube coordinates.</summary>
		static int HexDistance(int x1, int y1, int x2, int y2)
		{
			int q1 = x1 - (y1 - (y1 & 1)) / 2, q2 = x2 - (y2 - (y2 & 1)) / 2;
			return Math.Max(Math.Abs(q1 - q2), Math.Max(Math.Abs(y1 - y2), Math.Abs(q1 + y1 - q2 - y2)));
		}
		/// <summary>
		/// A march's time as its window shows it: the hex tiles x gameconfig 101005 seconds over the speed, which is the slowest
		/// troop's (a scout's 101006, a transport's 101011, a fog tower builder's 24, the hero's by level) raised by the march speed percent.
		/// </summary>
		internal static int Seconds(Player p, int type, Dictionary<string, int> troops, int x1, int y1, int x2, int y2)
		{
			Func<int, int, int> config = (id, def) => Data.Int(Data.Row("GDS_gameconfig", ("ID", id)), "CONTENT", def);
			float bonus = 1 + CityJobs.Percent(p, 1030100) / 100f;
			float speed = troops.Count > 0 ? troops.Keys.Min(k => Data.Int(Unit(k), "SPEED", 10)) * bonus
				: type == TOWER ? 24 : type == SPY ? config(101006, 24) * bonus : type == TRANSPORT ? config(101011, 20) * bonus
				: Data.Int(Data.Row("GDS_hero", ("LEVEL", p.level)), "MARCH_SPEED", 10) * (1 + CityJobs.Percent(p, 1040020) / 100f);
			return Math.Max(1, (int)Math.Floor(HexDistance(x1, y1, x2, y2) * config(101005, 120) / speed));
		}
		/// <summary>The client's view point kinds (MapViewPointType).</summary>
		const int VIEW_EXPLORE = 1, VIEW_TOWER = 3;
		static IEnumerable<JToken> List(Req r, string key) { return r.Args[key] as JArray ?? new JArray(); }
		static Dictionary<string, int> Dict(Req r, string key)
		{
			JObject o = r.Args[key] as JObject;
			return o == null ? new Dictionary<string, int>() : o.Properties().Where(p => (int)p.Value > 0).ToDictionary(p => p.Name, p => (int)p.Value);
		}
		static Player Owner(World w, Job j) { return w.Find(j.player_id); }
		static MapObj LineOf(World w, Job j) { return w.MapObjs.Values.FirstOrDefault(o => o.obj_type == MapObj.LINE && o.March == j); }
		static void Set(Job j, string key, object v) { j.content[key] = v; }
		static int Get(Job j, string key) { object v; return j.content.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0; }

		/// <summary>Objects of each chunk asked for (cells are chunk indices), with the marches of the kingdom.</summary>
		static object Map(Req r, int kingdom)
		{
			var cells = List(r, "cells").Select(c => ((int)c["x"], (int)c["y"])).ToList();
			// one cell (the map opened, a search) stands for the whole grid around it, as the map's edge slices take it loaded
			if (cells.Count == 1) cells = (from dx in new[] { -1, 0, 1 } from dy in new[] { -1, 0, 1 } select (cells[0].Item1 + dx, cells[0].Item2 + dy)).ToList();
			var objs = cells.SelectMany(c => r.World.Chunk(kingdom, c.Item1, c.Item2)).ToList();
			objs.AddRange(r.World.MapObjs.Values.Where(o => o.obj_type == MapObj.LINE && o.Kingdom == kingdom));
			return new { scene_objs = objs };
		}

		[Cmd(15001)] static object MapTiles(Req r) { return Map(r, World.KINGDOM); }

		/// <summary>Sent on the second kingdom's socket: its map.</summary>
		[Cmd(11007)] static object OtherKingdomMap(Req r) { return Map(r, World.KINGDOM2); }

		/// <summary>The object on a cell with what is going on there: resources left, the march gathering or residing, a monster's hp.</summary>
		[Cmd(15005)]
		static object TileInfo(Req r)
		{
			int x = r.Int("x"), y = r.Int("y");
			Player owner = r.World.Players.Values.FirstOrDefault(p => p.City != null && p.City.xCoord == x && p.City.yCoord == y);
			MapObj o = owner != null ? r.World.CityObj(owner) : r.World.ObjAt(World.KINGDOM, x, y);
			if (o == null) return new { x, y, obj_type = -1 };
			Job m = o.March;
			return new {
				o.obj_id, o.obj_type, o.x, o.y, o.states, o.hp, o.player_id, o.player_name,
				total = m == null ? o.Amount : Get(m, "load"), load = m == null ? 0 : Get(m, "load"), speed = m == null ? 0 : Rate(o), speed_base = m == null ? 0 : Rate(o),
				start_time = m == null ? o.start_time : m.start_time, end_time = m == null ? o.end_time : m.end_time,
				troops = m == null ? null : m.content["troops"], attack_time = 0, streak_level = 0, res_amount = o.Amount, res_amount_got = o.Got
			};
		}

		/// <summary>Troops of a march (the rally troop list of one march).</summary>
		[Cmd(13037)]
		static object MarchTroops(Req r)
		{
			Job j = r.World.Players.Values.SelectMany(p => p.Jobs).FirstOrDefault(x => x.id == r.Long("jw_id") && x.type == MARCH);
			if (j == null) throw new GameError(13037, "march.not.exist");
			return new { job = j, troops = j.content["troops"] };
		}

		/// <summary>Member cities of the player's alliance.</summary>
		[Cmd(16016)]
		static object MemberPositions(Req r)
		{
			Alliance a;
			if (!r.World.Alliances.TryGetValue(r.Player.alliance_id, out a)) return new { member_pos_list = new object[0] };
			return new {
				member_pos_list = a.Members.Select(r.World.Find).Where(p => p != null && p.City != null)
					.Select(p => new { id = p.player_id, name = p.player_name, p.power, p.alliance_pos, x = p.City.xCoord, y = p.City.yCoord }).ToList()
			};
		}

		// ---- bookmarks ----
		static Bookmark FillBookmark(Req r, Bookmark b)
		{
			string name = r.Str("name").Trim();
			if (name.Length == 0) throw new GameError(13404, "bookmark.name.empty");
			b.name = name; b.type = r.Int("type"); b.x = r.Int("x"); b.y = r.Int("y");
			return b;
		}

		[Cmd(13404)]
		static object SaveBookmark(Req r)
		{
			var list = r.Player.Bookmarks;
			int world = r.Int("world_id", World.KINGDOM);
			if (list.Any(b => b.world_id == world && b.x == r.Int("x") && b.y == r.Int("y"))) throw new GameError(13404, "bookmark.exist");
			Bookmark n = FillBookmark(r, new Bookmark { id = r.World.NextId(), world_id = world });
			list.Add(n);
			return new { bookmark_info = n };
		}

		[Cmd(13405)]
		static object UpdateBookmark(Req r)
		{
			Bookmark b = r.Player.Bookmarks.FirstOrDefault(x => x.id == r.Int("id"));
			if (b == null) throw new GameError(13405, "bookmark.not.exist");
			return new { bookmark_info = FillBookmark(r, b) };
		}

		[Cmd(13406)]
		static object DeleteBookmark(Req r)
		{
			if (r.Player.Bookmarks.RemoveAll(x => x.id == r.Int("id")) == 0) throw new GameError(13406, "bookmark.not.exist");
			return new { };
		}

		// ---- fog ----
		/// <summary>
		/// Explores a fogged cell for explore points: the hex distance from the city times gameconfig 103003 (as the window
		/// counts them); a view point with the Explore radius for its time, and a small reward.
		/// </summary>
		[Cmd(13401)]
		static object Explore(Req r)
		{
			Player p = r.Player;
			int cost = HexDistance(p.City.xCoord, p.City.yCoord, r.Int("x"), r.Int("y")) * Data.Int(Data.Row("GDS_gameconfig", ("ID", 103003)), "CONTENT", 1);
			if (p.view_point < cost) throw new GameError(13401, "alert.notice.explore.point");
			var row = Data.Row("GDS_view_config", ("TYPE", "Explore"), ("LEVEL", 1));
			p.view_point -= cost;
			p.last_view_update_time = r.Now;
			p.food += 100;
			var view = new MapView { op = "add", type = VIEW_EXPLORE, x = r.Int("x"), y = r.Int("y"), radius = Data.Int(row, "VIEW", 2), end_time = r.Now + Data.Int(row, "ENDING", 3600), player_id = p.player_id, player_name = p.player_name, hp = 0 };
			p.MapViews.Add(view);
			return new { player_config = p.Config(), explore_info = view, rewards = new { player_resource = p.Resource(), player_config = p.Config() } };
		}

		// ---- marches ----
		/// <summary>
		/// A march from the city to a cell: the troops leave the city, a march job and its line come up,
		/// and the clock brings it there (Tick). Spy costs food by castle level; transport carries resources.
		/// </summary>
		[Cmd(13031)]
		static object CreateMarch(Req r)
		{
			Player p = r.Player;
			World w = r.World;
			int type = r.Int("march_type"), ex = r.Int("end_x"), ey = r.Int("end_y");
			var troops = Dict(r, "troops");
			var res = Dict(r, "resources").ToDictionary(x => int.TryParse(x.Key, out int i) && i >= 1 && i <= 4 ? Res[i - 1] : x.Key, x => x.Value);
			if (p.Jobs.Count(j => j.type == MARCH && j.status == 1) >= MAX_MARCHES) throw new GameError(13031, "alert.notice.marchslot.full");
			MapObj target = w.ObjAt(World.KINGDOM, ex, ey);
			bool hero = type == ATTACK && troops.Count == 0 && target != null && target.obj_type == MapObj.MONSTER;
			if (type != SPY && type != TOWER && type != TRANSPORT && !hero && troops.Count == 0) throw new GameError(13031, "alert.notice.march.notroops");
			int stamina = hero ? Data.Int(Data.Row("GDS_monster", ("ID", target.obj_typeid)), "STAMINA_COST", 1) : 0;
			if (hero && p.Stamina(r.Now) < stamina) throw new GameError(13031, "alert.notice.stamina.notenough");
			foreach (var t in troops)
			{
				int have;
				if (!p.Troops.TryGetValue(t.Key, out have) || have < t.Value) throw new GameError(13031, "alert.notice.march.notroops");
			}
			if (type == RallyCmds.STARTUP || type == RallyCmds.JOIN) return RallyCmds.March(r, type, troops);
			foreach (var x in res) if (GetRes(p, x.Key) < x.Value) throw new GameError(13031, "alert.notenough.resource");
			Player targetPlayer = w.Players.Values.FirstOrDefault(q => q.City != null && q.City.xCoord == ex && q.City.yCoord == ey);
			bool resource = target != null && target.obj_type >= MapObj.FOOD && target.obj_type <= MapObj.ORE;
			if (type == ATTACK && targetPlayer == null && target == null) type = RESIDE;
			if (type == ATTACK && resource && (target.March == null || target.player_id == p.player_id)) type = GATHER;
			if (type == GATHER && (target == null || target.obj_type < MapObj.FOOD || target.obj_type > MapObj.ORE || (target.March != null && target.player_id != p.player_id)))
				throw new GameError(13031, "alert.notice.gather.occupied");
			if ((type == REINFORCE || type == TRANSPORT) && (targetPlayer == null || targetPlayer == p || targetPlayer.alliance_id == 0 || targetPlayer.alliance_id != p.alliance_id))
				throw new GameError(13031, "alert.notice.not.ally");
			if (type == REINFORCE)
			{
				var c = Capacity(w, targetPlayer);
				if (troops.Values.Sum() > c.total - c.used) throw new GameError(13031, "alert.notice.reinforce.full");
			}
			if (type == SPY)
			{
				int cost = Data.Int(Data.Row("GDS_scoutCost", ("LEVEL", targetPlayer == null ? 1 : targetPlayer.City.level)), "FOOD", 100);
				if (p.food < cost) throw new GameError(13031, "alert.notenough.resource");
				p.food -= cost;
			}
			if (hero) p.SetStamina(p.Stamina(r.Now) - stamina, r.Now);
			foreach (var t in troops) { p.Troops[t.Key] -= t.Value; }
			foreach (var x in res) AddRes(p, x.Key, -x.Value);
			int seconds = Seconds(p, type, troops, p.City.xCoord, p.City.yCoord, ex, ey);
			Job job = new Job { id = w.NextId(), player_id = p.player_id, type = MARCH, sub_type = type, status = 1, start_time = r.Now, end_time = r.Now + seconds };
			job.life_time = seconds;
			job.content = new Dictionary<string, object> {
				{ "start_x", r.Int("start_x", p.City.xCoord) }, { "start_y", r.Int("start_y", p.City.yCoord) }, { "corner_x", r.Int("corner_x", ex) }, { "corner_y", r.Int("corner_y", ey) },
				{ "end_x", ex }, { "end_y", ey }, { "troops", troops }, { "march_type", type }, { "last_march_type", type }, { "is_loop", r.Int("is_loop") },
				{ "target_objtype", target != null ? target.obj_type : targetPlayer != null ? MapObj.CITY : -1 }, { "target_objid", target != null ? target.obj_id : targetPlayer != null ? targetPlayer.City.city_id : -1 },
				{ "resources", res }, { "res_amount", 0 }, { "res_amount_got", 0 }, { "load", (int)Sum(troops, "LOAD") }, { "tower_id", r.Int("tower_id") }
			};
			p.Jobs.Add(job);
			TroopsCmds.MarchSetOut(r.Server, job);
			MapObj line = new MapObj { obj_type = MapObj.LINE, obj_id = w.NextId(), March = job, player_id = p.player_id, player_name = p.player_name, alliance_id = p.alliance_id };
			w.MapObjs.Add(line.obj_id, line);
			SyncLine(w, line, target, targetPlayer);
			r.Server.Push(p, 15002, new { scene_obj = line });
			w.WatchMarches(r.Server);
			return new { job, troops = p.Troops, player_resource = p.Resource(), player_config = p.Config() };
		}

		static int GetRes(Player p, string k) { switch (k) { case "food": return p.food; case "wood": return p.wood; case "stone": return p.stone; case "ore": return p.ore; } return 0; }
		static void AddRes(Player p, string k, int v) { switch (k) { case "food": p.food += v; break; case "wood": p.wood += v; break; case "stone": p.stone += v; break; case "ore": p.ore += v; break; } }

		static void SyncLine(World w, MapObj line, MapObj target = null, Player targetPlayer = null)
		{
			Job j = line.March;
			line.job_id = j.id; line.start_time = j.start_time; line.end_time = j.end_time;
			line.start_x = Get(j, "start_x"); line.start_y = Get(j, "start_y"); line.corner_x = Get(j, "corner_x"); line.corner_y = Get(j, "corner_y");
			line.end_x = Get(j, "end_x"); line.end_y = Get(j, "end_y"); line.x = line.end_x; line.y = line.end_y;
			line.march_type = Get(j, "march_type"); line.last_march_type = Get(j, "last_march_type");
			line.target_objtype = Get(j, "target_objtype"); line.target_objid = Convert.ToInt64(j.content["target_objid"]);
			line.troops = (Dictionary<string, int>)j.content["troops"];
			if (target != null) line.target_objtypeid = target.obj_typeid;
			if (targetPlayer != null) { line.target_player_id = targetPlayer.player_id; line.target_player_name = targetPlayer.player_name; }
		}

		/// <summary>Gathering speed on a resource tile, per hour (GDS_resources BASE_HOURLY_GETHERING_SPEED).</summary>
		static int Rate(MapObj o) { return Data.Int(Data.Row("GDS_resources", ("ID", o.obj_type - MapObj.FOOD + 1)), "BASE_HOURLY_GETHERING_SPEED", 3600); }

		/// <summary>The march clock: marches that reach their cell do their work; returning ones come home.</summary>
		public static void Tick(Server server, World w)
		{
			var marching = w.Players.Values.SelectMany(p => p.Jobs).Where(j => j.type == MARCH && j.status == 1).ToList();
			foreach (Job j in marching.Where(j => j.end_time <= w.Now)) Arrive(server, w, j);
			foreach (MapObj line in w.MapObjs.Values.Where(o => o.obj_type == MapObj.LINE && o.end_time != o.March.end_time).ToList())
			{
				SyncLine(w, line);
				server.Push(Owner(w, line.March), 15002, new { scene_obj = line });
			}
			if (marching.Count == 0) w.StopMarches();
		}

		static void Arrive(Server server, World w, Job j)
		{
			Player p = Owner(w, j);
			int type = Get(j, "march_type"), x = Get(j, "end_x"), y = Get(j, "end_y");
			var troops = (Dictionary<string, int>)j.content["troops"];
			MapObj target = w.ObjAt(World.KINGDOM, x, y);
			Player enemy = w.Players.Values.FirstOrDefault(q => q.City != null && q.City.xCoord == x && q.City.yCoord == y);
			if (type == BACK)
			{
				foreach (var t in troops) p.Troops[t.Key] = (p.Troops.TryGetValue(t.Key, out int n) ? n : 0) + t.Value;
				foreach (var g in (Dictionary<string, int>)j.content["resources"]) { AddRes(p, g.Key, g.Value); p.EarnEventPoints(8, Array.IndexOf(Res, g.Key) + 1, g.Value); }
				j.status = 0;
				p.Jobs.Remove(j);
				MapObj line = LineOf(w, j);
				if (line != null) { w.MapObjs.Remove(line.obj_id); server.Push(p, 15003, new { scene_obj = line }); }
				server.Push(p, 0, new { job = j, troops = p.Troops, player_resource = p.Resource(), player_config = p.Config() });
				return;
			}
			var carry = new Dictionary<string, int>();
			switch (type)
			{
				case GATHER:
					if (target != null && target.March == null && Get(j, "gathering") == 0)
					{
						target.March = j; target.player_id = p.player_id; target.player_name = p.player_name;
						Set(j, "gathering", 1); Set(j, "res_amount", target.Amount);
						j.start_time = w.Now;
						j.end_time = w.Now + (int)Math.Max(1, Math.Min(target.Amount, Get(j, "load")) * 3600L / Rate(target));
						server.Push(p, 0, new { job = j });
						server.PushAll(15002, new { scene_obj = target });
						return;
					}
					if (target != null && target.March == j) carry = Gathered(server, w, target, j);
					break;
				case RESIDE:
				case REINFORCE:
				case RallyCmds.JOIN:
					if (Get(j, "staying") == 0)
					{
						Set(j, "staying", 1);
						if (type == REINFORCE) j.sub_type = REINFORCE_RESIDE;
						j.start_time = w.Now; j.end_time = int.MaxValue;
						if (type == RESIDE && target == null)
						{
							MapObj camp = new MapObj { obj_type = MapObj.RESIDE, obj_id = w.NextId(), x = x, y = y, March = j, player_id = p.player_id, player_name = p.player_name, alliance_id = p.alliance_id, troops = troops };
							w.MapObjs.Add(camp.obj_id, camp);
							server.PushAll(15002, new { scene_obj = camp });
						}
						server.Push(p, 0, new { job = j });
						return;
					}
					break;
				case TRANSPORT:
					if (enemy != null)
					{
						var sent = (Dictionary<string, int>)j.content["resources"];
						foreach (var g in sent) AddRes(enemy, g.Key, g.Value);
						server.Push(enemy, 0, new { player_resource = enemy.Resource() });
						int n(string k) { return sent.TryGetValue(k, out int v) ? v : 0; }
						var report = new { sender_id = p.player_id, s_name = p.player_name, s_avatar = p.avatar, s_alliance_id = p.alliance_id, receiver_id = enemy.player_id, r_name = enemy.player_name, r_avatar = enemy.avatar, r_alliance_id = enemy.alliance_id, x, y, food = n("food"), wood = n("wood"), stone = n("stone"), ore = n("ore"), done_time = w.Now };
						w.AddMail(p, World.CH_REPORT, World.MSG_TRANSPORT, report);
						w.AddMail(enemy, World.CH_REPORT, World.MSG_TRANSPORT, report);
					}
					j.content["resources"] = carry;
					break;
				case SPY:
					p.scout_count++;
					// the scouted lord hears of it too
					if (enemy != null)
					{
						Alliance pa;
						w.Alliances.TryGetValue(p.alliance_id, out pa);
						w.AddMail(enemy, World.CH_REPORT, World.MSG_BE_SCOUT, new {
							succ = 1, p.player_id, p.player_name, player_avatar = p.avatar, alliance_name = pa == null ? "" : pa.tag, target_objid = enemy.City.city_id, target_objtype = MapObj.CITY, done_time = w.Now
						});
					}
					w.AddMail(p, World.CH_REPORT, World.MSG_SCOUT, new {
						succ = 1, x, y, done_time = w.Now, info = enemy == null ? null : new {
							target_objid = enemy.City.city_id, target_objtype = MapObj.CITY, enemy.player_id, enemy.player_name, player_avatar = enemy.avatar, player_level = enemy.level, enemy.alliance_id,
							enemy.food, enemy.wood, enemy.stone, enemy.ore, enemy.gold, defense_troops = enemy.Troops, defense_troops_rough_num = enemy.Troops.Values.Sum(),
							defense_buildings = new Dictionary<string, int>(), reinforce_players = new object[0], reinforce_troops_list = new object[0], troops_bonus = new Dictionary<string, int>(), self_troops_bonus = new Dictionary<string, int>()
						}
					});
					break;
				case TOWER:
					if (target == null)
					{
						var row = Data.Row("GDS_monster", ("ID", Get(j, "tower_id"))) ?? Data.Table("GDS_monster").FirstOrDefault(m => m["TYPE"] == "2");
						var view = Data.Row("GDS_view_config", ("TYPE", "Tower"));
						MapObj tower = new MapObj { obj_type = MapObj.MONSTER, obj_id = w.NextId(), x = x, y = y, obj_typeid = Data.Int(row, "ID"), level = 1, player_id = p.player_id, player_name = p.player_name, hp = Data.Int(row, "HP_MAX"), start_time = w.Now, end_time = w.Now + Data.Int(view, "ENDING", 86400) };
						w.MapObjs.Add(tower.obj_id, tower);
						server.PushAll(15002, new { scene_obj = tower });
						MapView seen = new MapView { op = "add", type = VIEW_TOWER, x = x, y = y, radius = Data.Int(view, "VIEW", 4), end_time = tower.end_time, player_id = p.player_id, player_name = p.player_name, hp = tower.hp };
						p.MapViews.Add(seen);
						server.Push(p, 0, new { view_delta = new[] { seen } });
					}
					break;
				case RallyCmds.STARTUP:
					RallyCmds.Launch(server, w, j);
					return;
				case ATTACK:
				case RallyCmds.MASTER:
				case RallyCmds.SLAVE:
					Fight(server, w, p, j, troops, target, enemy, carry);
					break;
			}
			Return(server, w, j, carry);
		}

		/// <summary>The plain rule: attack (count x ATTACK) against defence (count x DEFENSE, a monster's hp); the loser loses half its troops, the winner a tenth; a won city gives up some of each resource.</summary>
		static void Fight(Server server, World w, Player p, Job j, Dictionary<string, int> troops, MapObj target, Player enemy, Dictionary<string, int> carry)
		{
			long attack = Sum(troops, "ATTACK");
			bool win;
			if (target != null && target.obj_type == MapObj.MONSTER)
			{
				var m = Data.Row("GDS_monster", ("ID", target.obj_typeid));
				int blow = troops.Count > 0 ? (int)attack : Data.Int(m, "HP_MAX") * Data.Int(m, "HP_PERCENT_H", 20) / 100;
				int blows = 1, hp = target.hp, cost = Data.Int(m, "STAMINA_COST", 1);
				if (troops.Count == 0 && Get(j, "is_loop") == 1) for (; blows * blow < target.hp && p.Stamina(w.Now) >= cost; blows++) p.SetStamina(p.Stamina(w.Now) - cost, w.Now);
				target.hp = (int)Math.Max(0, target.hp - (long)blow * blows);
				win = target.hp == 0;
				if (win) { w.MapObjs.Remove(target.obj_id); server.PushAll(15003, new { scene_obj = target }); p.monsters_killed++; }
				else server.PushAll(15004, new { target.obj_id, target.x, target.y, target.hp });
				int exp = Data.Int(m, win ? "EXP_H" : "EXP_L");
				p.GainExp(exp);
				var loot = Loot(p, m, win);
				server.Push(p, 0, new { player_config = p.Config(), player_resource = p.Resource(), inventory = p.Inventory });
				TutorialCmds.Progress(p);
				w.AddMail(p, World.CH_REPORT, World.MSG_MONSTER, new {
					target.x, target.y, typeid = target.obj_typeid, p.player_name, monster_level = target.level, monster_hp_max = Data.Int(m, "HP_MAX"), monster_hp_delta = hp - target.hp,
					monster_hp_current = target.hp, normal_hits = blows, critical_hits = 0, streak_level = 0, exp, done_time = w.Now, looted_items = loot
				});
			}
			else
			{
				var before = new Dictionary<string, int>(troops);
				Player defender = enemy ?? (target != null && target.March != null ? Owner(w, target.March) : null);
				var dTroops = enemy != null ? enemy.Troops : target != null && target.March != null ? (Dictionary<string, int>)target.March.content["troops"] : new Dictionary<string, int>();
				var dBefore = new Dictionary<string, int>(dTroops);
				long defence = enemy != null ? Sum(enemy.Troops, "DEFENSE") : target != null && target.March != null ? Sum((Dictionary<string, int>)target.March.content["troops"], "DEFENSE") : 0;
				win = attack > defence;
				var dWounded = new Dictionary<string, int>();
				if (enemy != null)
				{
					Lose(enemy.Troops, win ? 2 : 10, enemy);
					dWounded = Wound(enemy, dBefore);
					int load = (int)Sum(troops, "LOAD");
					if (win) foreach (string k in Res) { int n = Math.Min(GetRes(enemy, k) / 4, load / 4); if (n > 0) { AddRes(enemy, k, -n); carry[k] = n; } }
					if (win) { p.attacks_won++; enemy.defenses_lost++; } else { p.attacks_lost++; enemy.defenses_won++; }
					server.Push(enemy, 0, new { troops = enemy.Troops, player_resource = enemy.Resource(), hold_troops = enemy.HoldTroops, player_config = enemy.Config() });
				}
				else if (target != null && target.March != null && win)
				{
					Job loser = target.March;
					Lose((Dictionary<string, int>)loser.content["troops"], 2, Owner(w, loser));
					Gathered(server, w, target, loser);
				}
				Lose(troops, win ? 10 : 2, p);
				var report = new {
					succ = 1, winner = win ? 0 : 1, grade = 1, target_objid = Convert.ToInt64(j.content["target_objid"]), target_objtype = Get(j, "target_objtype"), x = Get(j, "end_x"), y = Get(j, "end_y"), done_time = w.Now,
					a_player_id = new[] { p.player_id }, a_player_name = new[] { p.player_name }, a_player_avatar = new[] { p.avatar }, a_alliance_id = p.alliance_id, a_city_x = p.City.xCoord, a_city_y = p.City.yCoord,
					a_troops_before = before, a_troops_after = troops, a_troops_wounded = new Dictionary<string, int>(), a_troop_boost = new Dictionary<string, int>(), a_troop_bonus = new Dictionary<string, int>(),
					d_player_id = new[] { defender == null ? 0 : defender.player_id }, d_player_name = new[] { defender == null ? "" : defender.player_name }, d_player_avatar = new[] { defender == null ? 0 : defender.avatar },
					d_troops_before = dBefore, d_troops_after = dTroops, d_troops_wounded = dWounded, d_troop_boost = new Dictionary<string, int>(), d_troop_bonus = new Dictionary<string, int>(),
					// each side's lords one by one: what stayed, what died (not wounded), and the loot
					a_detail_troops_rest = new[] { troops }, a_detail_troops_dead = new[] { Dead(before, troops, new Dictionary<string, int>()) },
					d_detail_troops_rest = new[] { dTroops }, d_detail_troops_dead = new[] { Dead(dBefore, dTroops, dWounded) },
					food_looted = new[] { carry.GetValueOrDefault("food") }, wood_looted = new[] { carry.GetValueOrDefault("wood") },
					stone_looted = new[] { carry.GetValueOrDefault("stone") }, ore_looted = new[] { carry.GetValueOrDefault("ore") }
				};
				w.AddMail(p, World.CH_REPORT, World.MSG_BATTLE, report);
				if (defender != null) w.AddMail(defender, World.CH_REPORT, World.MSG_BATTLE, report);
				return;
			}
			Lose(troops, win ? 10 : 2, p);
		}

		static readonly Random drops = new Random();
		static readonly string[] ResIds = { "", "food", "wood", "stone", "ore", "silver", "gold" };

		/// <summary>
		/// A monster's drops from GDS_monster: ITEM_DROP's item (H_ counts and chances for the blow that kills, L_ for one that
		/// does not), MATERIAL_ID by MATERIAL_RANDOM percent, and on a kill one of the RANDOM_DROP rewards ({type, id, count};
		/// type 1 an item, 2 a resource). Items taken go to the report's loot.
		/// </summary>
		static Dictionary<string, int> Loot(Player p, Dictionary<string, string> m, bool killed)
		{
			var loot = new Dictionary<string, int>();
			Action<int, int> item = (id, n) => { if (id <= 0 || n <= 0) return; p.AddItem(id, n); loot[id.ToString()] = loot.GetValueOrDefault(id.ToString()) + n; };
			int[] items = Newtonsoft.Json.JsonConvert.DeserializeObject<int[]>(string.IsNullOrEmpty(m["ITEM_DROP"]) ? "[]" : m["ITEM_DROP"]);
			string h = killed ? "H_" : "L_";
			if (items.Length > 0 && drops.Next(100) < Data.Int(m, h + "PER_DROP1")) item(items[0], Data.Int(m, h + "NUM_DROP1"));
			if (drops.Next(100) < Data.Int(m, "MATERIAL_RANDOM")) item(Data.Int(m, "MATERIAL_ID"), Data.Int(m, "MATERIAL_NUM"));
			int[][] random = AllianceSupportCmds.Cells(m["RANDOM_DROP"]);
			if (killed && random.Length > 0)
			{
				int[] r = random[drops.Next(random.Length)];
				if (r[0] == 1) item(r[1], r[2]);
				else if (r[0] == 2 && r[1] > 0 && r[1] < ResIds.Length) CityJobs.AddRes(p, ResIds[r[1]], r[2]);
			}
			return loot;
		}

		/// <summary>Half of what a defending city lost (since before) is wounded: it goes to the hospitals, up to what they hold (effect 101006).</summary>
		static Dictionary<string, int> Wound(Player p, Dictionary<string, int> before)
		{
			int room = p.City.Buildings.Where(b => b.type_id == HOSPITAL).Sum(b => CityJobs.Effect(CityJobs.Level(b.type_id, b.level), 101006)) - p.HoldTroops.Values.Sum() - p.CureTroops.Values.Sum();
			var wounded = new Dictionary<string, int>();
			foreach (var t in before)
			{
				int n = Math.Min((t.Value - p.Troops.GetValueOrDefault(t.Key) + 1) / 2, room);
				if (n <= 0) continue;
				wounded[t.Key] = n;
				room -= n;
				p.HoldTroops[t.Key] = p.HoldTroops.GetValueOrDefault(t.Key) + n;
			}
			return wounded;
		}

		static Dictionary<string, int> Dead(Dictionary<string, int> before, Dictionary<string, int> after, Dictionary<string, int> wounded)
		{
			return before.ToDictionary(t => t.Key, t => t.Value - after.GetValueOrDefault(t.Key) - wounded.GetValueOrDefault(t.Key));
		}

		/// <summary>Each kind loses a part of its count; the owner's power goes down by what they gave (REWARD_POWER a unit).</summary>
		static void Lose(Dictionary<string, int> troops, int part, Player owner = null)
		{
			foreach (string k in troops.Keys.ToList())
			{
				int n = troops[k] / part;
				troops[k] -= n;
				if (owner != null) owner.power = Math.Max(0, owner.power - (long)Data.Int(Unit(k), "REWARD_POWER") * n);
			}
		}

		/// <summary>Ends gathering on a tile: what was gathered goes home with the march.</summary>
		static Dictionary<string, int> Gathered(Server server, World w, MapObj tile, Job j)
		{
			int got = (int)Math.Min(Math.Min(tile.Amount, Get(j, "load")), (long)(w.Now - j.start_time) * Rate(tile) / 3600);
			if (j.end_time <= w.Now) got = Math.Min(tile.Amount, Get(j, "load"));
			tile.Amount -= got; tile.Got = 0;
			tile.March = null; tile.player_id = 0; tile.player_name = null;
			var carry = new Dictionary<string, int> { { Res[tile.obj_type - MapObj.FOOD], got } };
			Player owner = Owner(w, j);
			if (owner != null) w.AddMail(owner, World.CH_REPORT, World.MSG_GATHER, new { tile.x, tile.y, resource_type = tile.obj_type, resource_level = tile.level, gathered_amount = got, done_time = w.Now });
			if (tile.Amount <= 0) { w.MapObjs.Remove(tile.obj_id); server.PushAll(15003, new { scene_obj = tile }); }
			else server.PushAll(15002, new { scene_obj = tile });
			if (j.status == 1 && Get(j, "march_type") == GATHER && j.end_time > w.Now) Return(server, w, j, carry);
			return carry;
		}

		/// <summary>Turns a march round: it walks back from where it is (its cell) to the city.</summary>
		internal static void Return(Server server, World w, Job j, Dictionary<string, int> carry, int seconds = 0)
		{
			Player p = Owner(w, j);
			foreach (string k in new[] { "x", "y" })
			{
				object s = j.content["start_" + k];
				j.content["start_" + k] = j.content["end_" + k];
				j.content["end_" + k] = s;
				j.content["corner_" + k] = j.content["start_" + k];
			}
			if (seconds == 0) seconds = Seconds(p, Get(j, "march_type"), (Dictionary<string, int>)j.content["troops"], Get(j, "start_x"), Get(j, "start_y"), Get(j, "end_x"), Get(j, "end_y"));
			Set(j, "last_march_type", Get(j, "march_type"));
			Set(j, "march_type", BACK);
			j.sub_type = BACK;
			j.content["resources"] = carry;
			j.start_time = w.Now; j.end_time = w.Now + seconds; j.life_time = seconds;
			MapObj camp = w.MapObjs.Values.FirstOrDefault(o => o.obj_type == MapObj.RESIDE && o.March == j);
			if (camp != null) { w.MapObjs.Remove(camp.obj_id); server.PushAll(15003, new { scene_obj = camp }); }
			MapObj line = LineOf(w, j);
			if (line != null) { SyncLine(w, line); server.Push(p, 15002, new { scene_obj = line }); }
			server.Push(p, 0, new { job = j });
		}

		/// <summary>Recall: a gathering, residing or reinforcing march comes home (no item); a moving one turns round with a recall item.</summary>
		[Cmd(13032)]
		static object Recall(Req r)
		{
			Player p = r.Player;
			Job j = p.Jobs.FirstOrDefault(x => x.id == r.Long("jw_id") && x.type == MARCH && x.status == 1)
				?? r.World.Players.Values.SelectMany(o => o.Jobs).FirstOrDefault(x => x.id == r.Long("jw_id") && x.type == MARCH && x.status == 1 && Get(x, "march_type") == REINFORCE && Get(x, "staying") == 1 && Get(x, "end_x") == p.City.xCoord && Get(x, "end_y") == p.City.yCoord);
			if (j == null || Get(j, "march_type") == BACK) throw new GameError(13032, "march.not.exist");
			if (Get(j, "march_type") == RallyCmds.STARTUP || Get(j, "march_type") == RallyCmds.JOIN) return RallyCmds.Cancel(r, j);
			int item = r.Int("item_id");
			Dictionary<string, int> items = null;
			bool staying = Get(j, "gathering") == 1 || Get(j, "staying") == 1;
			if (!staying)
			{
				// a gather or camp march is called back on its way out as it is from its tile (its bar's Return sends no item)
				if (j.sub_type != GATHER && j.sub_type != RESIDE)
				{
					if (item == 0) throw new GameError(13032, "alert.item.notenough");
					int have = p.Inventory.TryGetValue(item.ToString(), out int n) ? n : 0;
					int gold = r.Int("gold");
					if (have < 1 && (gold <= 0 || p.gold < gold)) throw new GameError(13032, "alert.item.notenough");
					if (have >= 1) p.Inventory[item.ToString()] = have - 1; else p.gold -= gold;
					items = new Dictionary<string, int> { { item.ToString(), Math.Max(0, have - 1) } };
				}
				Return(r.Server, r.World, j, new Dictionary<string, int>(), Math.Max(1, r.Now - j.start_time));
				return new { job = j, player_resource = p.Resource(), item = items };
			}
			MapObj tile = r.World.MapObjs.Values.FirstOrDefault(o => o.March == j && o.obj_type != MapObj.LINE && o.obj_type != MapObj.RESIDE);
			if (tile != null) Gathered(r.Server, r.World, tile, j); else Return(r.Server, r.World, j, new Dictionary<string, int>());
			r.World.WatchMarches(r.Server);
			return new { job = j, player_resource = p.Resource(), item = items };
		}

		// ---- relocate ----
		static object Relocate(Req r, int x, int y)
		{
			Player p = r.Player;
			int item = r.Int("item_id"), gold = r.Int("gold");
			if (x < 0 || y < 0 || x >= World.MAP_SIZE || y >= World.MAP_SIZE || r.World.CityAt(x, y) != null || r.World.ObjAt(World.KINGDOM, x, y) != null)
				throw new GameError(13080, "alert.notice.not.teleport");
			if (p.Jobs.Any(j => j.type == MARCH && j.status == 1)) throw new GameError(13080, "alert.notice.relocate.march");
			int have = p.Inventory.TryGetValue(item.ToString(), out int n) ? n : 0;
			if (have < 1)
			{
				int price = Data.Int(Data.Row("GDS_items", ("ID", item)), "STORE_PRICE", int.MaxValue);
				if (gold < price || p.gold < gold) throw new GameError(13080, "alert.item.notenough");
				p.gold -= gold;
			}
			else p.Inventory[item.ToString()] = have - 1;
			MapObj old = r.World.CityObj(p);
			p.City.xCoord = x; p.City.yCoord = y;
			r.Server.PushAll(15003, new { scene_obj = old });
			r.Server.PushAll(15002, new { scene_obj = r.World.CityObj(p) });
			return new { city = p.City, player_resource = p.Resource(), item = new Dictionary<string, int> { { item.ToString(), Math.Max(0, have - 1) } } };
		}

		[Cmd(13080)] static object RelocateCity(Req r) { return Relocate(r, r.Int("to_x"), r.Int("to_y")); }

		[Cmd(13081)]
		static object RandomRelocate(Req r)
		{
			int x, y, tries = 0;
			do { x = r.World.Random.Next(50, World.MAP_SIZE - 50); y = r.World.Random.Next(50, World.MAP_SIZE - 50); }
			while ((r.World.CityAt(x, y) != null || r.World.ObjAt(World.KINGDOM, x, y) != null) && ++tries < 100);
			return Relocate(r, x, y);
		}

		// ---- merchant ----
		static MapObj Merchant(Req r)
		{
			MapObj m;
			if (!r.World.MapObjs.TryGetValue(r.Long("monster_id"), out m) || m.obj_type != MapObj.MONSTER) throw new GameError(13700, "merchant.not.exist");
			return m;
		}

		/// <summary>Goods of a merchant's list (GDS_merchant rows of its id): id, c bought so far, s status.</summary>
		static List<object> Goods(Player p, MapObj m)
		{
			return Data.Table("GDS_merchant").Where(g => Data.Int(g, "ID") == m.gen_id)
				.Select(g => (object)new { id = Data.Int(g, "PID"), c = p.MerchantBought.TryGetValue(m.obj_id + ":" + g["PID"], out int c) ? c : 0, s = 1 }).ToList();
		}

		[Cmd(13700)] static object MerchantList(Req r) { return new { merchant_saled_list = Goods(r.Player, Merchant(r)) }; }

		/// <summary>Buys one of the merchant's goods for its STORE_PRICE ({{2,6,n}}: n gold), up to LIMIT each.</summary>
		[Cmd(13701)]
		static object MerchantBuy(Req r)
		{
			Player p = r.Player;
			MapObj m = Merchant(r);
			var g = Data.Row("GDS_merchant", ("PID", r.Int("merchant_item_id")));
			if (g == null || Data.Int(g, "ID") != m.gen_id) throw new GameError(13701, "merchant.item.not.exist");
			string key = m.obj_id + ":" + g["PID"];
			int bought = p.MerchantBought.TryGetValue(key, out int b) ? b : 0;
			if (bought >= Data.Int(g, "LIMIT", 1)) throw new GameError(13701, "merchant.item.soldout");
			int[] price = Triple(g["STORE_PRICE"]), reward = Triple(g["REWARD_ID"]);
			if (p.gold < price[2]) throw new GameError(13001, "alert.notenough.gold");
			p.gold -= price[2];
			p.Inventory[reward[1].ToString()] = (p.Inventory.TryGetValue(reward[1].ToString(), out int n) ? n : 0) + reward[2];
			p.MerchantBought[key] = bought + 1;
			return new { rewards = new { inventory = p.Inventory, player_config = p.Config(), player_resource = p.Resource() }, merchant_saled_list = Goods(p, m) };
		}

		static int[] Triple(string s) { return s.Trim('{', '}').Split(',').Select(v => int.Parse(v.Trim('{', '}', ' '))).ToArray(); }

		// ---- allies ----
		static Player Ally(Req r, string key)
		{
			Player t = r.World.Find(r.Int(key));
			if (t == null || t.City == null) throw new GameError(16001, "player.not.exist");
			if (t == r.Player || r.Player.alliance_id == 0 || t.alliance_id != r.Player.alliance_id) throw new GameError(16001, "alert.notice.not.ally");
			return t;
		}

		/// <summary>Before sending resources: the ally's city (its coordinates and level; the client works out tax and load).</summary>
		[Cmd(13160)] static object CheckMarket(Req r) { return new { city = Ally(r, "target_pid").City }; }

		/// <summary>Room left in an ally's embassy for reinforcements (troops of reinforce marches there).</summary>
		[Cmd(13034)]
		static object ReinforceCapacity(Req r)
		{
			Player t = Ally(r, "target_player_id");
			var c = Capacity(r.World, t);
			return new { capacity = c.total, used_capacity = c.used, x = t.City.xCoord, y = t.City.yCoord, city_id = t.City.city_id };
		}

		/// <summary>An embassy holds its level's EFFECT_1_VALUE troops (none without one); used = troops of reinforce marches to it.</summary>
		static (int total, int used) Capacity(World w, Player t)
		{
			var emb = t.City.Buildings.FirstOrDefault(b => b.type_id == 10);
			int total = emb == null ? 0 : Data.Int(Data.Row("GDS_building_levels", ("TYPE", "EMBASSY"), ("LEVEL", emb.level)), "EFFECT_1_VALUE", 1000 * emb.level);
			int used = w.Players.Values.SelectMany(q => q.Jobs).Where(j => j.type == MARCH && j.status == 1 && Get(j, "last_march_type") == REINFORCE && Get(j, "march_type") != BACK && Get(j, "end_x") == t.City.xCoord && Get(j, "end_y") == t.City.yCoord)
				.Sum(j => ((Dictionary<string, int>)j.content["troops"]).Values.Sum());
			return (total, used);
		}
	}

	/// <summary>ApiMapViewPoint: a cleared patch of fog (type 2 castle, 3 explore, 4 tower).</summary>
	public class MapView
	{
		public string op;
		public int type, x, y, radius, end_time, player_id, hp;
		public string player_name;
	}

	public partial class Player
	{
		[Newtonsoft.Json.JsonIgnore] public List<MapView> MapViews = new List<MapView>();
		[Newtonsoft.Json.JsonIgnore] public Dictionary<string, int> MerchantBought = new Dictionary<string, int>();
	}
}
