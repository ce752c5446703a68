// Stand-in game server: research and skill state: the college and researcher of a new city, and the clock that finishes research jobs.
using System.Linq;
using System.Threading;

namespace GameServer
{
	public partial class World
	{
		public const int COLLEGE = 14, COLLEGE_SLOT = 3;
		Timer researchClock;

		/// <summary>Every city has a researcher (an idle job of type 20); a player past the tutorial has a college too.</summary>
		public void AddResearcher(Player p)
		{
			p.Jobs.Add(new Job { id = NextId(), player_id = p.player_id, type = CityJobs.RESEARCH });
			if (SkipFte && !p.City.Buildings.Any(b => b.type_id == COLLEGE))
				p.City.Buildings.Add(new Building { building_id = NextId(), type_id = COLLEGE, level = 1, slot = COLLEGE_SLOT, collect_time = Now });
		}

		/// <summary>Starts the clock that pushes finished research (cmd 0: job and techs) while any is running.</summary>
		public void WatchResearch(Server server)
		{
			if (researchClock == null) researchClock = new Timer(_ => TickResearch(server), null, 250, 250);
		}

		void TickResearch(Server server)
		{
			lock (this)
			{
				bool running = false;
				foreach (Player p in Players.Values)
					foreach (Job j in p.Jobs.Where(j => j.status == 1 && j.type == CityJobs.RESEARCH).ToList())
					{
						if (j.end_time > Now) { running = true; continue; }
						server.Push(p, 0, ResearchCmds.Done(p, j));
					}
				if (!running && researchClock != null) { researchClock.Dispose(); researchClock = null; }
			}
		}
	}
}
