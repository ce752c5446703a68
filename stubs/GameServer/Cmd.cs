// Stand-in game server: the handler attribute, the request context and the error a handler throws.
using System;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>Marks a static method <c>object M(Req r)</c> as the handler of a command id.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class CmdAttribute : Attribute
	{
		public readonly int Id;
		/// <summary>Answered on the line server's port (the rest on the game server's).</summary>
		public bool Line;
		/// <summary>Answered before the connection is logged in (11000).</summary>
		public bool Open;
		public CmdAttribute(int id) { Id = id; }
	}

	/// <summary>Error levels the client reads from error_type (WelveLia.ALERT_LEVEL).</summary>
	public static class Level
	{
		public const int NOTICE = 0, WARNING = 1, CRASH = 2, FORCE_UPGRADE = 3;
	}

	/// <summary>Thrown by a handler to answer with an error packet.</summary>
	public class GameError : Exception
	{
		public readonly int No, Type;
		public GameError(int no, string msg, int type = Level.NOTICE) : base(msg) { No = no; Type = type; }
	}

	/// <summary>A notice reply: the client shows the toaster <c>id</c> with <c>args</c> instead of a payload.</summary>
	public class Notice
	{
		public string id;
		public object args;
	}

	/// <summary>One request as a handler sees it. Handlers run one at a time under the world lock.</summary>
	public class Req
	{
		public Server Server;
		public World World;
		public Conn Conn;
		public Player Player;
		public int Cmd;
		public JObject Args;

		public int Now { get { return World.Now; } }
		public int Int(string key, int def = 0) { JToken t = Args[key]; return t == null || t.Type == JTokenType.Null ? def : (int)Convert.ToDouble(((JValue)t).Value); }
		public long Long(string key, long def = 0) { JToken t = Args[key]; return t == null || t.Type == JTokenType.Null ? def : Convert.ToInt64(((JValue)t).Value); }
		public string Str(string key, string def = "") { JToken t = Args[key]; return t == null || t.Type == JTokenType.Null ? def : t.ToString(); }

		/// <summary>Drops the connection with no reply (and, given a GKWebSocketErrors name, closes with it as the reason).</summary>
		public object Drop(string reason = null) { Conn.Close(reason); return null; }
	}
}
