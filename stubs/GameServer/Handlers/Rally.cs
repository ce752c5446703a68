// Stand-in game server: alliance rallies (J68, J69): start and join (13031 RALLY_STARTUP / RALLY_JOIN), the gathering, the march, cancel (13032) and slot unlocks (13036).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class RallyCmds
	{
		public const int STARTUP = 8, JOIN = 9, MASTER = 10, SLAVE = 13, HALL_OF_WAR = 12, SLOTS = 4, MAX_SLOTS = 50, WARRANT = 40601;

		static int Get(Job j, string key) { object v; return j.content.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0; }
		static void Set(Job j, string key, object v) { j.content[key] = v; }
		static int Travel(int x1, int y1, int x2, int y2) { return Math.Max(WorldMapCmds.MIN_SECONDS, WorldMapCmds.SECONDS_PER_TILE * Math.Max(Math.Abs(x1 - x2), Math.Abs(y1 - y2))); }
		public static Rally Of(World w, long jobId) { return w.Rallies.FirstOrDefault(x => x.rally_members.Any(m => m.job_id == jobId)); }
		static Job JobOf(World w, RallyMember m) { Player p = w.Find(m.player_id); return p == null ? null : p.Jobs.FirstOrDefault(j => j.id == m.job_id && j.status == 1); }

		/// <summary>The hall of war's troop capacity (GDS_building_levels EFFECT_1_VALUE, property 105003).</summary>
		static int Capacity(Building hall) { return Data.Int(Data.Row("GDS_building_levels", ("TYPE", "HALLOFWAR"), ("LEVEL", hall.level)), "EFFECT_1_VALUE"); }

		static void Tell(Server s, World w, long allianceId, string notify, Player alone = null)
		{
			Alliance a;
			IEnumerable<Player> to = w.Alliances.TryGetValue(allianceId, out a) ? a.MemberPlayers(w) : alone == null ? new Player[0] : new[] { alone };
			foreach (Player p in to) w.Notify(s, p, notify);
		}

		static Job NewMarch(World w, Player p, int type, int ex, int ey, Dictionary<string, int> troops, int end, City target)
		{
			Job j = new Job { id = w.NextId(), player_id = p.player_id, type = WorldMapCmds.MARCH, sub_type = type, status = 1, start_time = w.Now, end_time = end, life_time = end - w.Now };
			j.content = new Dictionary<string, object> {
				{ "start_x", p.City.xCoord }, { "start_y", p.City.yCoord }, { "corner_x", ex }, { "corner_y", ey }, { "end_x", ex }, { "end_y", ey },
				{ "troops", troops }, { "march_type", type }, { "last_march_type", type }, { "is_loop", 0 }, { "target_objtype", MapObj.CITY }, { "target_objid", target.city_id },
				{ "resources", new Dictionary<string, int>() }, { "res_amount", 0 }, { "res_amount_got", 0 }, { "load", 0 }
			};
			p.Jobs.Add(j);
			return j;
		}

		/// <summary>A march line the map clock fills in and shows (WorldMapCmds.Tick syncs lines whose times differ from the march's).</summary>
		static void Line(World w, Player p, Job j)
		{
			MapObj line = new MapObj { obj_type = MapObj.LINE, obj_id = w.NextId(), March = j, player_id = p.player_id, player_name = p.player_name, alliance_id = p.alliance_id };
			w.MapObjs.Add(line.obj_id, line);
		}

		static RallyMember Member(Player p, Job j)
		{
			return new RallyMember { job_id = j.id, march_id = j.id, player_id = p.player_id, player_name = p.player_name, player_icon = p.avatar, march_type = j.sub_type, start_time = j.start_time, end_time = j.end_time, troops = (Dictionary<string, int>)j.content["troops"] };
		}

		/// <summary>
		/// 13031 for the rally types (after the march checks of CreateMarch). RALLY_STARTUP: the leader's troops wait in
		/// the city for rally_time minutes while the alliance joins; RALLY_JOIN: a member's march to the leader's city.
		/// </summary>
		public static object March(Req r, int type, Dictionary<string, int> troops)
		{
			Player p = r.Player;
			World w = r.World;
			Alliance a;
			if (!w.Alliances.TryGetValue(p.alliance_id, out a)) throw new GameError(13031, "alert.notice.not.ally");
			Job j;
			if (type == STARTUP)
			{
				Building hall = p.City.Buildings.FirstOrDefault(b => b.type_id == HALL_OF_WAR && b.level > 0);
				if (hall == null) throw new GameError(13031, "alert.notice.nohallofwar");
				City target = w.CityAt(r.Int("end_x"), r.Int("end_y"));
				Player foe = target == null ? null : w.Players.Values.FirstOrDefault(q => q.City == target);
				if (foe == null || foe.alliance_id == p.alliance_id) throw new GameError(13031, "alert.notice.rallycondition");
				if (w.Rallies.Any(x => x.a_player_id == p.player_id)) throw new GameError(13031, "alert.notice.rally.onlyonemarch");
				int capacity = Capacity(hall), minutes = r.Int("rally_time");
				if (minutes <= 0) throw new GameError(13031, "alert.notice.rallycondition");
				if (troops.Values.Sum() > capacity) throw new GameError(13031, "alert.notice.war.troop.maximum");
				j = NewMarch(w, p, STARTUP, p.City.xCoord, p.City.yCoord, troops, r.Now + minutes * 60, target);
				Set(j, "staying", 1);
				Alliance fa;
				w.Alliances.TryGetValue(foe.alliance_id, out fa);
				Rally rally = new Rally {
					a_x = p.City.xCoord, a_y = p.City.yCoord, a_player_id = p.player_id, a_player_name = p.player_name, a_player_icon = p.avatar, a_alliance_id = a.id, a_alliance_tag = a.tag,
					a_city_id = p.City.city_id, a_member_count = 1, a_slots_num = SLOTS, a_hallofwar_capacity = capacity, a_march_type = STARTUP, a_rally_start = r.Now, a_rally_end = j.end_time,
					d_x = target.xCoord, d_y = target.yCoord, d_player_id = foe.player_id, d_player_name = foe.player_name, d_alliance_id = foe.alliance_id, d_alliance_tag = fa == null ? "" : fa.tag,
					d_city_id = target.city_id, d_city_level = target.level
				};
				rally.rally_members.Add(Member(p, j));
				w.Rallies.Add(rally);
				Tell(r.Server, w, a.id, "rally_attack_start");
				Tell(r.Server, w, foe.alliance_id, "rally_defend_start," + a.tag + "," + p.player_name, foe);
			}
			else
			{
				Rally rally = Of(w, r.Long("target_job_id"));
				if (rally == null || rally.a_march_type != STARTUP) throw new GameError(13031, "alert.notice.troops.marched");
				if (rally.a_alliance_id != p.alliance_id) throw new GameError(13031, "alert.notice.not.ally");
				if (rally.rally_members.Any(m => m.player_id == p.player_id)) throw new GameError(13031, "alert.notice.rally.onlyonemarch");
				string me = p.player_id.ToString();
				bool reserved = rally.a_slots_special.Remove(me);
				if (reserved) rally.a_slots_num++;
				else if (rally.a_slots_num - rally.a_slots_special.Count - rally.rally_members.Count <= 0) throw new GameError(13031, "alert.notice.rally.slot.notforyou");
				int joined = rally.rally_members.Where(m => m.player_id != rally.a_player_id).Sum(m => m.troops.Values.Sum());
				if (joined + troops.Values.Sum() > rally.a_hallofwar_capacity) throw new GameError(13031, "alert.notice.war.troop.maximum");
				Player leader = w.Find(rally.a_player_id);
				j = NewMarch(w, p, JOIN, rally.a_x, rally.a_y, troops, r.Now + WorldMapCmds.Seconds(p, JOIN, troops, p.City.xCoord, p.City.yCoord, rally.a_x, rally.a_y), leader.City);
				Line(w, p, j);
				rally.rally_members.Add(Member(p, j));
				rally.a_member_count = rally.rally_members.Count;
				Tell(r.Server, w, a.id, "rally_attack");
			}
			foreach (var t in troops) p.Troops[t.Key] -= t.Value;
			w.WatchMarches(r.Server);
			return new { job = j, troops = p.Troops, player_resource = p.Resource(), player_config = p.Config() };
		}

		/// <summary>The gathering is over: the leader (RALLY_ATTACK_MASTER) and the members who reached the city (RALLY_ATTACK_SLAVE) march on the target; the others turn home.</summary>
		public static void Launch(Server s, World w, Job lead)
		{
			Rally rally = Of(w, lead.id);
			if (rally == null) { WorldMapCmds.Return(s, w, lead, new Dictionary<string, int>()); return; }
			int seconds = Travel(rally.a_x, rally.a_y, rally.d_x, rally.d_y);
			foreach (RallyMember m in rally.rally_members.ToList())
			{
				Job j = JobOf(w, m);
				if (j == null) continue;
				if (j != lead && Get(j, "staying") == 0)
				{
					rally.rally_members.Remove(m);
					WorldMapCmds.Return(s, w, j, new Dictionary<string, int>());
					continue;
				}
				int type = j == lead ? MASTER : SLAVE;
				foreach (var v in new Dictionary<string, object> { { "start_x", rally.a_x }, { "start_y", rally.a_y }, { "corner_x", rally.d_x }, { "corner_y", rally.d_y }, { "end_x", rally.d_x }, { "end_y", rally.d_y },
					{ "march_type", type }, { "last_march_type", type }, { "staying", 0 }, { "target_objid", rally.d_city_id } }) Set(j, v.Key, v.Value);
				j.start_time = w.Now; j.end_time = w.Now + seconds; j.life_time = seconds;
				m.march_type = type; m.start_time = j.start_time; m.end_time = j.end_time;
				if (j == lead) Line(w, w.Find(m.player_id), j);
				s.Push(w.Find(m.player_id), 0, new { job = j });
			}
			rally.a_march_type = MASTER;
			rally.a_rally_end = w.Now + seconds;
			rally.a_member_count = rally.rally_members.Count;
			TroopsCmds.MarchSetOut(s, lead);
		}

		/// <summary>13032 on a rally march: the leader cancels the rally (every march turns home), a member leaves it.</summary>
		public static object Cancel(Req r, Job j)
		{
			World w = r.World;
			Player p = r.Player;
			Rally rally = Of(w, j.id);
			if (rally == null || rally.a_march_type != STARTUP) throw new GameError(13032, "alert.notice.troops.marched");
			if (j.sub_type == STARTUP)
			{
				w.Rallies.Remove(rally);
				foreach (RallyMember m in rally.rally_members.Where(m => m.job_id != j.id))
				{
					Job mj = JobOf(w, m);
					if (mj != null) WorldMapCmds.Return(r.Server, w, mj, new Dictionary<string, int>());
				}
				foreach (var t in (Dictionary<string, int>)j.content["troops"]) p.Troops[t.Key] = (p.Troops.TryGetValue(t.Key, out int n) ? n : 0) + t.Value;
				j.status = 0;
				j.end_time = r.Now;
				p.Jobs.Remove(j);
				Tell(r.Server, w, rally.a_alliance_id, "rally_attack_cancel");
				Tell(r.Server, w, rally.d_alliance_id, "rally_defend_cancel", w.Find(rally.d_player_id));
				return new { job = j, player_resource = p.Resource(), troops = p.Troops };
			}
			rally.rally_members.RemoveAll(m => m.job_id == j.id);
			rally.a_member_count = rally.rally_members.Count;
			WorldMapCmds.Return(r.Server, w, j, new Dictionary<string, int>());
			Tell(r.Server, w, rally.a_alliance_id, "rally_attack");
			return new { job = j, player_resource = p.Resource() };
		}

		/// <summary>The war view's times follow the marches (a speed-up, an arrival).</summary>
		public static void Sync(World w)
		{
			foreach (Rally rally in w.Rallies)
				foreach (RallyMember m in rally.rally_members)
				{
					Job j = JobOf(w, m);
					if (j == null || Get(j, "staying") == 1 && j.sub_type != STARTUP) continue;
					m.start_time = j.start_time; m.end_time = j.end_time;
					if (j.sub_type == STARTUP && rally.a_march_type == STARTUP) rally.a_rally_end = j.end_time;
				}
		}

		/// <summary>
		/// Opens one more rally slot with a rally warrant (or its gold price): self_reserve 1 keeps it for the player
		/// (a_slots_special: player id → name), 0 opens it to every member.
		/// </summary>
		[Cmd(13036)]
		static object UnlockSlot(Req r)
		{
			Player p = r.Player;
			Rally rally = Of(r.World, r.Long("jw_id"));
			if (rally == null || rally.a_march_type != STARTUP) throw new GameError(13036, "alert.notice.troops.marched");
			if (rally.a_alliance_id != p.alliance_id) throw new GameError(13036, "alert.notice.not.ally");
			bool self = r.Int("self_reserve") == 1;
			string me = p.player_id.ToString();
			if (self && (rally.rally_members.Any(m => m.player_id == p.player_id) || rally.a_slots_special.ContainsKey(me))) throw new GameError(13036, "alert.notice.occupied.war.slot");
			if (rally.a_slots_num + rally.a_slots_special.Count >= MAX_SLOTS) throw new GameError(13036, "alert.notice.war.troop.maximum");
			string item = WARRANT.ToString();
			int have = p.Inventory.TryGetValue(item, out int n) ? n : 0, gold = r.Int("gold");
			if (have < 1 && (gold < Data.Int(Data.Row("GDS_items", ("ID", WARRANT)), "STORE_PRICE") || p.gold < gold)) throw new GameError(13036, "alert.item.notenough");
			if (have >= 1) p.Inventory[item] = have - 1; else p.gold -= gold;
			if (self) rally.a_slots_special[me] = p.player_name; else rally.a_slots_num++;
			Tell(r.Server, r.World, rally.a_alliance_id, "rally_attack");
			return new { player_resource = p.Resource(), slots_num = rally.a_slots_num, slots_special = rally.a_slots_special, inventory = new Dictionary<string, int> { { item, Math.Max(0, have - 1) } } };
		}
	}
}
