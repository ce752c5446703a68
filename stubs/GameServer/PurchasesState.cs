// Stand-in game server: purchase state of a player (store transactions already credited, seven-day rewards).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GameServer
{
	public partial class Player
	{
		[JsonIgnore] public HashSet<string> Transactions = new HashSet<string>();
		/// <summary>Seven-day rewards claimed so far and the time of the last claim.</summary>
		[JsonIgnore] public int SevenDaysClaimed, SevenDaysLast;
	}
}
