// Stand-in game server: the console start. Ports from env GAME_LINE_PORT (8800), GAME_PORT (8801), GAME_HTTP_PORT (8802).
using System;

namespace GameServer
{
	public static class Program
	{
		public const string MODES = "normal, maintenance, ban, upgrade, error, drop";

		static int Port(string name, int def)
		{
			int p;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out p) ? p : def;
		}

		/// <summary>Runs until stdin ends or "quit". Typed "mode &lt;m&gt;" switches how logins are answered (env GAME_SERVER_MODE at start).</summary>
		public static void Main()
		{
			using Server server = new Server(Port("GAME_LINE_PORT", 8800), Port("GAME_PORT", 8801), Port("GAME_HTTP_PORT", 8802)).Start();
			server.Mode = Environment.GetEnvironmentVariable("GAME_SERVER_MODE") ?? "normal";
			Console.WriteLine("line " + server.LineUrl + "  game " + server.GameUrl + "  http " + server.HttpUrl + "  data " + Data.Resources);
			Console.WriteLine("mode " + server.Mode + "  (type: mode <" + MODES + ">, quit)  commands: " + string.Join(",", Server.Commands));
			string line;
			if (Console.IsInputRedirected && Console.In.Peek() < 0) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 2 && w[0] == "mode" && Array.IndexOf(MODES.Split(", "), w[1]) >= 0) server.Mode = w[1];
				Console.WriteLine("mode " + server.Mode);
			}
		}
	}
}
