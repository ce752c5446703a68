// Stand-in game server: the world map's objects (resource tiles, monsters, merchants, fog towers, resides, marches) and the march clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>ApiSceneObj: one object on a map cell (or a march line, obj_type 11).</summary>
	public class MapObj
	{
		public const int CITY = 2, MONSTER = 3, FOOD = 4, ORE = 7, RESIDE = 10, LINE = 11;
		public int obj_type, obj_typeid, x, y, level = -1, hp, status, buy_radius, coc_id, gen_id, city_level = -1;
		public long obj_id, alliance_id, job_id = -1, target_objid = -1;
		public string name, player_name, alliance_name, alliance_tag, alliance_icon, target_player_name;
		public List<int> states = new List<int>();
		public int player_id, player_avatar, target_player_id, start_time, end_time, start_x, start_y, corner_x, corner_y, end_x, end_y;
		public int last_march_type = -1, march_type = -1, target_objtype = -1, target_objtypeid;
		public Dictionary<string, int> troops;
		/// <summary>Resources left on a resource tile, gathered so far by the march on it; the kingdom it stands in.</summary>
		[JsonIgnore] public int Amount, Got, Kingdom = World.KINGDOM;
		[JsonIgnore] public Job March;
	}

	public partial class World
	{
		public const int KINGDOM2 = 2, CHUNK = 10;
		public readonly Dictionary<long, MapObj> MapObjs = new Dictionary<long, MapObj>();
		/// <summary>The chunks (kingdom, x, y) made so far: asked for by a client.</summary>
		public readonly HashSet<(int, int, int)> Chunks = new HashSet<(int, int, int)>();
		Timer marchClock;

		/// <summary>The objects of a 10x10 chunk of a kingdom, made the first time it is asked for: resource tiles, a monster, now and then a merchant.</summary>
		public IEnumerable<MapObj> Chunk(int kingdom, int cx, int cy)
		{
			if (cx < 0 || cy < 0 || cx * CHUNK >= MAP_SIZE || cy * CHUNK >= MAP_SIZE) return Enumerable.Empty<MapObj>();
			if (Chunks.Add((kingdom, cx, cy)))
			{
				Random rnd = new Random(kingdom * 1000003 + cx * 1009 + cy);
				for (int i = 0; i < 4; i++)
				{
					int x = cx * CHUNK + rnd.Next(CHUNK), y = cy * CHUNK + rnd.Next(CHUNK), kind = rnd.Next(6);
					if (ObjAt(kingdom, x, y) != null || (kingdom == KINGDOM && CityAt(x, y) != null)) continue;
					MapObj o = new MapObj { obj_id = NextId(), x = x, y = y, Kingdom = kingdom, level = 1 + rnd.Next(3) };
					if (kind < 4)
					{
						o.obj_type = MapObj.FOOD + kind;
						o.obj_typeid = (kind + 1) * 10 + o.level;
						o.Amount = Data.Int(Data.Row("GDS_resource_levels", ("ID", o.obj_typeid)), "AMOUNT", 10000);
					}
					else
					{
						var m = kind == 5 && rnd.Next(4) == 0 ? Data.Table("GDS_monster").FirstOrDefault(r => r["TYPE"] == "3") : Data.Row("GDS_monster", ("ID", 100 + o.level));
						if (m == null) continue;
						o.obj_type = MapObj.MONSTER;
						o.obj_typeid = Data.Int(m, "ID");
						o.hp = Data.Int(m, "HP_MAX");
						o.level = Data.Int(m, "LEVEL");
						o.start_time = Now;
						o.end_time = Now + Data.Int(m, "LIFE_TIME", 86400);
						if (m["TYPE"] == "3") { o.gen_id = 1; o.coc_id = 1; o.status = 1; o.buy_radius = Data.Int(m, "BUY_RADIUS", 5); }
					}
					MapObjs.Add(o.obj_id, o);
				}
			}
			int x0 = cx * CHUNK, y0 = cy * CHUNK;
			Func<int, int, bool> inside = (x, y) => x >= x0 && x < x0 + CHUNK && y >= y0 && y < y0 + CHUNK;
			var objs = MapObjs.Values.Where(o => o.Kingdom == kingdom && o.obj_type != MapObj.LINE && inside(o.x, o.y)).ToList();
			if (kingdom == KINGDOM) objs.AddRange(Players.Values.Where(p => p.City != null && inside(p.City.xCoord, p.City.yCoord)).Select(CityObj));
			return objs;
		}

		public MapObj ObjAt(int kingdom, int x, int y)
		{
			return MapObjs.Values.FirstOrDefault(o => o.Kingdom == kingdom && o.obj_type != MapObj.LINE && o.x == x && o.y == y);
		}

		/// <summary>A player's city as a map object.</summary>
		public MapObj CityObj(Player p)
		{
			Alliance a;
			Alliances.TryGetValue(p.alliance_id, out a);
			return new MapObj {
				obj_type = MapObj.CITY, obj_id = p.City.city_id, x = p.City.xCoord, y = p.City.yCoord, player_id = p.player_id, player_name = p.player_name,
				player_avatar = p.avatar, name = p.City.name, states = p.City.states, city_level = p.City.level, level = p.City.level,
				alliance_id = p.alliance_id, alliance_name = a == null ? null : a.name, alliance_tag = a == null ? null : a.tag, alliance_icon = a == null ? null : a.icon
			};
		}

		/// <summary>Starts the clock that moves marches: arrival, work on the target, return.</summary>
		public void WatchMarches(Server server)
		{
			if (marchClock == null) marchClock = new Timer(_ => { lock (this) WorldMapCmds.Tick(server, this); }, null, 200, 200);
		}

		public void StopMarches()
		{
			if (marchClock != null) { marchClock.Dispose(); marchClock = null; }
		}
	}
}
