// Stand-in server: settings' account commands (account info, start a new game); no platform is ever bound.
namespace GameServer
{
	public static class SettingsHandlers
	{
		static object Account(Player p)
		{
			return new { id = p.player_id, current_world = World.KINGDOM, is_bind = 0, p.mobile_id, p.org_mobile_id, ios_gamecenter_id = "", facebook_id = "", google_id = "" };
		}

		[Cmd(13503)] static object AccountInfo(Req r) { return new { account = Account(r.Player), player_config = r.Player.Config() }; }

		// The device leaves this player; its next login (10000 by mobile id) makes a new one.
		[Cmd(13508)] static object StartNewGame(Req r)
		{
			var old = Account(r.Player);
			r.Player.mobile_id = "";
			return new { account = old };
		}
	}
}
