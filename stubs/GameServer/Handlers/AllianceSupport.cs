// Stand-in game server: alliance support: the help list (16062, 16064, 16065), gifts (16100-16103), the store (16080-16084), quests (16090-16093), the war view (13035), rally alerts (13104).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class AllianceSupportCmds
	{
		static Alliance Own(Req r)
		{
			Alliance a = r.World.AllianceOf(r.Player);
			if (a == null || (r.Args["alliance_id"] != null && r.Long("alliance_id") != a.id)) throw new GameError(r.Cmd, "alert.notice.alliance.not.member");
			return a;
		}

		/// <summary>The members' running jobs asking for help, not yet helped by the player nor fully helped.</summary>
		static IEnumerable<(Player p, Job j)> Requests(Req r, Alliance a, bool others)
		{
			HashSet<int> by;
			return a.MemberPlayers(r.World).Where(p => !others || p != r.Player)
				.SelectMany(p => p.Jobs.Where(j => j.status == 1 && j.for_help == 1 && j.help_count < j.max_help_count && j.end_time > r.Now
					&& !(r.World.Helpers.TryGetValue(j.id, out by) && by.Contains(r.Player.player_id))).Select(j => (p, j)));
		}

		/// <summary>
		/// The alliance page's badges for the player (AllianceTipConstants): 1 rallies under way, 2 other members' help requests
		/// the player can answer, 3 applications (for R4 and up), 4 the player's unopened gifts, 5 the guest book's comments.
		/// </summary>
		internal static Dictionary<string, int> Tips(Req r, Alliance a)
		{
			return new Dictionary<string, int> {
				{ "1", r.World.Rallies.Count(x => x.a_alliance_id == a.id) },
				{ "2", Requests(r, a, true).Count() },
				{ "3", r.Player.alliance_pos >= Alliance.RANK_R4 ? a.Applicants.Count : 0 },
				{ "4", r.Player.Gifts.Count(g => g.status == 1 && g.end_time > r.Now) },
				{ "5", a.CommentList.Count }
			};
		}

		/// <summary>One help: the job's remaining time shrinks by the owner's castle's help-time percent of its length (at least a minute); the helper earns help points.</summary>
		static void Help(Req r, Player owner, Job j)
		{
			HashSet<int> by;
			if (!r.World.Helpers.TryGetValue(j.id, out by)) r.World.Helpers[j.id] = by = new HashSet<int>();
			by.Add(r.Player.player_id);
			j.help_count++;
			j.end_time -= Math.Max(World.HELP_MIN_SECONDS, (j.end_time - j.start_time) * CityJobs.Effect(CityJobs.Level(1, CityJobs.CastleLevel(owner)), CityJobs.ALLIANCE_HELP_TIME) / 100);
			r.Player.HelpPoints = Math.Min(World.HELP_POINT_MAX, r.Player.HelpPoints + World.HELP_POINT);
			if (j.end_time <= r.Now) j.end_time = r.Now;
			// A quest job stays running, done, until its quest is collected.
			r.Server.Push(owner, 0, j.end_time <= r.Now && j.type != QUEST_JOB ? CityJobs.Finish(owner, j) : (object)new { job = j });
		}

		[Cmd(16064)] static object HelpList(Req r)
		{
			Alliance a = Own(r);
			return new {
				list = Requests(r, a, false).Select(x => new {
					x.j.id, jw_type = x.j.type, jw_subtype = x.j.sub_type, type_key_id = 0, x.j.end_time, x.j.for_help, x.j.help_count, x.j.max_help_count,
					x.p.player_id, x.p.player_name, player_avatar = x.p.avatar, x.j.status, jw_content = x.j.content
				}).ToList(),
				cur_point = r.Player.HelpPoints, max_point = World.HELP_POINT_MAX
			};
		}

		[Cmd(16062)] static object HelpOne(Req r)
		{
			Alliance a = Own(r);
			var x = Requests(r, a, true).FirstOrDefault(q => q.j.id == r.Long("job_id"));
			if (x.j == null) throw new GameError(r.Cmd, "alliance.help.invalid");
			Help(r, x.p, x.j);
			return new { cur_point = r.Player.HelpPoints, max_point = World.HELP_POINT_MAX };
		}

		[Cmd(16065)] static object HelpAll(Req r)
		{
			Alliance a = Own(r);
			foreach (var x in Requests(r, a, true).ToList()) Help(r, x.p, x.j);
			return new { };
		}

		[Cmd(16100)] static object GiftList(Req r)
		{
			return new { list = r.Player.Gifts };
		}

		/// <summary>Opens a gift: the rewards of its row at the alliance's gift level ({type, id, _, count}: 1 item, 2 resource 1-4).</summary>
		[Cmd(16101)] static object OpenGift(Req r)
		{
			Alliance a = Own(r);
			Player p = r.Player;
			AllianceGift g = p.Gifts.FirstOrDefault(x => x.id == r.Long("id"));
			if (g == null || g.status != 1) throw new GameError(r.Cmd, "alliance.gift.not.exist");
			if (g.end_time <= r.Now) throw new GameError(r.Cmd, "alliance.gift.expired");
			string cell = Data.Row("GDS_alliance_gift", ("ID", g.gift_id))?["LEVEL_" + Math.Max(1, a.gift_level)] ?? "";
			int[][] rows = Newtonsoft.Json.JsonConvert.DeserializeObject<int[][]>(cell.Replace('{', '[').Replace('}', ']')) ?? new int[0][];
			var inventory = new Dictionary<string, int>();
			foreach (int[] x in rows)
			{
				if (x[0] == 1) { int n; p.Inventory.TryGetValue(x[1].ToString(), out n); p.Inventory[x[1].ToString()] = inventory[x[1].ToString()] = n + x[3]; }
				else if (x[0] == 2 && x[1] == 1) p.food += x[3];
				else if (x[0] == 2 && x[1] == 2) p.wood += x[3];
				else if (x[0] == 2 && x[1] == 3) p.stone += x[3];
				else if (x[0] == 2 && x[1] == 4) p.ore += x[3];
			}
			g.status = 2;
			g.gift_content = rows.Select(x => new[] { x[0], x[1], x[3] }).ToArray();
			r.World.AddGiftPoints(a, World.GIFT_POINT);
			r.Server.Push(p, 0, new { player_resource = p.Resource() });
			return new { alliance_gift = g, alliance = a.Refresh(r.World), inventory, player_config = p.Config() };
		}

		static bool Clearable(World w, AllianceGift g) { return g.status == 2 || g.end_time <= w.Now; }

		[Cmd(16102)] static object ClearGift(Req r)
		{
			AllianceGift g = r.Player.Gifts.FirstOrDefault(x => x.id == r.Long("id"));
			if (g == null || !Clearable(r.World, g)) throw new GameError(r.Cmd, "alliance.gift.not.clear");
			r.Player.Gifts.Remove(g);
			return new { del_list = new[] { new[] { g.id } } };
		}

		[Cmd(16103)] static object ClearAllGifts(Req r)
		{
			long[] ids = r.Player.Gifts.Where(g => Clearable(r.World, g)).Select(g => g.id).ToArray();
			r.Player.Gifts.RemoveAll(g => ids.Contains(g.id));
			return new { del_list = new[] { ids } };
		}

		/// <summary>Always-stocked rows (CATALOG_TAB 10) are bought without stock.</summary>
		public const int ALWAYS_TAB = 10;

		static Dictionary<string, string> StoreRow(Req r, int item)
		{
			var row = Data.Row("GDS_alliance_store", ("ID", item));
			if (row == null) throw new GameError(r.Cmd, "alliance.store.item.not.exist");
			return row;
		}

		static object ShopItem(Alliance a, int item) { int n; a.Stock.TryGetValue(item, out n); return new { id = (long)item, item_id = item, count = n }; }

		[Cmd(16080)] static object StoreList(Req r)
		{
			Alliance a = Own(r);
			return new { list = a.Stock.Keys.Select(i => ShopItem(a, i)).ToList() };
		}

		/// <summary>A member buys with loyalty (LOYALTY_PRICE a piece) from the stock.</summary>
		[Cmd(16081)] static object StoreBuy(Req r)
		{
			Alliance a = Own(r);
			Player p = r.Player;
			int item = r.Int("item"), count = r.Int("count"), stock;
			var row = StoreRow(r, item);
			int cost = Data.Int(row, "LOYALTY_PRICE") * count;
			bool always = Data.Int(row, "CATALOG_TAB") == ALWAYS_TAB;
			a.Stock.TryGetValue(item, out stock);
			if (count <= 0 || (!always && stock < count)) throw new GameError(r.Cmd, "alliance.store.stock.notenough");
			if (p.clan_point < cost) throw new GameError(r.Cmd, "alliance.loyalty.notenough");
			p.clan_point -= cost;
			if (!always) a.Stock[item] = stock - count;
			int n;
			p.Inventory.TryGetValue(item.ToString(), out n);
			p.Inventory[item.ToString()] = n + count;
			a.ShopBuys.Insert(0, new AllianceShopBuy { id = r.World.NextId(), player_id = p.player_id, player_name = p.player_name, avatar = p.avatar, item_id = item, item_count = count, time = r.Now });
			return new { player_config = p.Config(), item = new Dictionary<string, int> { { item.ToString(), n + count } }, shop_item = ShopItem(a, item) };
		}

		/// <summary>An officer (R4+) stocks the store from the catalogue with alliance funds (FUNDS_PRICE a piece).</summary>
		[Cmd(16082)] static object CatalogBuy(Req r)
		{
			Alliance a = Own(r);
			if (r.Player.alliance_pos < Alliance.RANK_R4) throw new GameError(r.Cmd, "alert.notice.alliance.no.right");
			int item = r.Int("item"), count = r.Int("count"), stock;
			int cost = Data.Int(StoreRow(r, item), "FUNDS_PRICE") * count;
			if (count <= 0) throw new GameError(r.Cmd, "alliance.store.count.invalid");
			if (a.alliance_point < cost) throw new GameError(r.Cmd, "alliance.funds.notenough");
			a.alliance_point -= cost;
			a.Stock.TryGetValue(item, out stock);
			a.Stock[item] = stock + count;
			r.World.PushMembers(a, r.Player, World.NOTICE_MEMBER);
			return new { alliance = a.Refresh(r.World), shop_item = ShopItem(a, item) };
		}

		[Cmd(16083)] static object StorePoints(Req r)
		{
			Alliance a = Own(r);
			return new {
				list = a.MemberPlayers(r.World).Select(p => new {
					p.player_id, p.player_name, p.avatar, alliance_id = a.id, alliance_point = a.Funds.TryGetValue(p.player_id, out int f) ? f : 0, p.clan_point, last_update = r.Now
				}).ToList()
			};
		}

		[Cmd(16084)] static object StoreBuys(Req r) { return new { list = Own(r).ShopBuys }; }

		public const int QUEST_JOB = 80, QUEST_SLOTS = 3, QUEST_REFRESH_SECONDS = 3600, REFRESH_ITEM = 41102;
		static readonly Random rnd = new Random();

		internal static int[][] Cells(string cell) { return Newtonsoft.Json.JsonConvert.DeserializeObject<int[][]>((cell ?? "").Replace('{', '[').Replace('}', ']')) ?? new int[0][]; }

		/// <summary>A quest drawn from GDS_alliance_mission by PROBABLITY, among rows whose gifts ([_, gift item, count]) are items.</summary>
		static AllianceQuest Draw(int pos)
		{
			var rows = Data.Table("GDS_alliance_mission").Where(x => Cells(x["ALLIANCE_GIFT"]).All(g => Data.Row("GDS_items", ("ID", g[1])) != null)).ToList();
			int roll = rnd.Next(Math.Max(1, rows.Sum(x => Data.Int(x, "PROBABLITY")))), sum = 0;
			var row = rows.FirstOrDefault(x => (sum += Data.Int(x, "PROBABLITY")) > roll) ?? rows.First();
			return new AllianceQuest { pos = pos, mid = Data.Int(row, "ALLIANCE_QUEST_ID"), time = rnd.Next(Data.Int(row, "TIME_MIN"), Data.Int(row, "TIME_MAX") + 1) };
		}

		static Job QuestJob(Req r)
		{
			Job j = r.Player.Jobs.FirstOrDefault(x => x.type == QUEST_JOB);
			if (j == null) r.Player.Jobs.Add(j = new Job { id = r.World.NextId(), player_id = r.Player.player_id, type = QUEST_JOB });
			return j;
		}

		static List<AllianceQuest> Quests(Req r)
		{
			Own(r);
			QuestJob(r);
			if (r.Player.Quests == null) r.Player.Quests = Enumerable.Range(0, QUEST_SLOTS).Select(Draw).ToList();
			return r.Player.Quests;
		}

		static AllianceQuest Quest(Req r, int status)
		{
			AllianceQuest q = Quests(r).FirstOrDefault(x => x.pos == r.Int("pos_id"));
			if (q == null || q.status != status) throw new GameError(r.Cmd, "alliance.quest.status");
			return q;
		}

		/// <summary>The quest list (empty outside an alliance: the client asks at start-up too).</summary>
		[Cmd(16090)] static object QuestList(Req r)
		{
			return new { refresh = r.Player.QuestRefresh, list = r.World.AllianceOf(r.Player) != null ? Quests(r) : new List<AllianceQuest>() };
		}

		/// <summary>Starts a waiting quest on the quest job (one at a time) for the quest's time.</summary>
		[Cmd(16091)] static object QuestStart(Req r)
		{
			AllianceQuest q = Quest(r, 0);
			Job j = QuestJob(r);
			if (j.status == 1) throw new GameError(r.Cmd, "alliance.quest.running");
			q.status = 1;
			j.status = 1; j.start_time = r.Now; j.end_time = r.Now + q.time; j.for_help = j.help_count = 0;
			j.content = new Dictionary<string, object> { { "mid", q.mid }, { "pos", q.pos } };
			return new { refresh = r.Player.QuestRefresh, list = r.Player.Quests, job = j };
		}

		/// <summary>Collects a finished quest: loyalty, funds, resources, item and gifts for every member; a new quest takes its place.</summary>
		[Cmd(16092)] static object QuestCollect(Req r)
		{
			AllianceQuest q = Quest(r, 1);
			Job j = QuestJob(r);
			if (j.status != 1 || j.end_time > r.Now) throw new GameError(r.Cmd, "alliance.quest.notfinish");
			Alliance a = r.World.AllianceOf(r.Player);
			Player p = r.Player;
			var row = Data.Row("GDS_alliance_mission", ("ALLIANCE_QUEST_ID", q.mid));
			p.clan_point += Data.Int(row, "ALLIANCE_LOYALTY");
			int funds = Data.Int(row, "ALLIANCE_FUND"), f;
			a.alliance_point += funds;
			a.Funds.TryGetValue(p.player_id, out f);
			a.Funds[p.player_id] = f + funds;
			p.food += Data.Int(row, "REWARD_FOOD"); p.wood += Data.Int(row, "REWARD_WOOD"); p.stone += Data.Int(row, "REWARD_STONE"); p.ore += Data.Int(row, "REWARD_ORE");
			string item = Data.Int(row, "ITEM_ID").ToString();
			if (item != "0") { int n; p.Inventory.TryGetValue(item, out n); p.Inventory[item] = n + Data.Int(row, "ITEM_COUNT"); }
			foreach (int[] g in Cells(row["ALLIANCE_GIFT"])) r.World.GiveGifts(a, g[1], g[2]);
			j.status = 0; j.start_time = j.end_time = 0; j.for_help = j.help_count = 0;
			r.World.Helpers.Remove(j.id);
			p.Quests[p.Quests.IndexOf(q)] = Draw(q.pos);
			if (item != "0") r.Server.Push(p, 0, new { inventory = new Dictionary<string, int> { { item, p.Inventory[item] } } });
			return new { refresh = p.QuestRefresh, list = p.Quests, alliance = a.Refresh(r.World), player_config = p.Config(), job = j, player_resource = p.Resource() };
		}

		/// <summary>Redraws the waiting quests: free once the refresh time is reached, else with the refresh item 41102 or its store price in gold.</summary>
		[Cmd(16093)] static object QuestRefresh(Req r)
		{
			Player p = r.Player;
			var quests = Quests(r);
			int n;
			if (r.Now < p.QuestRefresh && r.Int("gold") > 0)
			{
				int gold = Data.Int(Data.Row("GDS_store", ("ID", REFRESH_ITEM)), "STORE_PRICE");
				if (p.gold < gold) throw new GameError(r.Cmd, "alert.notice.gold.notenough");
				p.gold -= gold;
			}
			else if (r.Now < p.QuestRefresh)
			{
				if (!p.Inventory.TryGetValue(REFRESH_ITEM.ToString(), out n) || n <= 0) throw new GameError(r.Cmd, "alert.notice.item.notenough");
				p.Inventory[REFRESH_ITEM.ToString()] = n - 1;
				r.Server.Push(p, 0, new { inventory = new Dictionary<string, int> { { REFRESH_ITEM.ToString(), n - 1 } } });
			}
			else p.QuestRefresh = r.Now + QUEST_REFRESH_SECONDS;
			for (int i = 0; i < quests.Count; i++) if (quests[i].status == 0) quests[i] = Draw(quests[i].pos);
			return new { refresh = p.QuestRefresh, list = quests, player_resource = p.Resource() };
		}

		[Cmd(13104)] static object ClearNotify(Req r)
		{
			r.Player.Notifies.Remove(r.Str("notify_id"));
			return new { };
		}

		/// <summary>The rallies the player's alliance leads (rally_attack) and those against its members (rally_defend).</summary>
		[Cmd(13035)] static object RallyList(Req r)
		{
			Alliance a = Own(r);
			r.World.Rallies.RemoveAll(x => x.a_march_type != RallyCmds.STARTUP && x.a_rally_end > 0 && x.a_rally_end <= r.Now);
			RallyCmds.Sync(r.World);
			return new {
				rally_attack = r.World.Rallies.Where(x => x.a_alliance_id == a.id).ToList(),
				rally_defend = r.World.Rallies.Where(x => x.d_alliance_id == a.id).ToList(),
				reinforce = new List<object>()
			};
		}
	}
}
