// Stand-in game server: profiles, name and avatar (13100-13102), equipment (13622-13630), materials and buff items (J82-J96).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class PlayerItems
	{
		public const int EQUIPMENT = 60, CHANGE_NAME = 40101, CHANGE_AVATAR = 40102, UNLOCK_SLOT = 40501, COMBINE_COUNT = 4;

		public static int StorePrice(int item)
		{
			var s = Data.Row("GDS_store", ("ID", item));
			return s != null ? Data.Int(s, "STORE_PRICE") : Data.Int(Data.Row("GDS_items", ("ID", item)), "STORE_PRICE");
		}

		/// <summary>3 to 16 characters, no word of GDS_filter_char, not another player's name.</summary>
		[Cmd(13100)]
		static object ChangeName(Req r)
		{
			Player p = r.Player;
			string name = r.Str("name").Trim();
			if (name.Length < 3 || name.Length > 16) throw new GameError(13100, "alert.notice.input.name.range");
			if (Data.Table("GDS_filter_char").Any(w => w["STR_CONTENT"] != "" && name.IndexOf(w["STR_CONTENT"], StringComparison.OrdinalIgnoreCase) >= 0))
				throw new GameError(13100, "alert.notice.word.sensitive");
			if (r.World.Players.Values.Any(o => o != p && string.Equals(o.player_name, name, StringComparison.OrdinalIgnoreCase)))
				throw new GameError(13100, "alert.notice.name.exist");
			var items = p.PayItemOrGold(CHANGE_NAME, r.Int("gold"), 13100);
			p.player_name = p.City.name = name;
			return new { player_config = p.Config(), player_resource = p.Resource(), item = items };
		}

		[Cmd(13101)]
		static object ChangeAvatar(Req r)
		{
			Player p = r.Player;
			int avatar = r.Int("avatar");
			if (avatar <= 0) throw new GameError(13101, "alert.avatar.notexist");
			var items = p.PayItemOrGold(CHANGE_AVATAR, r.Int("gold"), 13101);
			p.avatar = avatar;
			return new { player_config = p.Config(), player_resource = p.Resource(), item = items };
		}

		/// <summary>Another player's profile (ServerResponseOtherPlayerInfo) with the EQUIP_ID worn in each slot.</summary>
		[Cmd(13102)]
		static object OtherPlayer(Req r)
		{
			Player o = r.World.Find(r.Int("player_id"));
			if (o == null) throw new GameError(13102, "alert.player.notexist");
			JObject info = JObject.FromObject(o);
			info["equip_player_list"] = JObject.FromObject(o.EquipOn.ToDictionary(e => e.Key, e => o.Equips.Where(x => x.id == e.Value).Select(x => x.e_type_id).FirstOrDefault()));
			return info;
		}

		// ---- equipment ----
		static Dictionary<string, string> Class(int cls) { return Data.Row("GDS_equip_class", ("EQUIP_CLASS", cls)); }
		static Dictionary<string, string> Material(int id) { return Data.Row("GDS_equip_material", ("MATERIAL_ID", id)); }
		static int[][] Recipe(Dictionary<string, string> cls) { return JArray.Parse(cls["EQUIP_MATERIAL"].Replace('{', '[').Replace('}', ']')).ToObject<int[][]>(); }

		/// <summary>Checks the request against the class recipe, the silver and the free storage slots; takes the materials.</summary>
		static (Dictionary<string, string> cls, List<Dictionary<string, int>> used, Dictionary<string, int> inv) StartCraft(Req r, bool instant)
		{
			Player p = r.Player;
			var cls = Class(r.Int("et_id"));
			if (cls == null) throw new GameError(13622, "alert.equipment.notexist");
			Job job = p.CraftJob(r.World);
			if (job.status == 1) throw new GameError(13622, "toaster.equipment.enter_other_busy");
			if (p.Equips.Count >= p.equip_max_slot) throw new GameError(13622, "alert.equipment.slot_full");
			int silver = Data.Int(cls, "EQUIP_SLIVER");
			if (!instant && p.silver < silver) throw new GameError(13622, "alert.notice.equipment.silver_not_enough");
			var used = new List<Dictionary<string, int>>();
			foreach (int[] m in Recipe(cls))
			{
				int id = r.Int("p" + m[0]);
				if (Data.Int(Material(id), "MATERIAL_TYPE") != m[1] || p.Has(id) < m[2]) throw new GameError(13622, "equipment.need_material");
				used.Add(new Dictionary<string, int> { { "pos", m[0] }, { "m_id", id }, { "count", m[2] } });
			}
			if (instant) p.Pay(r.Int("gems"));
			p.silver = Math.Max(0, p.silver - silver);
			var inv = new Dictionary<string, int>();
			foreach (var u in used) p.AddItem(u["m_id"], -u["count"], inv);
			return (cls, used, inv);
		}

		/// <summary>A new piece: the quality drawn by the chosen materials' weights (GDS_equip id = class*10 + quality, else the best lower one).</summary>
		static Equip Make(Req r, int cls, List<Dictionary<string, int>> used)
		{
			var mats = used.Select(u => Material(u["m_id"])).ToList();
			int total = mats.Sum(m => Data.Int(m, "MATERIAL_WEIGHT")), roll = r.World.Random.Next(Math.Max(1, total)), quality = 1;
			foreach (var m in mats) { roll -= Data.Int(m, "MATERIAL_WEIGHT"); if (roll < 0) { quality = Data.Int(m, "MATERIAL_QUALITY"); break; } }
			while (quality > 1 && Data.Row("GDS_equip", ("EQUIP_ID", cls * 10 + quality)) == null) quality--;
			var c = Class(cls);
			Equip e = new Equip { id = r.World.NextId(), e_type_id = cls * 10 + quality, e_type = Data.Int(c, "EQUIP_TYPE"), e_lv = Data.Int(c, "EQUIP_LV"), status = 1 };
			r.Player.Equips.Add(e);
			return e;
		}

		[Cmd(13622)]
		static object Craft(Req r)
		{
			var s = StartCraft(r, false);
			Job j = r.Player.CraftJob(r.World);
			int t = Data.Int(s.cls, "EQUIP_TIME");
			j.status = 1; j.start_time = r.Now; j.life_time = t; j.end_time = r.Now + t;
			j.content = new Dictionary<string, object> { { "equip_type", r.Int("et_id") }, { "material_list", s.used }, { "silver", Data.Int(s.cls, "EQUIP_SLIVER") } };
			return new { job = j, inventory = s.inv, player_resource = r.Player.Resource() };
		}

		[Cmd(13623)]
		static object InstantCraft(Req r)
		{
			var s = StartCraft(r, true);
			return new { equip_info = Make(r, r.Int("et_id"), s.used), inventory = s.inv, player_resource = r.Player.Resource() };
		}

		static Job RunningCraft(Req r)
		{
			Job j = r.Player.Jobs.FirstOrDefault(x => x.id == r.Long("job_id") && x.type == EQUIPMENT);
			if (j == null || j.status != 1) throw new GameError(r.Cmd, "worker.notbusy");
			return j;
		}

		static void Idle(Job j) { j.status = 0; j.start_time = j.end_time = j.life_time = 0; j.content = new Dictionary<string, object>(); }

		/// <summary>Cancels the craft: silver and materials come back.</summary>
		[Cmd(13624)]
		static object CancelCraft(Req r)
		{
			Player p = r.Player;
			Job j = RunningCraft(r);
			var inv = new Dictionary<string, int>();
			foreach (var u in JArray.FromObject(j.content["material_list"])) p.AddItem((int)u["m_id"], (int)u["count"], inv);
			p.silver += Convert.ToInt32(j.content["silver"]);
			Idle(j);
			return new { job = j, inventory = inv, player_resource = p.Resource() };
		}

		[Cmd(13630)]
		static object Collect(Req r)
		{
			Job j = RunningCraft(r);
			if (j.end_time > r.Now) throw new GameError(13630, "worker.notfinish");
			var used = JArray.FromObject(j.content["material_list"]).ToObject<List<Dictionary<string, int>>>();
			Equip e = Make(r, Convert.ToInt32(j.content["equip_type"]), used);
			Idle(j);
			return new { job = j, equip_info = e };
		}

		static Equip Owned(Req r)
		{
			Equip e = r.Player.Equips.FirstOrDefault(x => x.id == r.Long("e_id"));
			if (e == null) throw new GameError(r.Cmd, "alert.equipment.notexist");
			return e;
		}

		static int Power(Equip e) { return Data.Int(Data.Row("GDS_equip", ("EQUIP_ID", e.e_type_id)), "REWARD_POWER"); }

		/// <summary>Breaks down an unworn piece into its EQUIP_DECOMPOSE materials.</summary>
		[Cmd(13625)]
		static object Decompose(Req r)
		{
			Player p = r.Player;
			Equip e = Owned(r);
			if (p.EquipOn.ContainsValue(e.id)) throw new GameError(13625, "alert.equipment.equiped");
			p.Equips.Remove(e);
			e.status = 0;
			var inv = new Dictionary<string, int>();
			string dec = Data.Row("GDS_equip", ("EQUIP_ID", e.e_type_id))?["EQUIP_DECOMPOSE"];
			if (!string.IsNullOrEmpty(dec))
				foreach (int[] m in JArray.Parse(dec.Replace('{', '[').Replace('}', ']')).ToObject<int[][]>()) p.AddItem(m[0], m[1], inv);
			return new { equip_info = e, rewards = new { inventory = inv } };
		}

		/// <summary>Wears a piece in its type's slot (replacing what was there) up to the player's level.</summary>
		[Cmd(13626)]
		static object EquipOn(Req r)
		{
			Player p = r.Player;
			Equip e = Owned(r);
			if (e.e_lv > p.level) throw new GameError(13626, "alert.notice.equipment.not_reach_level");
			long old;
			if (p.EquipOn.TryGetValue(e.e_type.ToString(), out old)) p.power -= p.Equips.Where(x => x.id == old).Sum(Power);
			p.EquipOn[e.e_type.ToString()] = e.id;
			p.power += Power(e);
			return new { equip_on_list = p.EquipOn, player_config = p.Config() };
		}

		[Cmd(13627)]
		static object EquipOff(Req r)
		{
			Player p = r.Player;
			Equip e = Owned(r);
			string pos = r.Int("e_pos", e.e_type).ToString();
			long on;
			if (!p.EquipOn.TryGetValue(pos, out on) || on != e.id) throw new GameError(13627, "alert.equipment.notequiped");
			p.EquipOn.Remove(pos);
			p.power -= Power(e);
			return new { equip_on_list = p.EquipOn, player_config = p.Config() };
		}

		/// <summary>Four of a material make one of its COMPOSE_TO_ID.</summary>
		[Cmd(13628)]
		static object Combine(Req r)
		{
			Player p = r.Player;
			int id = r.Int("m_id"), to = Data.Int(Material(id), "COMPOSE_TO_ID");
			if (to <= 0) throw new GameError(13628, "alert.material.cannot.combine");
			if (p.Has(id) < COMBINE_COUNT) throw new GameError(13628, "alert.item.notenough");
			var inv = p.AddItem(id, -COMBINE_COUNT);
			return new { inventory = p.AddItem(to, 1, inv) };
		}

		/// <summary>Opens storage slots with item 40501 (bought with gold when gold is given).</summary>
		[Cmd(13629)]
		static object UnlockSlot(Req r)
		{
			Player p = r.Player;
			int count = Math.Max(1, r.Int("item_count"));
			if (r.Int("item_id") != UNLOCK_SLOT) throw new GameError(13629, "alert.item.notexist");
			Dictionary<string, int> inv;
			if (r.Int("gold") > 0)
			{
				if (r.Int("gold") < StorePrice(UNLOCK_SLOT) * count) throw new GameError(13629, "alert.notenough.gold");
				p.Pay(r.Int("gold"));
				inv = new Dictionary<string, int> { { UNLOCK_SLOT.ToString(), p.Has(UNLOCK_SLOT) } };
			}
			else
			{
				if (p.Has(UNLOCK_SLOT) < count) throw new GameError(13629, "alert.item.notenough");
				inv = p.AddItem(UNLOCK_SLOT, -count);
			}
			p.equip_max_slot += count;
			return new { player_config = p.Config(), inventory = inv, player_resource = p.Resource() };
		}

		/// <summary>The running buffs and, for every other GDS_buffs kind, an idle one (status 0), as the buff list shows them.</summary>
		public static List<Buff> BuffList(Player p)
		{
			return p.Buffs.Concat(Data.Table("GDS_buffs").GroupBy(b => Data.Int(b, "SUBTYPE")).Where(g => !p.Buffs.Any(b => b.sub_type == g.Key))
				.Select(g => new Buff { type = Data.Int(g.First(), "TYPE"), sub_type = g.Key })).ToList();
		}

		/// <summary>
		/// Buff items (GDS_buffs rows keyed by item id: peace shield, boosts) for 13041/13042: the
		/// buff of that sub type runs LIFETIME seconds a count, from its current end when still running.
		/// Null when the item is no buff item.
		/// </summary>
		public static object UseBuff(Player p, int item, int count, int now)
		{
			var row = Data.Row("GDS_buffs", ("ID", item));
			if (row == null) return null;
			int sub = Data.Int(row, "SUBTYPE");
			Buff b = p.Buffs.FirstOrDefault(x => x.sub_type == sub);
			if (b == null) p.Buffs.Add(b = new Buff { sub_type = sub });
			if (b.status != 1 || b.end_time <= now) b.start_time = b.end_time = now;
			b.type = Data.Int(row, "TYPE"); b.buff_id = item; b.status = 1;
			b.end_time += Data.Int(row, "LIFETIME") * count;
			return new { player_buff = b, item = p.AddItem(item, -count), player_resource = p.Resource(), player_config = p.Config() };
		}
	}
}
