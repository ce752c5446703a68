// Stand-in game server: a player's seven-day login rewards and event points; the kingdom's events (13300).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GameServer
{
	public partial class Player
	{
		[JsonIgnore] public int SevenDays, SevenDayClaimed;
		/// <summary>Points per event key_id.</summary>
		[JsonIgnore] public Dictionary<long, int> EventPoints = new Dictionary<long, int>();
		[JsonIgnore] public World World;

		/// <summary>Points of the running point events for a way they count (ACTIVITY_DEMAND_TYPE and its id, 0 any): its point for each count done.</summary>
		public void EarnEventPoints(int type, int id, int amount)
		{
			foreach (GameEvent e in World.Events.Where(e => e.start_time <= World.Now && e.end_time > World.Now))
				foreach (var d in e.Demands.Where(d => d.type == type && (d.id == 0 || d.id == id)))
					EventPoints[e.Key] = EventPoints.GetValueOrDefault(e.Key) + amount / d.count * d.point;
		}
	}

	/// <summary>An event of the kingdom (ActivityServerVO) with its demands and reward ids (Activity_PaymentDataServerVO).</summary>
	public class GameEvent
	{
		public int event_type, event_id, label, event_order, show_time, show_end_time, start_time, end_time, access_leadboard = 100;
		public string asset_name = "";
		[JsonIgnore] public long Key;
		[JsonIgnore] public List<int> Req = new List<int>(), Reward = new List<int>(), OrderReward = new List<int>();
		[JsonIgnore] public List<(int type, int id, int count, int point)> Demands = new List<(int, int, int, int)>();
	}

	public partial class World
	{
		List<GameEvent> events;

		/// <summary>The kingdom's events: a solo and an alliance point event running for three days, and the preview of one to come.</summary>
		public List<GameEvent> Events
		{
			get
			{
				if (events != null) return events;
				int now = Now, day = 86400;
				var req = new List<int> { 100, 300, 600, 1000 };
				var demands = new List<(int, int, int, int)> { (7, 0, 1, 50), (3, 101, 1, 2), (8, 1, 1000, 1) };
				return events = new List<GameEvent> {
					new GameEvent { Key = 1, event_type = 1, event_id = 101, label = 1, event_order = 1, show_time = now - day, start_time = now - day, end_time = now + 2 * day, show_end_time = now + 3 * day, Req = req, Demands = demands, Reward = new List<int> { 4, 5, 6, 7 }, OrderReward = new List<int> { 7, 6, 5 } },
					new GameEvent { Key = 2, event_type = 2, event_id = 102, label = 2, event_order = 2, show_time = now - day, start_time = now - day, end_time = now + 2 * day, show_end_time = now + 3 * day, Req = req, Demands = demands, Reward = new List<int> { 4, 5, 6, 7 }, OrderReward = new List<int> { 7, 6, 5, 4 } },
					new GameEvent { Key = 3, event_type = 4, event_id = 103, label = 3, event_order = 3, show_time = now - day, start_time = now + 3 * day, end_time = now + 6 * day, show_end_time = now + 7 * day },
				};
			}
		}
	}
}
