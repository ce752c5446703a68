// Stand-in game server: troop state — a new city's military buildings, its training and hospital jobs and unit counts.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class World
	{
		/// <summary>Building types a new city gets for troops (walls, watchtower, stables, range, chariot, embassy, drill grounds, hospital; military tent on a field).</summary>
		static readonly int[] TroopBuildings = { 2, 3, 6, 7, 8, 10, 13, 15, 20 };

		/// <summary>Job types: training per unit TYPE (1-4, traps 10) and the hospital.</summary>
		public static int TrainJobType(int unitType) { return unitType == 10 ? 35 : 30 + unitType; }
		public const int HOSPITAL_JOB = 50;

		/// <summary>The troop buildings on free slots (inner 2-14, the tent on field 1), one idle job per trainer and the hospital, and every unit type at 0.</summary>
		void AddTroopBuildings(Player p, int now)
		{
			List<Building> bs = p.City.Buildings;
			foreach (int type in TroopBuildings)
			{
				if (bs.Any(b => b.type_id == type)) continue;
				int slot = Enumerable.Range(type == 20 ? 105 : 2, 13).First(s => !bs.Any(b => b.slot == s));
				bs.Add(new Building { building_id = NextId(), type_id = type, level = 1, slot = slot, collect_time = now });
			}
			foreach (int type in new[] { 31, 32, 33, 34, 35, HOSPITAL_JOB })
				if (!p.Jobs.Any(j => j.type == type)) p.Jobs.Add(new Job { id = NextId(), player_id = p.player_id, type = type });
			foreach (var row in Data.Table("GDS_units_levels"))
				(Data.Int(row, "TYPE") == 10 ? p.Traps : p.Troops).TryAdd(row["ID"], 0);
		}
	}
}
