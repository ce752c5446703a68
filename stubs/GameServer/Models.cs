// Stand-in game server: the state classes; public fields carry the names of the client's VO fields,
// so an object is its own reply. [JsonIgnore] marks what the server keeps but does not send with it.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>An account and its player (ReceiveInitPlayerVO). Other areas add fields in partial parts.</summary>
	public partial class Player
	{
		public int player_id;
		public string player_name;
		public int avatar = 1, level = 1, exp, stamina = 100, stamina_update, vip_level, vip_exp, vip_continu_day;
		public int view_point, last_view_update_time, gold = 500, silver;
		public long power;
		public int food = 5000, wood = 5000, stone = 5000, ore = 5000;
		public long alliance_id;
		public int alliance_pos, clan_point, hero_skill_point, hero_monster_point, player_hero_status, monster_level, fte_step;
		public int attacks_won, attacks_lost, defenses_won, defenses_lost, scout_count, troops_killed, troops_lost, troops_healed, traps_detroyed, traps_lost, monsters_killed;
		public List<int> states = new List<int>();
		public int equip_max_slot = 1, forbid_chat_endtime;
		public string bundle_version_cachebreaker = "";

		[JsonIgnore] public string mobile_id, org_mobile_id, token, lang, game_lang, device_model, os_ver;
		[JsonIgnore] public int created, forbid_endtime, status;
		[JsonIgnore] public Conn Conn;
		[JsonIgnore] public City City;
		[JsonIgnore] public Dictionary<string, int> Troops = new Dictionary<string, int>(), Traps = new Dictionary<string, int>();
		[JsonIgnore] public Dictionary<string, int> HoldTroops = new Dictionary<string, int>(), CureTroops = new Dictionary<string, int>();
		[JsonIgnore] public Dictionary<string, int> Inventory = new Dictionary<string, int>(), Skills = new Dictionary<string, int>(), Techs = new Dictionary<string, int>();
		[JsonIgnore] public List<Job> Jobs = new List<Job>();
		[JsonIgnore] public List<Buff> Buffs = new List<Buff>();
		[JsonIgnore] public List<Mission> Missions = new List<Mission>();
		[JsonIgnore] public List<Equip> Equips = new List<Equip>();
		[JsonIgnore] public Dictionary<string, long> EquipOn = new Dictionary<string, long>();
		[JsonIgnore] public List<Bookmark> Bookmarks = new List<Bookmark>();
		[JsonIgnore] public List<Chest> Chests = new List<Chest>();
		[JsonIgnore] public List<int> Blocked = new List<int>();
		/// <summary>Push settings (13180): worldmap, alliance, alliance_war, resource, social, event; 1 on.</summary>
		[JsonIgnore] public Dictionary<string, int> Sns = new Dictionary<string, int> { { "worldmap", 1 }, { "alliance", 1 }, { "alliance_war", 1 }, { "resource", 1 }, { "social", 1 }, { "event", 1 } };
		[JsonIgnore] public int WeeklyCardDraw, WeeklyCardEnd, MonthlyCardDraw, MonthlyCardEnd;

		/// <summary>ApiPlayerConfig.</summary>
		public object Config()
		{
			return new {
				id = player_id, name = player_name, avatar, exp, level, power, stamina, stamina_update, view_point, last_view_update_time,
				vip_level, vip_exp, vip_continu_day, monster_level, hero_skill_point, hero_monster_point, alliance_id, alliance_pos, clan_point,
				fte_step, status, states, equip_max_slot
			};
		}

		/// <summary>ApiResourceVO.</summary>
		public object Resource()
		{
			return new { id = player_id, food, wood, stone, ore, silver, gold };
		}
	}

	/// <summary>ReceiveInitCityVO. lock_slot: fields 1..6, 1 unlocked; 4, 5 and 6 open with the castle level.</summary>
	public partial class City
	{
		public long city_id;
		public string name;
		public int xCoord, yCoord, level = 1, defence, update_time;
		public List<int> states = new List<int>();
		public int durability = 100, durability_update;
		public Dictionary<string, int> lock_slot = new Dictionary<string, int> { { "1", 1 }, { "2", 1 }, { "3", 1 }, { "4", 0 }, { "5", 0 }, { "6", 0 } };
		[JsonIgnore] public List<Building> Buildings = new List<Building>();
	}

	/// <summary>ApiBuildingVO.</summary>
	public class Building
	{
		public long building_id;
		public int type_id, level, slot, collect_time, last_collect_count, status;
	}

	/// <summary>ApiJobVO.</summary>
	public class Job
	{
		public int player_id;
		public long id;
		public int type, sub_type, start_time, life_time, end_time, for_help, max_help_count, help_count, status;
		public Dictionary<string, object> content = new Dictionary<string, object>();
	}

	/// <summary>ApiBuffVO.</summary>
	public class Buff
	{
		public int type, sub_type;
		public long buff_id;
		public int start_time, end_time, status;
	}

	/// <summary>ApiTaskVO.</summary>
	public class Mission
	{
		public int type, mtype, id, count, status, prize_id;
	}

	/// <summary>PlayerEqupment.</summary>
	public class Equip
	{
		public long id;
		public int e_type_id, e_type, e_lv, status;
	}

	/// <summary>ApiReceiveBookMarkVO.</summary>
	public class Bookmark
	{
		public int id, type;
		public string name;
		public int world_id, x, y;
	}

	/// <summary>ApiLoginChestVO.</summary>
	public class Chest
	{
		public long id;
		public int player_id, chest_type, chest_id, start_time, end_time, continu_count, max_count;
	}

	/// <summary>AllianceInfoVO.</summary>
	public partial class Alliance
	{
		public long id;
		public string name, icon, tag, language, desc, notice;
		public int alliance_point, member_count, founder_id, leader_id;
		public string leader_name;
		public int leader_avatar;
		public long alliance_power;
		public int need_check, create_time, status, gift_exp, gift_level;
		[JsonIgnore] public List<int> Members = new List<int>(), Applicants = new List<int>();
		[JsonIgnore] public int Comments;
	}
}
