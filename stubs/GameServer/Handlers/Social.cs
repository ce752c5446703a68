// Stand-in game server: alliance info and tips (16002, 16071), block list (13141), bookmarks (13403).
using System.Linq;

namespace GameServer
{
	public static class SocialCmds
	{
		[Cmd(16002)] static object AllianceInfo(Req r)
		{
			Alliance a;
			if (!r.World.Alliances.TryGetValue(r.Long("alliance_id"), out a)) throw new GameError(16002, "alliance.not.exist");
			a.member_count = a.Members.Count;
			return new { alliance = a, apply_count = a.Applicants.Count, comment_count = a.Comments };
		}

		[Cmd(16071)] static object AllianceTips(Req r)
		{
			Alliance a;
			r.World.Alliances.TryGetValue(r.Long("alliance_id"), out a);
			return new { tip_list = a != null && a.Members.Contains(r.Player.player_id) ? AllianceSupportCmds.Tips(r, a) : new System.Collections.Generic.Dictionary<string, int>() };
		}

		[Cmd(13141)] static object BlockList(Req r)
		{
			return new {
				player = r.Player.Blocked.Select(r.World.Find).Where(p => p != null)
					.Select(p => new { blockid = p.player_id, player_name = p.player_name, player_power = p.power, player_icon = p.avatar }).ToList()
			};
		}

		/// <summary>The bookmarks; the client asks for them once it listens to pushes, so the rally alerts kept while the player was away go out first.</summary>
		[Cmd(13403)] static object Bookmarks(Req r)
		{
			if (r.Player.Notifies.Count > 0) r.Server.Push(r.Player, 0, new { ui_notify_all = r.Player.Notifies });
			return new { bookmark_list = r.Player.Bookmarks };
		}
	}
}
