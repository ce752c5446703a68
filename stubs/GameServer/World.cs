// Stand-in game server: the world kept in memory (players, cities, alliances) and new players.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	/// <summary>
	/// All state. Lock the World object around any change (handlers already run under it). Other
	/// areas add their state in their own <c>partial</c> parts.
	/// </summary>
	public partial class World
	{
		public const int KINGDOM = 1, MAP_SIZE = 800;
		public readonly Dictionary<int, Player> Players = new Dictionary<int, Player>();
		public readonly Dictionary<long, Alliance> Alliances = new Dictionary<long, Alliance>();
		/// <summary>New players start with the tutorial done (env GAME_SKIP_FTE=1).</summary>
		public bool SkipFte = Environment.GetEnvironmentVariable("GAME_SKIP_FTE") == "1";
		/// <summary>Seconds added to the clock, so a test can let time pass.</summary>
		public int Offset;
		public readonly Random Random = new Random();
		int lastId = 1000;

		public int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Offset; } }
		public int NextId() { return ++lastId; }

		public Player Find(int id)
		{
			Player p;
			return Players.TryGetValue(id, out p) ? p : null;
		}

		public Player FindByMobile(string mobileId)
		{
			return string.IsNullOrEmpty(mobileId) ? null : Players.Values.FirstOrDefault(p => p.mobile_id == mobileId);
		}

		public City CityAt(int x, int y)
		{
			return Players.Values.Select(p => p.City).FirstOrDefault(c => c != null && c.xCoord == x && c.yCoord == y);
		}

		/// <summary>A new account with its player, a city on a free cell and the starting buildings.</summary>
		public Player NewPlayer(string mobileId, string orgMobileId)
		{
			int now = Now;
			Player p = new Player { World = this };
			p.player_id = NextId();
			p.player_name = "Lord" + p.player_id;
			p.mobile_id = mobileId ?? "";
			p.org_mobile_id = string.IsNullOrEmpty(orgMobileId) ? (string.IsNullOrEmpty(mobileId) ? Guid.NewGuid().ToString("N") : mobileId) : orgMobileId;
			p.fte_step = SkipFte ? 100 : 0;
			p.view_point = Data.Int(Data.Row("GDS_gameconfig", ("ID", 103001)), "CONTENT", 100); // full explore points (the tutorial explores)
			p.stamina_update = p.last_view_update_time = p.created = now;
			City c = p.City = new City();
			c.city_id = NextId();
			c.name = p.player_name;
			// as a new-player area does: near a city already there (3 to 6 tiles away), the first one anywhere
			var cities = Players.Values.Where(q => q.City != null).Select(q => q.City).ToList();
			City near = null;
			do
			{
				near = cities.Count == 0 ? null : cities[Random.Next(cities.Count)];
				c.xCoord = near == null ? Random.Next(50, MAP_SIZE - 50) : Math.Clamp(near.xCoord + Random.Next(-6, 7), 50, MAP_SIZE - 50);
				c.yCoord = near == null ? Random.Next(50, MAP_SIZE - 50) : Math.Clamp(near.yCoord + Random.Next(-6, 7), 50, MAP_SIZE - 50);
			} while (CityAt(c.xCoord, c.yCoord) != null || near != null && Math.Max(Math.Abs(near.xCoord - c.xCoord), Math.Abs(near.yCoord - c.yCoord)) < 3);
			c.update_time = c.durability_update = now;
			foreach (var b in new[] { (1, 0), (2, 1), (5, 6), (16, 100), (17, 110) })
			{
				c.Buildings.Add(new Building { building_id = NextId(), type_id = b.Item1, level = 1, slot = b.Item2, collect_time = now });
			}
			// The three login chests (bronze, silver, gold: 13310), each opening at its end_time.
			for (int t = 1; t <= 3; t++)
				p.Chests.Add(new Chest { id = NextId(), player_id = p.player_id, chest_type = t, chest_id = t, start_time = now, end_time = now + new[] { 3600, 14400, 86400 }[t - 1], max_count = t == 3 ? 7 : 0, continu_count = t == 3 ? 1 : 0 });
			p.Jobs.Add(new Job { id = NextId(), player_id = p.player_id, type = CityJobs.BUILDER });
			AddResearcher(p);
			AddTroopBuildings(p, now);
			TutorialCmds.Start(p);
			Players.Add(p.player_id, p);
			// the new lord's welcome: a system mail whose supplies are collected from the mailbox (13134)
			AddMail(p, CH_SYSTEM, 0, "Welcome to the kingdom, my lord! Collect these supplies for your first days.", "Welcome, my lord", new Dictionary<string, int> { { "10101", 2 }, { "20301", 1 } });
			return p;
		}
	}
}
