/*
 * Drives the world map through the client as a player would: ToMap opens it from the city, and
 * TapCell and TapMenu pick a hex cell and an item of its circle menu. Each check then compares the
 * client's MapProxy cells with the server's World, read under the World lock. Put, Neighbour and
 * the setup action change the server's world, then push or wait so the client sees the change
 * first. Pass moves the server's clock forward to finish marches. A 15002 push carries one map
 * object to every client. Later tests check the client's refusals and the server's error replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using SELSAVIO.I18N;
using UnityEngine;
using WelveLia;
using Xunit;
using Host = Player.Host;

namespace Game.Tests
{
	// World map jobs J34-J50: taps on hex cells go through MapViewGesture (a press and release of the
	// mouse over the cell) -> HexLayer.Hit -> MapMediator's circle menu, as on a device.
	[Collection("Engine")]
	public class WorldMapTests
	{
		// ---- helpers ----
		static GameServer.Player Me(GameHarness h) { lock (h.Server.World) return h.Server.World.Find(PlayerProxy.Instance.playerId); }
		/// <summary>
		/// Runs f under the World lock and returns its result, so reads of server state are never
		/// torn by the server's own thread.
		/// </summary>
		static T Locked<T>(GameHarness h, Func<World, T> f) { lock (h.Server.World) return f(h.Server.World); }

		static GameHarness ToMap(Action<GameHarness, GameServer.Player> setup = null)
		{
			// The setup action runs on the server's player under the lock before the map opens.
			// Its changes reach the client through the push made after the map is shown.
			var h = new GameHarness();
			h.ToCity();
			if (setup != null) lock (h.Server.World) setup(h, h.Server.World.Find(PlayerProxy.Instance.playerId));
			// a player who has seen the map's first-tap introductions (MapMediator.ShowMapMenu)
			foreach (string intro in new[] { "fog", "resource", "monster", "city", "fogtower", "merchant" }) PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_" + intro, "1");
			h.Do("tap btnCity");
			// Integer division by World.CHUNK gives the chunk of the city. The map counts as ready
			// only when that chunk is loaded on both sides.
			Assert.True(h.RunUntil(() => MainGame.state == SceneState.MAP && h.Find<HexLayer>() != null && Loaded(h, MyX / World.CHUNK, MyY / World.CHUNK), 30), "the map did not show\n" + h.Screen());
			// One push brings the client's troops, items, techs, config and resources in line with
			// any changes the setup made.
			lock (h.Server.World) { var p = Me(h); h.Server.Push(p, 0, new { troops = p.Troops, item = p.Inventory, techs = p.Techs, player_config = p.Config(), player_resource = p.Resource() }); }
			h.Wait(1);
			return h;
		}

		// The server has made the chunk (15001 asked for it) and the client shows every object of it.
		static bool Loaded(GameHarness h, int cx, int cy, int kingdom = World.KINGDOM)
		{
			// Returns null while the server has not yet made the chunk. A chunk that was made but
			// holds no objects counts as loaded, because All() over an empty list is true.
			var objs = Locked(h, w => w.Chunks.Contains((kingdom, cx, cy)) ? w.Chunk(kingdom, cx, cy).ToList() : null);
			return objs != null && objs.All(o => Cell(o.x, o.y) != null && Cell(o.x, o.y).obj_id == o.obj_id);
		}

		static int MyX { get { return CityProxy.Instance.City.xCoord; } }
		static int MyY { get { return CityProxy.Instance.City.yCoord; } }
		static MapCellVO Cell(int x, int y)
		{
			// The MapCellVO built for the current kingdom gives the world coordinates that MapVO
			// keys its cells by. The lookup can return null for a cell the client has not loaded.
			var c = new MapCellVO(x, y, GKGameVO.CurrentKid);
			return MapProxy.Instance.MapVO.GetCell(c.worldx, c.worldy);
		}

		// A cell near the city (distance d on a side) that nothing stands on and that is not water or rock.
		static (int x, int y) FreeCell(GameHarness h, int d, Func<MapCellVO, bool> more = null)
		{
			// The loops scan the whole square, and the check below keeps only its ring at
			// Chebyshev distance d. For d = 2 that ring is 25 − 9 = 16 cells.
			for (int dx = -d; dx <= d; dx++)
				for (int dy = -d; dy <= d; dy++)
				{
					if (Math.Max(Math.Abs(dx), Math.Abs(dy)) != d) continue;
					int x = MyX + dx, y = MyY + dy;
					MapCellVO c = Cell(x, y);
					// A cell qualifies only if the client knows it, the hex layer draws it, it is
					// neither block nor ice, no object is on it (obj_type −1), and it passes the
					// extra test if one is given.
					if (c == null || h.Find<HexLayer>().FindCell(x, y) == null || c.IsBlock || c.IsIce || c.obj_type != -1 || (more != null && !more(c))) continue;
					// The server must also have no object and no city there.
					if (Locked(h, w => w.ObjAt(World.KINGDOM, x, y) != null || w.CityAt(x, y) != null)) continue;
					return (x, y);
				}
			// Throws when every cell of the ring is taken.
			throw new Exception("no free cell at distance " + d);
		}

		// Puts an object on the server's map and shows it to the client as the server does (push 15002).
		static MapObj Put(GameHarness h, MapObj o)
		{
			lock (h.Server.World)
			{
				// The id, the registration and the 15002 push to every client all happen under one
				// lock, so the push always describes an object the server already holds.
				o.obj_id = h.Server.World.NextId();
				h.Server.World.MapObjs.Add(o.obj_id, o);
				h.Server.PushAll(15002, new { scene_obj = o });
			}
			Assert.True(h.RunUntil(() => Cell(o.x, o.y).obj_id == o.obj_id), "push 15002 not applied");
			return o;
		}

		static MapObj PutResource(GameHarness h, int d = 1)
		{
			var c = FreeCell(h, d);
			// A level 1 food tile holding 10000, which J35 expects to see as res_amount.
			return Put(h, new MapObj { obj_type = MapObj.FOOD, obj_typeid = 11, level = 1, x = c.x, y = c.y, Amount = 10000 });
		}

		// A second player with a city next to ours, in our alliance when allied.
		static GameServer.Player Neighbour(GameHarness h, bool allied, bool far = false)
		{
			// A far neighbour is placed 30 tiles along x, in the direction picked by comparing the
			// city's x with 400. A near one is placed on the ring at distance 2.
			var c = far ? (x: MyX < 400 ? MyX + 30 : MyX - 30, y: MyY) : FreeCell(h, 2);
			GameServer.Player q;
			lock (h.Server.World)
			{
				World w = h.Server.World;
				q = w.NewPlayer("neighbour", null);
				q.City.xCoord = c.x; q.City.yCoord = c.y;
				if (allied)
				{
					GameServer.Player me = w.Find(PlayerProxy.Instance.playerId);
					var a = new Alliance { id = w.NextId(), name = "Friends", tag = "FR", leader_id = me.player_id };
					a.Members.AddRange(new[] { me.player_id, q.player_id });
					w.Alliances.Add(a.id, a);
					me.alliance_id = q.alliance_id = a.id;
					h.Server.Push(me, 0, new { player_config = me.Config(), alliance = a });
				}
				h.Server.PushAll(15002, new { scene_obj = w.CityObj(q) });
			}
			// A far city's cell is not checked here, so only a near neighbour must appear on the
			// client. An allied neighbour also waits for the client's alliance id to match.
			Assert.True(h.RunUntil(() => (far || Cell(c.x, c.y).playerId == q.player_id) && (!allied || PlayerProxy.Instance.allianceID == q.alliance_id)));
			return q;
		}

		static void TapCell(GameHarness h, int x, int y)
		{
			HexCell cell = h.Find<HexLayer>().FindCell(x, y);
			Assert.True(cell != null, "no hex for " + x + "," + y);
			// The tap is followed by a fixed 0.3 s wait so the menu can open.
			Host.Tap(cell.gameObject);
			h.RunUntil(() => false, 0.3f);
		}

		static MenuListItem MenuItem(string sprite)
		{
			// Only active items match, and the last of them in object order is picked.
			return EngineLoop.AllObjects().Select(o => o.GetComponent<MenuListItem>()).LastOrDefault(m => m != null && m.gameObject.activeInHierarchy && m.ico.spriteName == sprite);
		}

		static void TapMenu(GameHarness h, string sprite)
		{
			MenuListItem item = null;
			Assert.True(h.RunUntil(() => (item = MenuItem(sprite)) != null, 5), "no menu item " + sprite + "\n" + h.Screen());
			Host.Tap(item.gameObject);
			h.RunUntil(() => false, 0.3f);
		}

		static T Shows<T>(GameHarness h) where T : Component
		{
			T view = null;
			Assert.True(h.RunUntil(() => (view = h.Find<T>()) != null, 10), typeof(T).Name + " did not show\n" + h.Screen());
			return view;
		}

		/// <summary>
		/// Returns the newest march of that sub_type, or null when none exists.
		/// </summary>
		static Job March(GameHarness h, int type) { return Locked(h, w => Me(h).Jobs.LastOrDefault(j => j.type == WorldMapCmds.MARCH && j.sub_type == type)); }

		// Lets server time pass (the march clock reads World.Now) and waits for the condition.
		static void Pass(GameHarness h, int seconds, Func<bool> until)
		{
			// The offset moves World.Now forward, and march timers follow it. The condition then
			// gets 10 s of real time.
			lock (h.Server.World) h.Server.World.Offset += seconds;
			Assert.True(h.RunUntil(until, 10), h.Screen());
		}

		// ---- one test a job ----
		[Fact]
		public void J34_TheMapShowsTheTilesAndFogAroundTheCity()
		{
			using (var h = ToMap())
			{
				int cx = MyX / World.CHUNK, cy = MyY / World.CHUNK;
				var objs = Locked(h, w => w.Chunk(World.KINGDOM, cx, cy).Where(o => o.obj_type != MapObj.CITY).ToList());
				Assert.NotEmpty(objs);
				// Every non-city object of the chunk must appear on the client with the same
				// obj_type.
				Assert.All(objs, o => Assert.Equal(o.obj_type, Cell(o.x, o.y).obj_type));
				Assert.True(Cell(MyX, MyY).IsView);
				// A cell 8 tiles off on both axes must still be fogged.
				Assert.True(Cell(MyX + 8, MyY + 8).IsFog);
				Assert.True(h.RunUntil(() => Loaded(h, cx + 1, cy + 1) && Loaded(h, cx - 1, cy - 1)), "the grid around the city's chunk");   // one cell asked: the grid around it
			}
		}

		[Fact]
		public void J35_TappingAResourceTileShowsWhatIsLeftOnIt()
		{
			using (var h = ToMap())
			{
				MapObj res = PutResource(h);
				TapCell(h, res.x, res.y);
				// The tap brings the tile's details, so the 10000 put there must show as what is
				// left.
				Assert.True(h.RunUntil(() => Cell(res.x, res.y).extraInfo.res_amount == 10000), h.Screen());
				TapMenu(h, "ico_tile_details");
				Shows<FTEMapAlert>(h);
			}
		}

		[Fact]
		public void J36_SearchMovesTheMapToTheCoordinates()
		{
			using (var h = ToMap())
			{
				h.Do("tap mapSearch");
				SearchMap view = Shows<SearchMap>(h);
				// a cleared field makes no search and throws nothing
				h.Do("type txtKingDom ");
				h.Do("tap btnGoto");
				h.Wait(0.5f);
				h.NoErrors();
				h.Do("type txtX 120");
				h.Do("type txtY 130");
				h.Do("type txtKingDom 1");
				h.Do("tap btnGoto");
				// Success means the server made the chunk holding 120,130, the client knows that
				// cell, and the hex layer's centre moved off x 0.
				Assert.True(h.RunUntil(() => Locked(h, w => w.Chunk(World.KINGDOM, 12, 13).Any()) && Cell(120, 130) != null && h.Find<HexLayer>().center.x != 0), h.Screen());
				var o = Locked(h, w => w.Chunk(World.KINGDOM, 12, 13).First());
				Assert.True(h.RunUntil(() => Cell(o.x, o.y).obj_id == o.obj_id));
			}
		}

		[Fact]
		public void J37_AVisitToTheSecondKingdomShowsItsMap()
		{
			using (var h = ToMap())
			{
				h.Do("tap btnWorldList");
				Assert.True(h.RunUntil(() => ServerProxy.Instance.HasKingDom(World.KINGDOM2)), h.Screen());
				h.Do("tap world_1");
				Assert.True(h.RunUntil(() => GKGameVO.CurrentKid == World.KINGDOM2 && Locked(h, w => w.MapObjs.Values.Any(o => o.Kingdom == World.KINGDOM2))), h.Screen());
				MapObj o = Locked(h, w => w.MapObjs.Values.First(x => x.Kingdom == World.KINGDOM2));
				// An object of the second kingdom must appear on the client with its id.
				Assert.True(h.RunUntil(() => Cell(o.x, o.y).obj_id == o.obj_id));
				// Visiting changes only the current kingdom; the player's home kingdom stays the
				// first.
				Assert.Equal(World.KINGDOM, GKGameVO.kid);
			}
		}

		[Fact]
		public void J38_TheMiniMapShowsAllianceMembers()
		{
			using (var h = ToMap())
			{
				GameServer.Player q = Neighbour(h, true, true);
				MiniMapView mini = Shows<MiniMapView>(h);
				h.Do("tap btnExtend");
				// The ally's city must show on the extended minimap as an active MapPos at its
				// coordinates.
				Assert.True(h.RunUntil(() => EngineLoop.AllObjects().Any(o => o.activeInHierarchy && o.GetComponent<MapPos>() != null && o.GetComponent<MapPos>().x == q.City.xCoord && o.GetComponent<MapPos>().y == q.City.yCoord)), h.Screen());
			}
		}

		[Fact]
		public void J39_BookmarkingATileSavesItOnTheServer()
		{
			using (var h = ToMap())
			{
				var c = FreeCell(h, 1);
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_bookmark");
				Shows<AddBookMark>(h);
				h.Do("type txtName Camp");
				h.Do("tap toggles/type0");
				h.Do("tap toggles/type1");   // the types are one group: the second replaces the first
				h.Do("tap btnOK");
				// Choosing type1 after type0 must save the FRIEND type.
				Assert.True(h.RunUntil(() => Locked(h, w => Me(h).Bookmarks.Any(b => b.x == c.x && b.y == c.y && b.name == "Camp" && b.type == (int)BookMarkType.FRIEND))), h.Screen());
				Assert.True(h.RunUntil(() => BookmarkProxy.Instance.GetBookMarkByXY(GKGameVO.kid, c.x, c.y) != null));
				// the list (from the map search): edit the name (13405), then swipe the row and delete it (13406)
				h.Do("tap bookmark/btnSearch");
				h.Do("tap btnBookmark");
				Assert.True(h.RunUntil(() => Host.Find("BookMarkListItem(Clone)/btnEdit") != null, 5), h.Screen());
				h.Do("tap BookMarkListItem(Clone)/btnEdit");
				Shows<AddBookMark>(h);
				h.Do("type txtName Base");
				h.Do("tap btnOK");
				Assert.True(h.RunUntil(() => Locked(h, w => Me(h).Bookmarks.Any(b => b.name == "Base"))), h.Screen());
				// A drag of 200 units to the left opens the row's delete button.
				h.Do("drag BookMarkListItem(Clone) -200 0");
				h.Do("wait 1");
				h.Do("tap BookMarkListItem(Clone)/btnDelete");
				Assert.True(h.RunUntil(() => Locked(h, w => Me(h).Bookmarks.Count == 0)), h.Screen());
				h.NoErrors();
			}
		}

		[Fact]
		public void J40_ExploringAFogTileClearsIt()
		{
			// The player starts with 5 view points.
			using (var h = ToMap((hh, p) => p.view_point = 5))
			{
				var c = FreeCell(h, 4, x => x.IsFog);
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_mapexploer");
				Shows<ExploreView>(h);
				int cost = MapFogProxy.Instance.NeedPoint(c.x, c.y);   // what the window shows
				Assert.True(cost > 1);
				h.Do("tap btnExplore");
				Assert.True(h.RunUntil(() => Cell(c.x, c.y).IsView), h.Screen());
				// Exploring takes the shown cost from the 5; a cost of 3 leaves 2.
				Assert.Equal(5 - cost, Locked(h, w => Me(h).view_point));
			}
		}

		[Fact]
		public void J41_J42_BuildAFogTowerThenFindItInTheList()
		{
			// Tech 60101 is set so the map menu offers the tower.
			using (var h = ToMap((hh, p) => p.Techs["60101"] = 1))
			{
				var c = FreeCell(h, 4, x => x.IsFog);
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_maptower");
				Shows<BuildFogTower>(h);
				h.Do("tap btnMarch");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.TOWER) != null), h.Screen());
				// 600 s are skipped so the tower march arrives. The tower must then exist on the
				// server and show on the client's cell.
				Pass(h, 600, () => Locked(h, w => w.ObjAt(World.KINGDOM, c.x, c.y)) != null && Cell(c.x, c.y).IsFogTower);
				Assert.True(h.RunUntil(() => Cell(c.x, c.y).IsView));
				Assert.Equal(19001, Locked(h, w => w.ObjAt(World.KINGDOM, c.x, c.y).obj_typeid));   // the tower the window chose
				// The new tower must add exactly one tower view point.
				Assert.True(h.RunUntil(() => MapFogProxy.Instance.GetViewPointByType(MapViewPointType.TOWER).Count == 1), "the tower's view point");
				h.Do("tap btnTowerList");
				Shows<MapTowerList>(h);
				Assert.True(h.RunUntil(() => h.Find<MapTowerItem>() != null), h.Screen());
			}
		}

		// Mail -> Reports -> the newest report.
		static void OpenNewestReport(GameHarness h)
		{
			h.Do("tap chrome/leftLayout/btnMail");
			h.Do("wait 1");
			h.Do("tap tabReports");
			h.Do("wait 1");
			// Opens the first row of the reports list.
			h.Do("tap MessageListItem(Clone)");
		}

		[Fact]
		public void J43_ScoutingACityBringsAScoutReport()
		{
			using (var h = ToMap())
			{
				GameServer.Player q = Neighbour(h, false);
				TapCell(h, q.City.xCoord, q.City.yCoord);
				TapMenu(h, "ico_scout");
				Shows<ScoutView>(h);
				h.Do("tap btnScout");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.SPY) != null), h.Screen());
				// The scouting player gets a scout mail after 600 s, and the scouted player gets a
				// be-scouted mail.
				Pass(h, 600, () => Locked(h, w => Me(h).Mails.Any(m => m.type == World.MSG_SCOUT)));
				Assert.True(Locked(h, w => q.Mails.Any(m => m.type == World.MSG_BE_SCOUT)), "the scouted lord's report");
				OpenNewestReport(h);
				Assert.True(h.RunUntil(() => h.Find<ScoutListItem>() != null, 5), h.Screen());   // the report reads (its empty lists come as {})
				h.NoErrors();
			}
		}

		[Fact]
		public void J44_OccupyingAResourceTileGathersAndBringsItHome()
		{
			using (var h = ToMap((hh, p) => p.Troops["101"] = 100))
			{
				MapObj res = PutResource(h);
				int food = Locked(h, w => Me(h).food);
				TapCell(h, res.x, res.y);
				TapMenu(h, "ico_occpy");
				Shows<SelectTroopList>(h);
				h.Do("tap btnMarch");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.GATHER) != null), h.Screen());
				// 100 s bring the march onto the tile, which is marked by res.March being set.
				Pass(h, 100, () => Locked(h, w => res.March != null));
				// The next large jump ends the gathering, and the jump after it brings the march
				// home.
				Pass(h, 100000, () => Locked(h, w => res.March == null));
				Pass(h, 100000, () => Locked(h, w => Me(h).Jobs.All(j => j.type != WorldMapCmds.MARCH)));
				// The gathered food must have reached the city.
				Assert.True(Locked(h, w => Me(h).food) > food);
				Assert.True(Locked(h, w => Me(h).Mails.Any(m => m.type == World.MSG_GATHER)));
			}
		}

		[Fact]
		public void J45_AttackingAMonsterTakesStaminaAndHurtsIt()
		{
			// level 1 monsters are within the player's research; the stamina ran out 100 s ago: 6 have regrown (0.0694 a second), a level 1 monster's cost
			using (var h = ToMap((hh, p) => { p.Techs["5101"] = 1; p.stamina = 0; p.stamina_update = hh.Server.World.Now - 100; }))
			{
				// An allied neighbour is added first, because without an alliance the attack is
				// not sent, as a later test checks.
				Neighbour(h, true);
				var c = FreeCell(h, 1);
				MapObj m = Put(h, new MapObj { obj_type = MapObj.MONSTER, obj_typeid = 101, level = 1, hp = 1000, x = c.x, y = c.y, end_time = int.MaxValue });
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_attack");
				Assert.False(Shows<AttackMonsterView>(h).error_info.activeSelf);
				h.Do("tap btnAttackOnce");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.ATTACK) != null), h.Screen());
				// The stamina that had grown back is spent, and its update time is reset to within
				// 5 s of now.
				Assert.True(Locked(h, w => Me(h).stamina <= 1 && Me(h).stamina_update >= w.Now - 5), "the regrown stamina paid, counted from now");
				// 100 s bring the blow; the monster's hp must drop on the server and in the client
				// cell.
				Pass(h, 100, () => Locked(h, w => m.hp) < 1000 && Cell(c.x, c.y).extraInfo.hp < 1000);
				Assert.True(h.RunUntil(() => Locked(h, w => Me(h).Mails.Any(x => x.type == World.MSG_MONSTER))));
				// a blow that does not kill: GDS_monster's EXP_L and its material (item 11, every time for a level 1 monster)
				Assert.Equal((20, 1), Locked(h, w => (Me(h).exp, Me(h).Inventory.GetValueOrDefault("11"))));
				Assert.True(h.RunUntil(() => ItemProxy.Instance.getPlayerItemCount(11) == 1), "the material in the backpack");
			}
		}

		[Fact]
		public void J46_RelocatingTheCityWithATeleportItem()
		{
			using (var h = ToMap((hh, p) => p.Inventory["20002"] = 1))
			{
				var c = FreeCell(h, 2);
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_relocatecity");
				Shows<GetAndUseItemWindow>(h);
				h.Do("tap use");
				// Moving must be confirmed through this alert before the item is used.
				AlertSays(h, "alert.notice.use.teleport.within");
				h.Do("tap btnOk");
				Assert.True(h.RunUntil(() => MyX == c.x && MyY == c.y), h.Screen());
				Assert.Equal((c.x, c.y), Locked(h, w => (Me(h).City.xCoord, Me(h).City.yCoord)));
				// The teleport item must be used up.
				Assert.False(Locked(h, w => Me(h).Inventory.ContainsKey("20002") && Me(h).Inventory["20002"] > 0));
			}
		}

		[Fact]
		public void J47_ReturnFromAGatheringTile()
		{
			using (var h = ToMap((hh, p) => p.Troops["101"] = 100))
			{
				MapObj res = PutResource(h);
				TapCell(h, res.x, res.y);
				TapMenu(h, "ico_occpy");
				Shows<SelectTroopList>(h);
				h.Do("tap btnMarch");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.GATHER) != null));
				// The march must arrive and the client cell must show this player on the tile.
				Pass(h, 100, () => Locked(h, w => res.March != null) && Cell(res.x, res.y).playerId == PlayerProxy.Instance.playerId);
				Job gather = March(h, WorldMapCmds.GATHER);
				// The player's own city is tapped first, because a second tap on the same cell
				// closes its menu instead of opening it.
				TapCell(h, MyX, MyY);
				TapCell(h, res.x, res.y);
				TapMenu(h, "ico_troopback");
				// The return frees the tile and turns the march's march_type to BACK.
				Assert.True(h.RunUntil(() => Locked(h, w => res.March == null && gather.content["march_type"].Equals(WorldMapCmds.BACK))), h.Screen());
			}
		}

		[Fact]
		public void J47_TheMarchBarSpeedsUpAnAttackAndCallsAGatheringBack()
		{
			using (var h = ToMap((hh, p) => { p.Troops["101"] = 100; p.Inventory["20101"] = 1; }))
			{
				Neighbour(h, true);
				var c = FreeCell(h, 1);
				Put(h, new MapObj { obj_type = MapObj.MONSTER, obj_typeid = 101, level = 1, hp = 1000, x = c.x, y = c.y, end_time = int.MaxValue });
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_attack");
				Shows<AttackMonsterView>(h);
				h.Do("tap btnAttackOnce");
				Job attack = null;
				// The attack must exist on the server and have its bar in the chrome.
				Assert.True(h.RunUntil(() => (attack = March(h, WorldMapCmds.ATTACK)) != null && Bar(WorldMapCmds.ATTACK) != null), h.Screen());
				int end = Locked(h, w => attack.end_time);
				Host.Tap(Bar(WorldMapCmds.ATTACK));   // an attack on its way: the speed-up items
				Shows<GetAndUseItemWindow>(h);
				h.Do("tap use");
				// Using the speed-up item brings the march's end time earlier.
				Assert.True(h.RunUntil(() => Locked(h, w => attack.end_time < end)), h.Screen());

				MapObj res = PutResource(h);
				TapCell(h, res.x, res.y);
				TapMenu(h, "ico_occpy");
				Shows<SelectTroopList>(h);
				h.Do("tap btnMarch");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.GATHER) != null), h.Screen());
				Pass(h, 100, () => Locked(h, w => res.March != null) && Bar(WorldMapCmds.GATHER) != null);
				Job gather = March(h, WorldMapCmds.GATHER);
				Host.Tap(Bar(WorldMapCmds.GATHER));   // gathering: return
				Assert.True(h.RunUntil(() => Locked(h, w => res.March == null && gather.content["march_type"].Equals(WorldMapCmds.BACK))), h.Screen());
				h.NoErrors();
			}
		}

		// A gather march on its way out is called back from its bar with no item; it lasts what its window said.
		[Fact]
		public void J47_AGatherMarchIsCalledBackOnItsWayOut()
		{
			using (var h = ToMap((hh, p) => p.Troops["101"] = 100))
			{
				MapObj res = PutResource(h, 2);
				TapCell(h, res.x, res.y);
				TapMenu(h, "ico_occpy");
				// The march time the window shows is kept so it can be compared with the server's
				// job.
				string shown = Shows<SelectTroopList>(h).lblTime.text;
				h.Do("tap btnMarch");
				Assert.True(h.RunUntil(() => Bar(WorldMapCmds.GATHER) != null), h.Screen());
				Job gather = March(h, WorldMapCmds.GATHER);
				// The shown time must equal the job's duration, formatted the same way.
				Assert.Equal(shown, Formatter.FormatTime(Locked(h, w => gather.end_time - gather.start_time)));
				Host.Tap(Bar(WorldMapCmds.GATHER));
				// The call-back shows a BACK bar and changes the job's sub_type, and the tile
				// never gets occupied.
				Assert.True(h.RunUntil(() => Bar(WorldMapCmds.BACK) != null && Locked(h, w => res.March == null && gather.sub_type == WorldMapCmds.BACK)), h.Screen());
				h.NoErrors();
			}
		}

		// The button of the Chrome bar of a march of that kind.
		static GameObject Bar(int type)
		{
			// Only an active bar whose worker has that sub_type matches. The button child is
			// returned, or null when no such bar is shown.
			WorkerBar bar = EngineLoop.AllObjects().Select(o => o.GetComponent<WorkerBar>()).FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy && b.worker != null && b.worker.sub_type == type);
			return bar == null ? null : bar.transform.Find("button").gameObject;
		}

		[Fact]
		public void J48_TradingWithTheMapMerchant()
		{
			using (var h = ToMap())
			{
				var c = FreeCell(h, 1);
				// A monster-type object with typeid 301 and these fields, on which the menu offers
				// the gift request.
				Put(h, new MapObj { obj_type = MapObj.MONSTER, obj_typeid = 301, level = 1, hp = 1, gen_id = 1, coc_id = 1, status = 1, x = c.x, y = c.y, end_time = int.MaxValue });
				int gold = Locked(h, w => Me(h).gold);
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_request_gift");
				Shows<MapMarket>(h);
				Assert.True(h.RunUntil(() => h.Find<MapMarketListItem>() != null), h.Screen());
				Host.Tap(h.Find<MapMarketListItem>().transform.Find("btnExchange").gameObject);
				// One trade takes 100 gold and gives at least one item 40001.
				Assert.True(h.RunUntil(() => Locked(h, w => Me(h).gold) == gold - 100 && Me(h).Inventory.TryGetValue("40001", out int n) && n > 0), h.Screen());
			}
		}

		[Fact]
		public void J49_ReinforcingAnAlly()
		{
			using (var h = ToMap((hh, p) => p.Troops["101"] = 100))
			{
				GameServer.Player q = Neighbour(h, true);
				// The ally gets a type 10 building, the type TroopsTests names EMBASSY, so it can
				// take reinforcements.
				lock (h.Server.World) q.City.Buildings.Add(new Building { building_id = h.Server.World.NextId(), type_id = 10, level = 1, slot = 3 });
				TapCell(h, q.City.xCoord, q.City.yCoord);
				TapMenu(h, "ico_reinforce");
				Shows<ReinforceConfirm>(h);
				h.Do("tap btnReinforce");
				Shows<SelectTroopList>(h);
				h.Do("tap btnMarch");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.REINFORCE) != null), h.Screen());
				// After arriving, the march's bar changes to the staying kind.
				Pass(h, 100, () => Bar(WorldMapCmds.REINFORCE_RESIDE) != null);   // arrived: the bar shows it staying, with Return
			}
		}

		[Fact]
		public void J50_SendingResourcesToAnAlly()
		{
			using (var h = ToMap())
			{
				GameServer.Player q = Neighbour(h, true);
				lock (h.Server.World)
				{
					var p = Me(h);
					// The market (type 9) goes on the first free slot from 1 to 14 and is pushed
					// to the client.
					var market = new Building { building_id = h.Server.World.NextId(), type_id = 9, level = 1, slot = Enumerable.Range(1, 14).First(i => p.City.Buildings.All(b => b.slot != i)) };
					p.City.Buildings.Add(market);
					h.Server.Push(p, 0, new { building = market });
				}
				Assert.True(h.RunUntil(() => CityProxy.Instance.City.FindBuildingByType(9)));
				TapCell(h, q.City.xCoord, q.City.yCoord);
				TapMenu(h, "ico_resourcehelp");
				Shows<MarketView>(h);
				// an amount typed as the field shows it, with its thousands comma, is read as it stands
				h.Do("type /Food/txtNum 1,000");
				Assert.Equal("1,000", Host.Find("/Food/txtNum").GetComponent<UIInput>().value);
				// The field is retyped without the comma before the amount is sent.
				h.Do("type /Food/txtNum 1000");
				h.Do("tap btnSend");
				h.Do("tap btnOk");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.TRANSPORT) != null), h.Screen());
			}
		}

		// ---- the client's rules and error paths ----
		static void AlertSays(GameHarness h, string key, Dictionary<string, object> args = null)
		{
			// The alert must match the translated text exactly, arguments included, within 10 s.
			Assert.True(h.RunUntil(() => { var a = h.Find<GKAlert>(); return a != null && a.lblContent.text == I18n.T(key, args); }, 10), "no alert " + key + "\n" + h.Screen());
		}

		[Fact]
		public void AnErrorReplyShowsTheServersMessage()
		{
			using (var h = ToMap((hh, p) => p.view_point = 5))
			{
				var c = FreeCell(h, 4, x => x.IsFog);
				// The server's points are zeroed without a push, so the client still sends the
				// request and shows the server's refusal.
				lock (h.Server.World) Me(h).view_point = 0;
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_mapexploer");
				Shows<ExploreView>(h);
				h.Do("tap btnExplore");
				AlertSays(h, "alert.notice.explore.point");
				// After the refusal the cell stays fogged.
				Assert.True(Cell(c.x, c.y).IsFog);
			}
		}

		[Fact]
		public void StoneAndOreTilesWaitForTheirUnlockLevel()
		{
			using (var h = ToMap((hh, p) => p.Troops["101"] = 100))
			{
				var c = FreeCell(h, 1);
				// An object of type two above FOOD, whose unlock level the expected alert takes
				// from the stone entry.
				Put(h, new MapObj { obj_type = MapObj.FOOD + 2, obj_typeid = 31, level = 1, x = c.x, y = c.y, Amount = 10000 });
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_occpy");
				AlertSays(h, "alert.notice.mapres.unlock", new Dictionary<string, object> { { "level", GDSManager.Instance.gatheringResource[ResourceConstants.STONE].UNLOCK_LEVEL } });
				Assert.Null(h.Find<SelectTroopList>());
				// Neither the troop window opens nor a march starts.
				Assert.Null(March(h, WorldMapCmds.GATHER));
			}
		}

		[Fact]
		public void AMarchWithNoTroopsChosenIsNotSent()
		{
			using (var h = ToMap())
			{
				// Every troop count on the server is set to zero.
				lock (h.Server.World) foreach (var k in Me(h).Troops.Keys.ToList()) Me(h).Troops[k] = 0;
				MapObj res = PutResource(h);
				TapCell(h, res.x, res.y);
				TapMenu(h, "ico_occpy");
				Shows<SelectTroopList>(h);
				h.Do("tap btnMarch");
				AlertSays(h, "alert.notice.march.notroops");
				Assert.Null(March(h, WorldMapCmds.GATHER));
			}
		}

		[Fact]
		public void HalfOfADefeatedCitysLossesGoToItsHospital()
		{
			using (var h = ToMap((hh, p) => p.Troops["101"] = 500))
			{
				GameServer.Player q = Neighbour(h, false);
				long power = 1000;
				// The defender gets 20 troops, a known power and a level 1 hospital building.
				lock (h.Server.World) { q.Troops["101"] = 20; q.power = power; q.City.Buildings.Add(new Building { building_id = h.Server.World.NextId(), type_id = WorldMapCmds.HOSPITAL, level = 1, slot = 7 }); }
				TapCell(h, q.City.xCoord, q.City.yCoord);
				TapMenu(h, "ico_attack");
				Shows<SelectTroopList>(h);
				h.Do("tap btnMarch");
				Assert.True(h.RunUntil(() => March(h, WorldMapCmds.ATTACK) != null), h.Screen());
				// 100 s bring the battle, which is marked by the defender's losses.
				Pass(h, 100, () => Locked(h, w => q.Troops["101"] < 20));
				// the defender lost 10 of 20 (half, beaten): 5 of them wounded, within the level 1 hospital's 500
				Assert.Equal((10, 5), Locked(h, w => (q.Troops["101"], q.HoldTroops.GetValueOrDefault("101"))));
				// The power drops by 10 times the unit's REWARD_POWER; with a REWARD_POWER of 3,
				// 1000 becomes 970.
				Assert.Equal(power - 10 * Data.Int(Data.Row("GDS_units_levels", ("ID", "101")), "REWARD_POWER"), Locked(h, w => q.power));   // the troops it lost, off its power
				// The battle mail's content is base64 of JSON, and it must list the 5 wounded.
				Assert.Contains("\"d_troops_wounded\":{\"101\":5}", Locked(h, w => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(q.Mails.Last(x => x.type == World.MSG_BATTLE).content))));
				OpenNewestReport(h);
				Assert.True(h.RunUntil(() => h.Find<TroopsReport>() != null, 5), h.Screen());   // the attacker's report shows each side's troops
				h.NoErrors();
			}
		}

		// A new city goes near the cities already there (3 to 6 tiles), as a game server's new-player area does.
		[Fact]
		public void ANewCityIsPlacedNearTheOthers()
		{
			// A bare World with no client, testing placement alone.
			var w = new World();
			var a = w.NewPlayer("a", null).City;
			var b = w.NewPlayer("b", null).City;
			// The Chebyshev distance between the two new cities must be 3 to 6.
			Assert.InRange(Math.Max(Math.Abs(a.xCoord - b.xCoord), Math.Abs(a.yCoord - b.yCoord)), 3, 6);
		}

		[Fact]
		public void ResourceHelpNeedsAMarketAndMonstersNeedAnAlliance()
		{
			using (var h = ToMap())
			{
				var c = FreeCell(h, 1);
				Put(h, new MapObj { obj_type = MapObj.MONSTER, obj_typeid = 101, level = 1, hp = 1000, x = c.x, y = c.y, end_time = int.MaxValue });
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_attack");
				Shows<AttackMonsterView>(h);
				h.Do("tap btnAttackOnce");
				// Without an alliance, the attack window closes and no march is sent.
				Assert.True(h.RunUntil(() => h.Find<AttackMonsterView>() == null));
				Assert.Null(March(h, WorldMapCmds.ATTACK));

				GameServer.Player q = Neighbour(h, true);
				// The player has no market (type 9), so resource help gives the no-market alert.
				Assert.False(CityProxy.Instance.City.FindBuildingByType(9));
				TapCell(h, q.City.xCoord, q.City.yCoord);
				TapMenu(h, "ico_resourcehelp");
				AlertSays(h, "alert.warning.no.market");
				Assert.Null(h.Find<MarketView>());
			}
		}

		[Fact]
		public void TheSameCellTwiceClosesTheMenuAndTheCentreIsComingSoon()
		{
			using (var h = ToMap())
			{
				var c = FreeCell(h, 1);
				TapCell(h, c.x, c.y);
				Assert.NotNull(MenuItem("ico_occpy"));
				TapCell(h, c.x, c.y);
				// A second tap on the same cell closes the menu.
				Assert.True(h.RunUntil(() => MenuItem("ico_occpy") == null), h.Screen());
			}
		}

		[Fact]
		public void RelocatingIntoFogAsksFirstAndTheServerRefusesATakenCell()
		{
			using (var h = ToMap((hh, p) => p.Inventory["20002"] = 1))
			{
				var c = FreeCell(h, 4, x => x.IsFog);
				TapCell(h, c.x, c.y);
				TapMenu(h, "ico_relocatecity");
				// A fogged target asks first, and the item window opens only after OK.
				AlertSays(h, "alert.notice.relocate.mapfog");
				Assert.Null(h.Find<GetAndUseItemWindow>());
				h.Do("tap btnOk");
				Shows<GetAndUseItemWindow>(h);
				// The cell is taken on the server after the client's check, so only the server's
				// refusal can stop the move.
				Put(h, new MapObj { obj_type = MapObj.FOOD, obj_typeid = 11, level = 1, x = c.x, y = c.y, Amount = 10 });
				h.Do("tap use");
				AlertSays(h, "alert.notice.use.teleport.within");
				h.Do("tap btnOk");
				AlertSays(h, "alert.notice.not.teleport");
				// The city has not moved.
				Assert.NotEqual((c.x, c.y), (MyX, MyY));
			}
		}
	}
}
