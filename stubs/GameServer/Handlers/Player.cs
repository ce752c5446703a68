// Stand-in game server: the player's own data at start-up (13001, 13000, 13008-13180, 13310, 13402, 13620s) and 13107.
using System.Linq;

namespace GameServer
{
	public static class PlayerCmds
	{
		[Cmd(13001)] static object InitPlayer(Req r) { return r.Player; }

		[Cmd(13000)] static object GdsVersions(Req r) { return new { gds = Data.Versions() }; }

		[Cmd(13008)] static object Items(Req r) { return new { inventory = r.Player.Inventory }; }

		[Cmd(13090)] static object Buffs(Req r)
		{
			r.Player.Buffs.RemoveAll(b => b.end_time > 0 && b.end_time <= r.Now);
			return new { buff_list = PlayerItems.BuffList(r.Player) };
		}

		[Cmd(13110)] static object Skills(Req r) { return new { skills = r.Player.Skills }; }

		[Cmd(13120)] static object Research(Req r) { return new { techs = r.Player.Techs }; }

		[Cmd(13151)] static object Missions(Req r) { return new { mission_list = r.Player.Missions }; }

		/// <summary>The VIP builder job, if the player has one running (job type 70).</summary>
		[Cmd(13170)] static object VipWorker(Req r) { return new { job = r.Player.Jobs.FirstOrDefault(j => j.type == CityJobs.VIP) }; }

		[Cmd(13180)] static object SnsSettings(Req r)
		{
			// the same call sets any switch it carries (0/1)
			foreach (var k in r.Player.Sns.Keys.ToList()) if (r.Args != null && r.Args[k] != null) r.Player.Sns[k] = r.Args[k].ToObject<int>() == 0 ? 0 : 1;
			return r.Player.Sns;
		}

		[Cmd(13310)] static object LoginChests(Req r)
		{
			return new { chest_list = r.Player.Chests };
		}

		[Cmd(13620)] static object EquipOn(Req r) { return new { equip_on_list = r.Player.EquipOn }; }

		[Cmd(13621)] static object EquipList(Req r) { return new { equip_list = r.Player.Equips }; }

		/// <summary>The view points the player sees: its own castle, with the castle's view radius.</summary>
		[Cmd(13402)] static object ViewPoints(Req r)
		{
			Player p = r.Player;
			Building castle = p.City.Buildings.FirstOrDefault(b => b.type_id == 1);
			int radius = Data.Int(Data.Row("GDS_view_config", ("TYPE", "Castle"), ("LEVEL", castle == null ? 1 : castle.level)), "VIEW", 3);
			return new {
				views = new[] { new MapView { op = "add", type = 2, x = p.City.xCoord, y = p.City.yCoord, radius = radius, end_time = 0, player_id = p.player_id, player_name = p.player_name, hp = 0 } }
					.Concat(p.MapViews.Where(v => v.end_time > r.Now)).ToList()
			};
		}

		/// <summary>Week and month cards and the store's products (the ids of GDS_iap).</summary>
		[Cmd(13201)] static object IapList(Req r)
		{
			Player p = r.Player;
			return new {
				product_ids = Data.Table("GDS_iap").Select(row => Data.Int(row, "IAP_ID")).Where(id => id > 0).ToList(),
				weekly_card_draw_time = p.WeeklyCardDraw, weekly_card_end_time = p.WeeklyCardEnd,
				monthly_card_draw_time = p.MonthlyCardDraw, monthly_card_end_time = p.MonthlyCardEnd
			};
		}

		/// <summary>Tutorial finished (also sent when it is skipped).</summary>
		[Cmd(13107)] static object FteComplete(Req r)
		{
			r.Player.fte_step = 100;
			return new { inventory = r.Player.Inventory, player_config = r.Player.Config() };
		}
	}
}
