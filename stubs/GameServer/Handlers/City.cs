// Stand-in game server: the city at start-up (13002 city, 13003 buildings, 13004 troops, 13006 jobs, 13070 hospital).
using System.Linq;

namespace GameServer
{
	public static class CityCmds
	{
		[Cmd(13002)] static object InitCity(Req r) { return r.Player.City; }

		[Cmd(13003)] static object Buildings(Req r) { return new { succ = 1, list = r.Player.City.Buildings }; }

		[Cmd(13004)] static object Troops(Req r) { return new { troops = r.Player.Troops, traps = r.Player.Traps }; }

		[Cmd(13006)] static object Jobs(Req r) { return new { list = r.Player.Jobs }; }

		[Cmd(13070)] static object Hospital(Req r) { return new { hold_troops = r.Player.HoldTroops, cure_troops = r.Player.CureTroops }; }
	}
}
