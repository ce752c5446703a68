// Stand-in game server: the player's items, equipment, buffs and experience (helpers for Handlers/PlayerItems.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Player
	{
		public int Has(int item) { int n; return Inventory.TryGetValue(item.ToString(), out n) ? n : 0; }

		/// <summary>Adds (or with a negative count takes) items; the reply map with the new count.</summary>
		public Dictionary<string, int> AddItem(int item, int count, Dictionary<string, int> into = null)
		{
			int n = Has(item) + count;
			if (n > 0) Inventory[item.ToString()] = n; else Inventory.Remove(item.ToString());
			into = into ?? new Dictionary<string, int>();
			into[item.ToString()] = Math.Max(n, 0);
			return into;
		}

		public void Pay(int gold)
		{
			if (gold < 0 || this.gold < gold) throw new GameError(13001, "alert.notenough.gold");
			this.gold -= gold;
		}

		/// <summary>Pays with the item when gold is 0, else with at least the item's store price in gold.</summary>
		public Dictionary<string, int> PayItemOrGold(int item, int gold, int err)
		{
			if (gold <= 0)
			{
				if (Has(item) <= 0) throw new GameError(err, "alert.item.notenough");
				return AddItem(item, -1);
			}
			if (gold < PlayerItems.StorePrice(item)) throw new GameError(err, "alert.notenough.gold");
			Pay(gold);
			return new Dictionary<string, int> { { item.ToString(), Has(item) } };
		}

		/// <summary>
		/// Adds experience (cumulative; GDS_hero XP_REQUIRED is what a level needs to pass). Each level
		/// gained adds its POWER_GAIN, skill points and REWARD_n items. True when the level changed.
		/// </summary>
		public bool GainExp(int amount)
		{
			int from = level;
			exp += amount;
			Dictionary<string, string> row;
			while ((row = Data.Row("GDS_hero", ("LEVEL", level))) != null && exp >= Data.Int(row, "XP_REQUIRED") && Data.Row("GDS_hero", ("LEVEL", level + 1)) != null)
			{
				level++;
				var next = Data.Row("GDS_hero", ("LEVEL", level));
				power += Data.Int(next, "POWER_GAIN");
				hero_skill_point += Data.Int(next, "SKILL_POINT");
				hero_monster_point += Data.Int(next, "MONSTER_SKILL_POINT");
				for (int i = 1; i <= 4; i++) if (Data.Int(next, "REWARD_" + i) > 0) AddItem(Data.Int(next, "REWARD_" + i), Data.Int(next, "VALUE" + i));
			}
			return level != from;
		}

		/// <summary>
		/// Stamina by the client's rule (PlayerProxy.CurrentStamina): the last value and what has regrown since stamina_update at
		/// gameconfig 101009 a second (raised by the stamina recovery percent), capped at the level's STAMINA_MAX (raised by the max stamina percent).
		/// </summary>
		public int Stamina(int now)
		{
			var cfg = Data.Row("GDS_gameconfig", ("ID", 101009));
			float rate = (cfg == null ? 0.0694f : float.Parse(cfg["CONTENT"], System.Globalization.CultureInfo.InvariantCulture)) * (1 + CityJobs.Percent(this, 1040050) / 100f);
			int max = (int)Math.Round(Data.Int(Data.Row("GDS_hero", ("LEVEL", level)), "STAMINA_MAX") * (1 + CityJobs.Percent(this, 1040030) / 100f));
			return Math.Min((int)Math.Floor((now - stamina_update) * rate + stamina), max);
		}

		/// <summary>Sets the stamina, counted from now.</summary>
		public void SetStamina(int value, int now) { stamina = value; stamina_update = now; }

		/// <summary>The player's equipment craft job (type 60), made idle on first use.</summary>
		public Job CraftJob(World w)
		{
			Job j = Jobs.FirstOrDefault(x => x.type == PlayerItems.EQUIPMENT);
			if (j == null) Jobs.Add(j = new Job { id = w.NextId(), player_id = player_id, type = PlayerItems.EQUIPMENT });
			return j;
		}
	}
}
