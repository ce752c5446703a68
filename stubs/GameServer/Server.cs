// Stand-in game server: the line server, the game server and the download server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// Listens on three loopback ports: the line server and the game server (WebSockets at
	/// /websocket, one JSON object per text message) and HTTP downloads. Port 0 picks a free port;
	/// the ports in use are in LinePort, GamePort and HttpPort once Start has run.
	/// </summary>
	public class Server : IDisposable
	{
		/// <summary>How 10000/11000/11002 are answered: normal, maintenance, ban, upgrade, error or drop.</summary>
		public string Mode = "normal";
		public readonly World World = new World();
		public int LinePort, GamePort, HttpPort;
		/// <summary>The game server port of the second kingdom (World.KINGDOM2, for visits; 0 picks a free port).</summary>
		public int Game2Port;
		public Action<string> Log = Console.WriteLine;

		static readonly Dictionary<int, (CmdAttribute attr, Func<Req, object> fn)> Handlers = FindHandlers();
		readonly List<TcpListener> listeners = new List<TcpListener>();
		readonly List<Conn> conns = new List<Conn>();

		public Server(int linePort = 8800, int gamePort = 8801, int httpPort = 8802)
		{
			LinePort = linePort; GamePort = gamePort; HttpPort = httpPort;
		}

		public string LineUrl { get { return "ws://127.0.0.1:" + LinePort + "/websocket"; } }
		public string GameUrl { get { return "ws://127.0.0.1:" + GamePort + "/websocket"; } }
		public string HttpUrl { get { return "http://127.0.0.1:" + HttpPort + "/"; } }

		public Server Start()
		{
			LinePort = Listen(LinePort, "line");
			GamePort = Listen(GamePort, "game");
			HttpPort = Listen(HttpPort, "http");
			Game2Port = Listen(Game2Port, "game2");
			return this;
		}

		public void Dispose()
		{
			foreach (TcpListener l in listeners) l.Stop();
			lock (conns) foreach (Conn c in conns.ToArray()) c.Close();
		}

		static Dictionary<int, (CmdAttribute, Func<Req, object>)> FindHandlers()
		{
			var table = new Dictionary<int, (CmdAttribute, Func<Req, object>)>();
			foreach (Type t in typeof(Server).Assembly.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					foreach (CmdAttribute a in m.GetCustomAttributes<CmdAttribute>())
					{
						if (table.ContainsKey(a.Id)) throw new InvalidOperationException("command " + a.Id + " has two handlers: " + t.Name + "." + m.Name);
						table.Add(a.Id, (a, (Func<Req, object>)m.CreateDelegate(typeof(Func<Req, object>))));
					}
			return table;
		}

		public static IEnumerable<int> Commands { get { return Handlers.Keys.OrderBy(k => k); } }

		int Listen(int port, string role)
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, port);
			l.Start();
			listeners.Add(l);
			Task.Run(async () =>
			{
				while (true)
				{
					TcpClient c;
					try { c = await l.AcceptTcpClientAsync(); } catch (Exception) { return; }
					_ = Task.Run(() => Serve(c, role));
				}
			});
			return ((IPEndPoint)l.LocalEndpoint).Port;
		}

		async Task Serve(TcpClient client, string role)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string head = ReadHead(stream);
					if (head == null) return;
					string[] lines = head.Split("\r\n");
					string[] start = lines[0].Split(' ');
					var headers = lines.Skip(1).Select(h => h.Split(':', 2)).Where(h => h.Length == 2)
						.ToDictionary(h => h[0].Trim().ToLowerInvariant(), h => h[1].Trim());
					string path = start.Length > 1 ? start[1] : "/";
					string key;
					if (role != "http" && headers.TryGetValue("sec-websocket-key", out key) && path.Split('?')[0] == "/websocket")
					{
						string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
						byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
						await stream.WriteAsync(ok);
						WebSocket ws = WebSocket.CreateFromStream(stream, new WebSocketCreationOptions { IsServer = true, KeepAliveInterval = TimeSpan.FromSeconds(30) });
						Conn conn = new Conn(this, ws, role == "line") { Kingdom = role == "game2" ? World.KINGDOM2 : World.KINGDOM };
						lock (conns) conns.Add(conn);
						await conn.Run();
						lock (conns) conns.Remove(conn);
						lock (World) if (conn.Player != null && conn.Player.Conn == conn) conn.Player.Conn = null;
					}
					else
					{
						await Http.Answer(this, stream, start[0], path);
					}
				}
				catch (Exception e) when (e is IOException || e is SocketException || e is WebSocketException || e is ObjectDisposedException)
				{
				}
			}
		}

		static string ReadHead(Stream s)
		{
			var b = new StringBuilder();
			int c;
			while ((c = s.ReadByte()) >= 0)
			{
				b.Append((char)c);
				if (b.Length > 65536) return null;
				if (b.Length >= 4 && b[b.Length - 1] == '\n' && b.ToString(b.Length - 4, 4) == "\r\n\r\n") return b.ToString(0, b.Length - 4);
			}
			return null;
		}

		/// <summary>Answers one request message from a connection.</summary>
		internal void Handle(Conn conn, string text)
		{
			int cmd = 0, sn = 0;
			object reply;
			try
			{
				JObject msg = JObject.Parse(text);
				cmd = (int)msg["cmd"];
				sn = msg["sn"] == null ? 0 : (int)msg["sn"];
				JObject args = msg["args"] as JObject ?? new JObject();
				(CmdAttribute attr, Func<Req, object> fn) h;
				if (!Handlers.TryGetValue(cmd, out h) || h.attr.Line != conn.Line)
				{
					Log("unanswered command " + cmd + " " + args.ToString(Formatting.None));
					throw new GameError(404, "unknown command " + cmd, Level.WARNING);
				}
				lock (World)
				{
					if (!h.attr.Open && conn.Player == null) throw new GameError(10002, "session", Level.WARNING);
					Req r = new Req { Server = this, World = World, Conn = conn, Player = conn.Player, Cmd = cmd, Args = args };
					object payload = h.fn(r);
					if (payload == null) return;
					reply = payload is Notice ? new { cmd, sn, notice = payload } : new { cmd, sn, payload };
				}
			}
			catch (GameError e)
			{
				reply = new { cmd, sn, error = new { error_no = e.No, error_type = e.Type, error_msg = e.Message } };
			}
			catch (Exception e)
			{
				Log("command " + cmd + " failed: " + e);
				reply = new { cmd, sn, error = new { error_no = 500, error_type = Level.WARNING, error_msg = e.Message } };
			}
			conn.Send(reply);
		}

		/// <summary>Sends a push (a reply without sn) to the player's game connection, if online.</summary>
		public void Push(Player p, int cmd, object payload)
		{
			if (p != null && p.Conn != null) p.Conn.Send(new { cmd, payload });
		}

		/// <summary>Sends a push to every player online.</summary>
		public void PushAll(int cmd, object payload)
		{
			lock (World) foreach (Player p in World.Players.Values) Push(p, cmd, payload);
		}
	}
}
