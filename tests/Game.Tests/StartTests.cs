using System.Linq;
using SELSAVIO.I18N;
using SELSAVIO.Net;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class StartTests
	{
		[Fact]
		public void J01_LineServerHandsOffToTheGameServer()
		{
			using (var h = new GameHarness())
			{
				Assert.True(h.RunUntil(() => NetAPI.GAME_SERVER == h.Server.GameUrl && GKWebSocketManager.Instance.IsExist(NetAPI.GAME_SERVER)), h.Screen());
				GameServer.Player p;
				lock (h.Server.World) p = h.Server.World.Players.Values.Single();
				Assert.Equal(p.player_id, AccountProxy.UserID);
				Assert.Equal(p.token, AccountProxy.LOGIN_TOKEN);
			}
		}

		[Fact]
		public void MaintenanceOnTheLineServerShowsTheAlertInstead()
		{
			using (var h = new GameHarness(mode: "maintenance"))
			{
				Assert.True(h.RunUntil(() => StartUp.instance != null && StartUp.instance.alert.gameObject.activeInHierarchy), h.Screen());
				Assert.Equal(I18n.T("common.svr.close"), StartUp.instance.alert.lblContent.text);
				Assert.NotEqual(h.Server.GameUrl, NetAPI.GAME_SERVER);
			}
		}
	}
}
