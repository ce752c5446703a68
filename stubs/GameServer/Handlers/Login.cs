// Stand-in game server: line-server login (10000) and game-server login (11000-11006).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	public static class LoginCmds
	{
		public const string LOGIN_KEY = "YOUR_LOGIN_KEY";
		public const int SERVER_MAINTENANCE = 10005, MAINTENANCE_SECONDS = 3600, BAN_SECONDS = 86400;

		static bool Signed(string text, string v)
		{
			string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
			return string.Equals(md5, v, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The server-wide modes (Server.Mode) that answer a login step with something else. 10000
		/// still answers in maintenance (maintaince_time), ban and upgrade modes, so the client
		/// learns the game server and the upgrade URL.
		/// </summary>
		static object ByMode(Req r)
		{
			switch (r.Server.Mode)
			{
				case "maintenance": throw new GameError(SERVER_MAINTENANCE, "The server is under maintenance.");
				case "upgrade": throw new GameError(0, "alert.warning.forceupgrade", Level.FORCE_UPGRADE);
				case "error": throw new GameError(500, "Server error.");
				case "drop": return r.Drop();
			}
			return null;
		}

		[Cmd(10000, Line = true, Open = true)]
		static object VerifyLineServer(Req r)
		{
			if (r.Server.Mode == "error" || r.Server.Mode == "drop") return ByMode(r);
			int userId = r.Int("user_id"), t = r.Int("t");
			string mobile = r.Str("mobile_id");
			if (!Signed(userId + mobile + t + LOGIN_KEY, r.Str("v"))) throw new GameError(10001, "net.error.connect");
			Player p = r.World.Find(userId) ?? r.World.FindByMobile(mobile);
			if (p == null)
			{
				p = r.World.NewPlayer(mobile, r.Str("org_mobile_id"));
				r.Server.PushAll(15002, new { scene_obj = r.World.CityObj(p) });   // the new city shows on its neighbours' maps
			}
			p.token = Guid.NewGuid().ToString("N");
			return new {
				succ = 1, userid = p.player_id, org_mobile_id = p.org_mobile_id, token = p.token,
				ip = "127.0.0.1", port = r.Server.GamePort, current_world = World.KINGDOM,
				gds_url = Http.GdsUrl(r.Server), bundle_url = Http.BundleUrl(r.Server), upgrade_url = Http.UpgradeUrl(r.Server),
				maintaince_time = r.Server.Mode == "maintenance" ? r.Now + MAINTENANCE_SECONDS : 0
			};
		}

		/// <summary>Logs the connection in with the token from 10000; an earlier connection of the player gets push 11004.</summary>
		[Cmd(11000, Open = true)]
		static object VerifyGameServer(Req r)
		{
			if (r.Server.Mode != "ban" && r.Server.Mode != "normal") return ByMode(r);
			Player p = r.World.Find(r.Int("user_id"));
			if (p == null || p.token == null || !Signed(p.player_id.ToString() + r.Int("t") + p.token + LOGIN_KEY, r.Str("v")))
			{
				return new { code = -101, server_time = r.Now };
			}
			if (r.Conn.Kingdom != World.KINGDOM)
			{
				r.Conn.Player = p;
				return new { code = 1, server_time = r.Now };
			}
			if (p.Conn != null && p.Conn != r.Conn)
			{
				r.Server.Push(p, 11004, new { });
				p.Conn.Player = null;
			}
			p.Conn = r.Conn;
			r.Conn.Player = p;
			return new { code = 1, server_time = r.Now };
		}

		[Cmd(11001)]
		static object CheckPlayer(Req r)
		{
			return new { succ = r.Player.City != null ? 1 : 0 };
		}

		[Cmd(11006)]
		static object ServerList(Req r)
		{
			return new {
				servers = new[] { (World.KINGDOM, r.Server.GamePort), (World.KINGDOM2, r.Server.Game2Port) }.Select(k => new {
					world_id = k.Item1, ip = "127.0.0.1", port = k.Item2, x_min = (k.Item1 - 1) * World.MAP_SIZE, y_min = 0, x_max = k.Item1 * World.MAP_SIZE - 1, y_max = World.MAP_SIZE - 1,
					world_name = "Kingdom " + k.Item1, open_status = 1, population = k.Item1 == World.KINGDOM ? r.World.Players.Count : 0, age = 0, maintaince_time = 0
				}).ToList()
			};
		}

		/// <summary>Starts the session; a banned player (or ban mode) gets succ 0 and the ban's end.</summary>
		[Cmd(11002)]
		static object StartGame(Req r)
		{
			if (r.Server.Mode != "ban" && r.Server.Mode != "normal") return ByMode(r);
			Player p = r.Player;
			p.lang = r.Str("lang"); p.game_lang = r.Str("game_lang"); p.device_model = r.Str("device_model"); p.os_ver = r.Str("os_ver");
			int end = r.Server.Mode == "ban" ? r.Now + BAN_SECONDS : p.forbid_endtime;
			if (end > r.Now) return new { succ = 0, forbid_endtime = end };
			// back after a drop: the rally alerts kept while away (at a first start the client listens later: 13403)
			if (p.Notifies.Count > 0) r.Server.Push(p, 0, new { ui_notify_all = p.Notifies });
			return new { succ = 1, forbid_endtime = 0 };
		}
	}
}
