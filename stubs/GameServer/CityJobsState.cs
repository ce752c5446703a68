// Stand-in game server: city job state (builder jobs, wishing tree, wall repair) and the clock that finishes builder and VIP jobs.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>WishTreeVO.</summary>
	public class Wish
	{
		public int wish_exp, wish_level = 1, last_wish_time, free_count, item_count;
		/// <summary>Per resource type 1..5: t type, f free wishes, i item wishes, g gold wishes made today.</summary>
		public List<Dictionary<string, int>> wish_content = Enumerable.Range(1, 5).Select(t => new Dictionary<string, int> { { "t", t }, { "f", 0 }, { "i", 0 }, { "g", 0 } }).ToList();
	}

	public partial class Player
	{
		[JsonIgnore] public Wish Wish;
	}

	public partial class World
	{
		Timer jobClock;

		/// <summary>Starts the clock that pushes finished builder and VIP jobs (cmd 0) while any is running.</summary>
		public void WatchJobs(Server server)
		{
			if (jobClock == null) jobClock = new Timer(_ => TickJobs(server), null, 250, 250);
		}

		void TickJobs(Server server)
		{
			lock (this)
			{
				bool running = false;
				foreach (Player p in Players.Values)
					foreach (Job j in p.Jobs.Where(j => j.status == 1 && (j.type == CityJobs.BUILDER || j.type == CityJobs.VIP)).ToList())
					{
						if (j.end_time > Now) { running = true; continue; }
						server.Push(p, 0, CityJobs.Finish(p, j));
					}
				if (!running && jobClock != null) { jobClock.Dispose(); jobClock = null; }
			}
		}
	}
}
