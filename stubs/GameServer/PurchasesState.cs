// Stand-in game server: purchase state of a player (store transactions already credited).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GameServer
{
	public partial class Player
	{
		[JsonIgnore] public HashSet<string> Transactions = new HashSet<string>();
	}
}
