using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	[Collection("Engine")]
	public class MailTests
	{
		readonly ITestOutputHelper output;
		public MailTests(ITestOutputHelper o) { output = o; }

		[Fact]
		public void Probe()
		{
			using (var h = new GameHarness())
			{
				var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
				h.Server.Log = s => log.Enqueue(s);
				bool ok = h.RunUntil(() => PlayerProxy.Instance != null && PlayerProxy.Instance.playerId > 0 && SELSAVIO.Net.GKWebSocketManager.Instance.IsExist(NetAPI.GAME_SERVER), 30);
				output.WriteLine("connected " + ok);
				NetProxy.Instance.InitMessageMaxId();
				GameServer.Player p;
				lock (h.Server.World) { p = h.Server.World.Players.Values.Single(); h.Server.World.AddMail(p, 0, 0, "Body text", "Welcome", new System.Collections.Generic.Dictionary<string, int> { { "10001", 2 } }); }
				h.RunUntil(() => false, 3);
				output.WriteLine("news count " + MessageProxy.Instance.GetMessageCountByViewTab(MessageViewTab.NEWS) + " unread " + MessageProxy.Instance.GetUnReadMessageCountByViewTab(MessageViewTab.NEWS));
				foreach (var l in log) output.WriteLine(l);
				output.WriteLine("city " + ok + " initdone=" + Settings.InitDone + " main=" + (MainGame.Instance != null));
				output.WriteLine(h.Screen());
			}
		}
	}
}
