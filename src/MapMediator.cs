/*
 * Connects the hex map view to the MVC notification system: it subscribes to the view's move,
 * data-request, terrain-click and monster-attack events and handles map notifications such as
 * show, search, update and refresh. As the camera moves, RequestMapDataHandler turns the local
 * position into a grid index, and LoadNewMap asks MapProxy for only the grid slices that the step
 * uncovered, using oldGridIndex and oldKid as shared state. Taps on terrain or march lines build a
 * circular menu from the cell's type, owner, alliance and explored state, then hand it to
 * CircleMenuProxy. A search stores pending coordinates that JumpShowMenu consumes when the next
 * map data update arrives. currentCoord records the cell whose menu is open, so a second tap on
 * that cell closes the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;
using GKServer;
using GKView;

/// <summary>
/// Map的Mediator
/// </summary>
public class MapMediator : Mediator
{
    /// <summary>
    /// Registration name passed to the base Mediator; the new modifier hides the base class NAME.
    /// </summary>
    public new const string NAME = "MapMediator";

    /// <summary>
    /// Values returned by getMenuResourceType and passed to CircleMenuProxy.ShowMenu: 0 when the
    /// line or cell belongs to the player, 1 for the same alliance, 2 for anyone else.
    /// </summary>
    public const int MENU_RESOURCE_TYPE_ME = 0;
    public const int MENU_RESOURCE_TYPE_SAMEALLIANCE = 1;
    public const int MENU_RESOURCE_TYPE_OTHER = 2;

    /// <summary>
    /// Grid index of the last slice requested and of the current position. (-1,-1) marks that
    /// nothing has been loaded since the last reset, so LoadNewMap takes its whole-grid branch for
    /// any new index that is not exactly one step away from (-1,-1).
    /// </summary>
    Vector2 oldGridIndex = new Vector2(-1, -1);
    Vector2 curGridIndex = new Vector2(-1, -1);

    public MapMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    /// <summary>
    /// 当Mediator成功注入到MVC框架后的回调方法。
    /// </summary>
    /// <returns></returns>
    public override void OnRegister()
    {
        // Subscribes the same four handlers that OnRemove unsubscribes. The method groups on both
        // sides must match, or a handler stays attached after removal.
        MapView.hexLayer.moveHandler += MoveHandler;
        MapView.hexLayer.requestMapDataHandler += RequestMapDataHandler;
        MapView.hexLayer.clickTerrainHandler += ClickTerrainHandler;
        MapView.hexLayer.marchLine.AttackMonsterHandler += AttackMonsterHandler;

        // Relays the view's menu-shown event as a notification named MenuListShowComplete.
        MapView.OnMenuListCompleteShow += (object s, EventArgs e) =>
          {
              SendNotification(new Notification("MenuListShowComplete"));
          };
    }

    /// <summary>
    /// 当Mediator成功从MVC框架中删除后的回调方法。
    /// </summary>
    /// <returns></returns>
    public override void OnRemove()
    {
        // Detaches the handlers attached in OnRegister, in the same order.
        MapView.hexLayer.moveHandler -= MoveHandler;
        MapView.hexLayer.requestMapDataHandler -= RequestMapDataHandler;
        MapView.hexLayer.clickTerrainHandler -= ClickTerrainHandler;
        MapView.hexLayer.marchLine.AttackMonsterHandler -= AttackMonsterHandler;
    }

    /// <summary>
    /// 罗列该Mediator关注的消息列表
    /// </summary>
    /// <returns></returns>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // Each notification name maps to the handler the framework calls for it. The handlers cast
        // INotification to the concrete type they expect, so a sender must post the matching
        // notification type under each name.
        return new Dictionary<string, Action<INotification>>
        {
            { "showMapNotification",ShowMap},
            { "searchMap" , SearchMap },
            { "update_map_data",UpdateMapData},
            { "hideMapNotification",HideMap},
            { "loadMapStart",LoadMapStart},
            { "loadMapEnd",LoadMapEnd},
            { "update_march_line",UpdateMarchLine},
            { "finish_march_line",EndMarchLine},
            { "updatecitynotification",UpdateCityInMap},
            { "update_map_monster",UpdateMapMonster},
            { "hideMenuListNotification",HideMenuList},
            { "click_marchline_notification",ClickMarchLine},
            { RelocateCityNotication.RELOCATE_CITY, RelocateCity },
            { "update_view_point", UpdateViewPoint},
            { "explore_map_fog", ExploreMapFog},
            { "force_refresh_map", ForceRefreshMap},
            { "map_drop", MapDrop},
        };
    }

    void ShowMap(INotification obj)
    {
        SearchMapNotification notification = obj as SearchMapNotification;

        // Grid indices and kingdom ids go back to -1, so the next RequestMapDataHandler call
        // compares against the reset values and requests map data again.
        oldGridIndex = new Vector2(-1, -1);
        curGridIndex = new Vector2(-1, -1);
        oldKid = -1;
        currentKid = -1;

        // Every march line in the view is destroyed before the map is shown again.
        MapView.hexLayer.marchLine.DestroyAll();

        // 显示地块数据
        MapView.hexLayer.resumeLastCenter();

        MapView.initMonsterPool();
        // Both coordinates at -1 means there is no target cell, and the map centers on the city
        // from CityVO. Both branches pass the player's own kingdom, GKGameVO.kid, and not the
        // kingdom from the notification.
        if (notification.localX == -1 && notification.localY == -1)
            MapView.ShowMap(CityVO.xCoord, CityVO.yCoord, GKGameVO.kid, true, false, notification.fromUI);
        else
            MapView.ShowMap(notification.localX, notification.localY, GKGameVO.kid, true, false, notification.fromUI);

        // The raw notification coordinates become the pending search. When they are -1 (the city
        // case), JumpShowMenu returns at once and no cell is selected.
        currentSearchX = notification.localX;
        currentSearchY = notification.localY;
        currentKid = GKGameVO.kid;
        JumpShowMenu(notification.isShowMenu);

    }

    void HideMap(INotification obj)
    {
        // Does nothing when the view component is not a Map; otherwise the CloudNotication's
        // callback is handed to the view's HideMap.
        if (MapView != null)
        {
            MapView.HideMap((obj as CloudNotication).callback);
        }
    }

    void SearchMap(INotification obj)
    {
        // Unlike ShowMap, this neither clears march lines nor calls JumpShowMenu. It stores the
        // target and isShowMenu, and UpdateMapData finishes the selection when the next map data
        // update arrives.
        SearchMapNotification notification = obj as SearchMapNotification;

        oldGridIndex = new Vector2(-1, -1);
        curGridIndex = new Vector2(-1, -1);
        oldKid = -1;
        currentKid = -1;

        currentSearchX = notification.localX;
        currentSearchY = notification.localY;
        isShowMenu = notification.isShowMenu;

        // 搜索某个地块
        MapView.hexLayer.resumeLastCenter();
        // Uses the kingdom and the tween flag from the notification, not the player's own kingdom.
        // Following a march line stops after the jump.
        MapView.ShowMap(notification.localX, notification.localY, notification.kid, false, notification.isTween, false);
        MapView.hexLayer.StopFollowMarchLine();
    }

    void RelocateCity(INotification obj)
    {
        // With isJump the camera moves to the city's coordinates. Otherwise the city cell only
        // plays its teleport animation, and only if the hex layer currently holds it. The
        // home-city arrow is turned off in both cases.
        bool isJump = (obj as RelocateCityNotication).isJump;
        if (isJump)
        {
            // 跳
            MapView.hexLayer.resumeLastCenter();
            MapView.ShowMap(CityVO.xCoord, CityVO.yCoord, GKGameVO.kid, false, false, false);
        }
        else
        {
            HexCell cell = MapView.hexLayer.FindCell(CityVO.xCoord, CityVO.yCoord);
            if (cell != null)
            {
                cell.PlayTeleportAnim();
            }
        }

        // 关闭箭头
        MainGame.Instance.chrome.arrowVisible = false;
    }

    void ForceRefreshMap(INotification obj)
    {
        // Wraps the layer center into the map cycle with Utils.NormalizeIndex and calls LoadNewMap
        // directly, which skips RequestMapDataHandler's changed-grid check. If the grid has not
        // moved, the index difference is (0,0), which matches no slice branch, so the whole center
        // grid is requested again.
        int x = Utils.NormalizeIndex(MapView.hexLayer.center.x, MapConstants.CYCLE_X);
        int y = Utils.NormalizeIndex(MapView.hexLayer.center.y, MapConstants.CYCLE_Y);
        LoadNewMap(x, y, false);
    }

    void MapDrop(INotification obj)
    {
        // Drops are collected only while the map view is active in the hierarchy; a null drops
        // list is ignored.
        if (MapView != null && MapView.gameObject.activeInHierarchy)
        {
            MapDropNotication notification = (MapDropNotication)obj;
            if (notification.drops != null)
                MapView.collectDropItems(notification.drops);
        }
    }

    /// <summary>
    /// 跳转后立即显示菜单
    /// </summary>
    void JumpShowMenu(bool isShowMenu)
    {
        // -1 in either coordinate means there is no pending search, so nothing is selected and the
        // pending state is left unchanged.
        if (currentSearchX == -1 || currentSearchY == -1) return;

        // This MapCellVO is built only to turn the local search coordinates into world coordinates
        // for the current kingdom, because GetCell takes world coordinates.
        MapCellVO searchMapCell = new MapCellVO(currentSearchX, currentSearchY, GKGameVO.CurrentKid);
        MapCellVO mapCell = MapProxy.Instance.MapVO.GetCell(searchMapCell.worldx, searchMapCell.worldy);

        // The cell is selected only if MapProxy holds its data and the hex layer currently has a
        // HexCell for it. The menu then opens at that cell's transform position.
        if (mapCell != null)
        {
            HexCell cell = MapView.hexLayer.FindCell(mapCell.localX, mapCell.localY);
            if (cell != null)
            {
                MapView.hexLayer.SelectCell(cell);

                if (isShowMenu)
                {
                    // 显示菜单
                    ShowMapMenu(mapCell, cell.transform.position);
                }
            }
        }

        // The pending search is cleared whether or not a cell was found, so a search selects its
        // cell at most once.
        currentSearchX = currentSearchY = -1;
    }

    void UpdateCityInMap(INotification obj)
    {
        // The old and the new city cell go into a single update list, so the view redraws the
        // vacated cell and the newly occupied cell together.
        UpdateCityNotification notification = obj as UpdateCityNotification;
        MapCellVO oldCell = notification.oldCityCell;
        MapCellVO newCell = notification.newCityCell;

        //地图上更新老城和新城的视图
        MapView.UpdateMapData(new List<MapCellVO>() { oldCell, newCell });
    }

    /// <summary>
    /// 移动后的回调
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void MoveHandler(object sender, EventArgs e)
    {
        // Runs after the hex layer moves. It updates the chrome's coordinate readout, points the
        // home-city arrow when the city is off screen, handles the fog arrow once FTEComplete is
        // set, and closes the circle menu unless a march line is being followed.
        HexLayer.UpdateMapEvent evt = e as HexLayer.UpdateMapEvent;
        int cityX = CityProxy.Instance.City.xCoord;
        int cityY = CityProxy.Instance.City.yCoord;
        // The city's local coordinates are turned into world coordinates through MapCellVO,
        // because the visible list holds world coordinates.
        MapCellVO mineCity = new MapCellVO(cityX, cityY, GKGameVO.kid);

        // 主城的箭头
        List<MapCoord> visible = evt.visibleList;

        MainGame.Instance.chrome.SetWorldXY(GKGameVO.CurrentKid, evt.localX, evt.localY);

        // FindIndex returns -1 when the city's world coordinate is not visible. Any index of 0 or
        // more means the city is on screen, and the arrow is hidden.
        if (visible.FindIndex(v => v.x == mineCity.worldx && v.y == mineCity.worldy) >= 0)
        {
            MainGame.Instance.chrome.arrowVisible = false;
        }
        else
        {
            //设置主城箭头
            MainGame.Instance.chrome.arrowVisible = true;

            MapCoord fromCoord = new MapCoord(evt.worldX, evt.worldY);
            MapCoord toCoord = new MapCoord(mineCity.worldx, mineCity.worldy);
            // Both coordinates are converted to layout pixels and placed on the XZ plane. Atan2 of
            // the z and x differences gives the direction from the view center to the city. For
            // example, a pixel difference of (10, 10) gives atan2(10, 10) ≈ 0.785 radians, which
            // Rad2Deg turns into 45 degrees.
            Vector2 vcFromCoord = MapView.hexLayer.Layout.MapCoordToPixel(fromCoord);
            Vector2 vcToCoord = MapView.hexLayer.Layout.MapCoordToPixel(toCoord);
            Vector3 fromPos = new Vector3(vcFromCoord.x, 0, vcFromCoord.y);
            Vector3 toPos = new Vector3(vcToCoord.x, 0, vcToCoord.y);

            float angle = Mathf.Atan2(toPos.z - fromPos.z, toPos.x - fromPos.x);
            angle = angle * Mathf.Rad2Deg;//角度
            // steps is the MapCoord distance from the view center to the city; the arrow receives
            // it together with the angle and the city's position.
            int steps = fromCoord.Distance(toCoord);//距离

            MainGame.Instance.chrome.UpdateArrow(angle, steps, toPos);
        }

        //迷雾箭头
        if (PlayerProxy.Instance.FTEComplete)
        {
            ShowFogArrow(evt);
        }

        // While no march line is followed, every move closes the circle menu and clears
        // currentCoord, so the next tap on the previously selected cell opens a menu again instead
        // of closing it.
        if (!MapView.hexLayer.isFollowingLine)
        {
            currentCoord = new MapCoord(int.MaxValue - 100, int.MaxValue - 100);
            CircleMenuProxy.Instance.HideMenu();
        }
    }

    void ShowFogArrow(HexLayer.UpdateMapEvent e)
    {
        // isAllView becomes true as soon as one visible coordinate has a displayed cell with
        // IsView set. The fog arrow shows only when no visible cell is explored, and this includes
        // an empty visible list.
        List<MapCoord> visibleMapCoords = e.visibleList;

        List<HexCell> displayList = MapView.hexLayer.displayList;
        bool isAllView = false;

        //遍历当前屏幕格子，检测是否有未探索的格子
        foreach (var v in visibleMapCoords)
        {
            // A visible coordinate with no matching cell in displayList counts as unexplored.
            HexCell cell = displayList.Find(c => c.WorldCoord == v);
            if (cell != null && cell.VO.IsView)//当前屏幕有已探索格子
            {
                isAllView = true;
                break;
            }
        }

        if (!isAllView)
        {
            // The arrow direction comes from the layer's last touch angle, not from the position
            // of any cell.
            float angle = MapView.hexLayer.touchAngle;
            MainGame.Instance.chrome.ShowFogArrow(e.worldX, e.worldY, angle);
        }
        else
        {
            MainGame.Instance.chrome.HideFogArrowList();
        }
    }

    void HideMenuList(INotification obj)
    {
        // Clearing currentCoord stops UpdateMapData from matching a cell for resource count
        // refreshes. The view also stops its own resource count updates.
        currentCoord = new MapCoord(int.MaxValue - 100, int.MaxValue - 100);
        MapView.StopUpdateResourceCount();
    }

    /// <summary>
    /// 请求地图
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void RequestMapDataHandler(object sender, EventArgs e)
    {
        HexLayer.UpdateMapEvent evt = e as HexLayer.UpdateMapEvent;
        // GetGridIndex turns local cell coordinates into the index of the grid slice that contains
        // them.
        curGridIndex = MapProxy.Instance.GetGridIndex(new Vector2(evt.localX, evt.localY));
        currentKid = GKGameVO.CurrentKid;
        // This handler can run on every drag, but data is fetched only when the position enters
        // another grid index or the kingdom has changed since the last load.
        if (oldGridIndex != curGridIndex || oldKid != currentKid)
        {
            LoadNewMap(evt.localX, evt.localY, false);
        }
    }

    /// <summary>
    /// 获取新地图数据切片
    /// </summary>
    void LoadNewMap(int localX, int localY, bool isCenter, Action callBack = null)
    {
        // Writes the request into the shared curLoadData object, which replaces any earlier
        // request.
        curLoadData.mapX = localX;
        curLoadData.mapY = localY;
        curLoadData.isCenter = isCenter;
        curLoadData.callback = callBack;

        curGridIndex = MapProxy.Instance.GetGridIndex(new Vector2(localX, localY));

        // The difference between the new and the old grid index picks the slice. A single step on
        // x or y requests the center plus the three grids on the side just entered. Any other
        // difference, including (0,0), a diagonal step or a jump, requests only the center grid.
        // For example, old (5,5) and new (5,6) give (0,1), so GetTopGridSlice asks for (5,6),
        // (4,7), (5,7) and (6,7).
        if (curGridIndex - oldGridIndex == new Vector2(0, 1))
        {
            //向上移动，显示上一行一列一列
            GetTopGridSlice(curGridIndex);
        }
        else if (curGridIndex - oldGridIndex == new Vector2(0, -1))
        {
            //向下，显示下一行一列一列
            GetBottomGridSlice(curGridIndex);
        }
        else if (curGridIndex - oldGridIndex == new Vector2(1, 0))
        {
            //向右，显示右一手一列
            GetRightGridSlice(curGridIndex);
        }
        else if (curGridIndex - oldGridIndex == new Vector2(-1, 0))
        {
            //向左，显示左一行一列
            GetLeftGridSlice(curGridIndex);
        }
        else
        {
            //显示全部
            GetWholdGrid(curGridIndex);
        }

        // The index and kingdom are recorded after the request, so later RequestMapDataHandler
        // calls inside the same grid fetch nothing.
        oldGridIndex = curGridIndex;
        oldKid = currentKid;
    }

    void GetTopGridSlice(Vector2 center)
    {
        // Each dictionary holds one grid index under the keys x and y, and the whole list goes to
        // MapProxy.OnGetMapData in one call. The center comes first, then the row above from x-1
        // to x+1.
        var dicList = new List<Dictionary<string, int>>();
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x }, { "y", (int)center.y } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x - 1 }, { "y", (int)center.y + 1 } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x }, { "y", (int)center.y + 1 } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x + 1 }, { "y", (int)center.y + 1 } });
        MapProxy.Instance.OnGetMapData(dicList);
    }

    void GetBottomGridSlice(Vector2 center)
    {
        // Center first, then the row below from x-1 to x+1. For center (5,4) the list is (5,4),
        // (4,3), (5,3), (6,3).
        var dicList = new List<Dictionary<string, int>>();
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x }, { "y", (int)center.y } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x - 1 }, { "y", (int)center.y - 1 } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x }, { "y", (int)center.y - 1 } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x + 1 }, { "y", (int)center.y - 1 } });
        MapProxy.Instance.OnGetMapData(dicList);
    }

    void GetRightGridSlice(Vector2 center)
    {
        // Center first, then the column to the right from y-1 to y+1. For center (6,5) the list is
        // (6,5), (7,4), (7,5), (7,6).
        var dicList = new List<Dictionary<string, int>>();
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x }, { "y", (int)center.y } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x + 1 }, { "y", (int)center.y - 1 } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x + 1 }, { "y", (int)center.y } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x + 1 }, { "y", (int)center.y + 1 } });
        MapProxy.Instance.OnGetMapData(dicList);
    }

    void GetLeftGridSlice(Vector2 center)
    {
        // Center first, then the column to the left from y-1 to y+1. For center (4,5) the list is
        // (4,5), (3,4), (3,5), (3,6).
        var dicList = new List<Dictionary<string, int>>();
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x }, { "y", (int)center.y } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x - 1 }, { "y", (int)center.y - 1 } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x - 1 }, { "y", (int)center.y } });
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x - 1 }, { "y", (int)center.y + 1 } });
        MapProxy.Instance.OnGetMapData(dicList);
    }

    void GetWholdGrid(Vector2 center)
    {
        // Requests only the grid that contains the position, with no neighbors.
        var dicList = new List<Dictionary<string, int>>();
        dicList.Add(new Dictionary<string, int>() { { "x", (int)center.x }, { "y", (int)center.y } });
        MapProxy.Instance.OnGetMapData(dicList);
    }

    /// <summary>
    /// Treats a grid as 10 by 10 cells and returns x min, y min, x max, y max. For example, index
    /// (2,3) gives (20, 30, 30, 40).
    /// </summary>
    Vector4 GetGridBound(Vector2 gridIndex)
    {
        Vector2 leftBottom = new Vector2(gridIndex.x * 10, gridIndex.y * 10);
        return new Vector4(leftBottom.x, leftBottom.y, leftBottom.x + 10, leftBottom.y + 10);
    }

    class LoadData
    {
        public int mapX;
        public int mapY;
        public bool isCenter;
        public Action callback;
    }

    /// <summary>
    /// 更新地图数据
    /// </summary>
    /// <param name="obj"></param>
    void UpdateMapData(INotification obj)
    {
        // Updates are dropped unless the game is in the map scene and the view is active.
        if (MainGame.state != SceneState.MAP || !MapView.gameObject.activeInHierarchy)
        {
            return;
        }

        UpdateMapNotication notification = obj as UpdateMapNotication;
        MapView.UpdateMapData(notification.updateList);

        // Only a single-cell update touches menu state. The resource count refreshes when that
        // cell is a resource with extra info at currentCoord. A monster cell is stored on MapProxy
        // as beAttackMonsterMapCellVO.
        if (notification.updateList.Count == 1)
        {
            MapCellVO vo = notification.updateList[0];
            if (vo.isResource && vo.extraInfo != null && currentCoord.x == vo.localX && currentCoord.y == vo.localY)
            {
                MapView.UpdateResourcesCount(vo);
            }

            if (notification.updateList[0].obj_type == (int)MapTypeConstants.MONSTER)
            {
                MapProxy.Instance.beAttackMonsterMapCellVO = notification.updateList[0];
            }
        }

        // 攻击地块后，显示菜单
        if (currentSearchX != -1 && currentSearchY != -1)
        {
            // A pending search from SearchMap finishes here, on the first map update that follows
            // it. When isShowMenu is false, the cell is only selected and the flag is set back to
            // true.
            if (isShowMenu)
            {
                JumpShowMenu(true);
            }
            else
            {
                JumpShowMenu(false);
                isShowMenu = true;
            }
        }
    }

    void UpdateViewPoint(INotification obj)
    {
        // Uses the same scene and visibility guard as UpdateMapData before the view refreshes.
        if (MainGame.state != SceneState.MAP || !MapView.gameObject.activeInHierarchy)
        {
            return;
        }
        MapView.Refresh();
    }

    void ExploreMapFog(INotification obj)
    {
        ExploreMapFogNotification notification = obj as ExploreMapFogNotification;

        // The reward effect plays only if the hex layer currently holds the cell. The view's
        // Explore runs in every case with the notification's x, y and r, and its callback posts
        // explore_map_fog_ok.
        HexCell cell = MainGame.Instance.map.hexLayer.FindCell(notification.x, notification.y);
        if (null != cell)
        {
            cell.dataLayer.effect.Play(cell, notification.rewards);
        }

        MapView.Explore(notification.x, notification.y, notification.r, () =>
        {
            SendNotification(new DefaultNotication("explore_map_fog_ok"));
        });
    }

    void ClickMarchLine(INotification obj)
    {
        ClickMarchLineNotication notification = obj as ClickMarchLineNotication;
        MarchLine m = notification.marchLine;
        // When the notification has no march line, the line is found through the worker: the first
        // marchLineDic entry whose job_id equals the worker id. If neither gives a line, the
        // method returns.
        if (m == null)
        {
            Worker w = notification.worker;
            Dictionary<long, MarchLine> dic = MapView.hexLayer.marchLine.marchLineDic;
            if (dic != null)
            {
                foreach (var kv in dic)
                {
                    if (w.id == kv.Value.marchline.job_id)
                    {
                        m = kv.Value;
                        break;
                    }
                }
            }
        }

        if (m == null) return;

        // The view starts following the chosen line before the menu is built.
        MapView.hexLayer.StartMarchLine(m);

        //弹出部队菜单
        MenuListItemVO listItemVO = new MenuListItemVO();
        // The menu is typed as a march line. A line heading to a monster first gets a user info
        // item for the line's owner.
        listItemVO.obj = MapTypeConstants.MARCHLINE;
        listItemVO.marchLine = m.marchline;
        MapTypeConstants otherObj = (MapTypeConstants)m.marchline.target_objtype;
        if (otherObj == MapTypeConstants.MONSTER)
        {
            listItemVO.Add(new MenuItemVO(I18n.T("common.userinfo"), string.Empty, "ico_lord_info", () =>
            {
                NetProxy.Instance.OnGetOtherPlayerInfo(m.marchline.player_id);
            }, true, null, "47FDFFFF"));
        }

        // Control items are added only for the player's own line, or for a line that MarchProxy
        // reports as in a rally war.
        bool isSelf = m.marchline.player_id == PlayerProxy.Instance.playerId;
        if (isSelf || MarchProxy.Instance.InRallyWar(m.marchline))
        {
            // rawMarchType keeps the type as received. marchType replaces BACK with
            // last_march_type, so a returning march is judged by the trip it is coming back from.
            // For example, a BACK line whose last type is SPY gets no troop info item.
            MarchSubType rawMarchType = (MarchSubType)m.marchline.march_type;
            MarchSubType marchType = (MarchSubType)m.marchline.march_type;
            if (marchType == MarchSubType.BACK)
            {
                marchType = (MarchSubType)m.marchline.last_march_type;
            }
            // Troop info is left out for spy and transport marches and for lines aimed at a
            // monster.
            if (marchType != MarchSubType.SPY && marchType != MarchSubType.TRANSPORT && otherObj != MapTypeConstants.MONSTER)
            {
                listItemVO.Add(new MenuItemVO(I18n.T("common.troopinfo"), string.Empty, "ico_troop_info", () =>
                {
                    // The popup gets a new MapCellVO that carries the line's troops and the
                    // player's name, not the target cell.
                    MapCellVO mapcell = new MapCellVO();
                    mapcell.extraInfo.troops = m.marchline.troops;
                    mapcell.playerName = PlayerProxy.Instance.Name;

                    // rawMarchType is the type before BACK is swapped. Rally troop lists are fetched
                    // only for outbound rallies, not for a rally that is returning.
                    if (rawMarchType != MarchSubType.BACK && (marchType == MarchSubType.RALLY_ATTACK_SLAVE || marchType == MarchSubType.RALLY_ATTACK_MASTER || marchType == MarchSubType.RALLY_ATTACK_DONE))
                    {

                        NetProxy.Instance.OnGetRallyTroopList(m.marchline.job_id, () =>
                        {
                            GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", mapcell, "popwindow");
                        });
                    }
                    else
                    {
                        GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", mapcell, "popwindow");
                    }
                }, true, null, "47FDFFFF"));
            }

            //加速
            listItemVO.Add(new MenuItemVO(I18n.T("common.speedup"), string.Empty, "ico_marchspeed", () =>
                {
                    // For the four rally types, the worker from the city's march list is replaced
                    // by a new Worker that holds only the job id. For other types, Find returns
                    // null when the city has no march worker with that id.
                    Worker w = CityProxy.Instance.GetWorkers(WorkerType.MARCH).Find(x => x.id == m.marchline.job_id);
                    switch ((MarchSubType)m.marchline.march_type)
                    {
                        case MarchSubType.RALLY_JOIN:
                        case MarchSubType.RALLY_ATTACK_MASTER:
                        case MarchSubType.RALLY_ATTACK_SLAVE:
                        case MarchSubType.RALLY_ATTACK_DONE:
                            w = new Worker();
                            w.id = m.marchline.job_id;
                            break;
                        default:
                            break;
                    }

                    // The speed-up window receives the item ids in this array and worker w.
                    GetAndUseItemData data = new GetAndUseItemData(new int[] { 20101, 20102 }, w);
                    QuickWindow.instance.Show("getanduse_item_content", data);
                    MapView.hexLayer.StopFollowMarchLine();
                }, true, null, "47FDFFFF"));

            // Recall or disband is offered only for lines that start at the player's city, and
            // never for rally startup, join, reside or slave marches. A rally master gets disband
            // behind a confirmation alert; any other type gets recall through the item window.
            if (m.marchline.startX == CityProxy.Instance.City.xCoord && m.marchline.startY == CityProxy.Instance.City.yCoord)
            {
                MarchSubType currentMarchType = (MarchSubType)m.marchline.march_type;
                if (!(currentMarchType == MarchSubType.RALLY_STARTUP
                    || currentMarchType == MarchSubType.RALLY_JOIN
                    || currentMarchType == MarchSubType.RALLY_RESIDE
                    || currentMarchType == MarchSubType.RALLY_ATTACK_SLAVE))
                {

                    if (currentMarchType == MarchSubType.RALLY_ATTACK_MASTER)
                    {
                        listItemVO.Add(new MenuItemVO(I18n.T("common.disband"), string.Empty, "ico_recall", () =>
                        {
                            Worker w = CityProxy.Instance.GetWorkers(WorkerType.MARCH).Find(x => x.id == m.marchline.job_id);
                            // OnMarchCallBack runs only after the player confirms, while
                            // StopFollowMarchLine runs as soon as the item is tapped.
                            GKAlert.Show(I18n.T("alert.notice.cancel.war.rally"), string.Empty, ALERT_LEVEL.NOTICE, 2, I18n.T("common.confirm"), () =>
                            {
                                NetProxy.Instance.OnMarchCallBack(w, 0, 0, 0, () => { });
                            });

                            MapView.hexLayer.StopFollowMarchLine();
                        }, true, null, "47FDFFFF"));
                    }
                    else
                    {
                        //召回
                        listItemVO.Add(new MenuItemVO(I18n.T("common.recall"), string.Empty, "ico_recall", () =>
                        {
                            Worker w = CityProxy.Instance.GetWorkers(WorkerType.MARCH).Find(x => x.id == m.marchline.job_id);
                            GetAndUseItemData data = new GetAndUseItemData(new int[] { 20201 }, w);
                            QuickWindow.instance.Show("getanduse_item_content", data);
                            MapView.hexLayer.StopFollowMarchLine();
                        }, true, null, "47FDFFFF"));
                    }
                }
            }
        }

        // currentCoord is cleared so the next terrain tap is not treated as a second tap on an
        // earlier cell. The menu opens at the line's current position, and its resource type comes
        // from the march line.
        currentCoord = new MapCoord(int.MaxValue - 100, int.MaxValue - 100);
        CircleMenuProxy.Instance.ShowMenu(listItemVO, m.currentPos, getMenuResourceType(m.marchline));
    }

    void ClickTerrainHandler(object sender, EventArgs e)
    {
        HexLayer.UpdateMapEvent evt = e as HexLayer.UpdateMapEvent;
        // Resource count updates for any earlier menu stop before the new menu is built. isClick
        // true lets a center cell show its toast.
        MapView.StopUpdateResourceCount();
        ShowMapMenu(evt.vo, evt.worldPos, true);
    }

    bool IsCenter(int localX, int localY)
    {
        // x and y are parallel lists of seven coordinate pairs, and a cell matches when both its
        // coordinates are equal at the same index. For example, (399, 398) matches index 2, while
        // (398, 398) matches none.
        List<int> x = new List<int> { 399, 398, 399, 400, 400, 400, 399 };
        List<int> y = new List<int> { 399, 399, 398, 398, 399, 400, 400 };
        bool isCenter = false;
        for (int i = 0; i < 7; i++)
        {
            if (localX == x[i] && localY == y[i])
            {
                isCenter = true;
                break;
            }
        }
        return isCenter;
    }

    void ShowMapMenu(MapCellVO vo, Vector3 worldPos, bool isClick = false)
    {
        // Cells in another kingdom get ShowOtherMapMenu. In the player's kingdom, once FTEComplete
        // is set, the first tap on each kind of cell shows an introduction dialog instead of the
        // menu and stores a PlayerPrefs key built from the player id and a suffix; later taps go
        // to the local menu. While FTEComplete is false, the player's kingdom always gets the
        // local menu.
        if (GKGameVO.CurrentKid != GKGameVO.kid)
        {
            ShowOtherMapMenu(vo, worldPos);
        }
        else if (PlayerProxy.Instance.FTEComplete)
        {
            // Fog is checked first, so a fogged cell never reaches the resource, monster or city
            // introductions. Once its key exists, a fogged cell goes straight to the local menu.
            if (vo.IsFog)
            {
                //迷雾 = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_fog"))
                {
                    PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_fog", "1");
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                }
                else
                {
                    ShowLocalMapMenu(vo, worldPos, isClick);
                }
            }
            else if (vo.isResource && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_resource"))
            {
                // 资源  = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_resource", "1");
                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
            }
            else if (vo.isMonster && !vo.IsMapMerchant && !vo.IsFogTower && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_monster"))
            {
                //野怪 = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_monster", "1");
                // The monster introduction excludes merchants and fog towers, which have their own
                // keys further down.
                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
            }
            else if (vo.isCity && vo.playerId != PlayerProxy.Instance.playerId && !vo.IsSameAlliance && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_city"))
            {
                // 城 = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_city", "1");
                // The city introduction appears only for another player's city outside the
                // player's alliance. The player's own city and allied cities fall through to the
                // local menu.
                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
            }
            else if (vo.IsFogTower && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_fogtower"))
            {
                //迷雾塔 = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_fogtower", "1");
                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
            }
            else if (vo.IsMapMerchant && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_merchant"))
            {
                //商人 = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
                PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_merchant", "1");
                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
            }
            else
            {
                // Reached when no introduction applies or its key is already stored.
                ShowLocalMapMenu(vo, worldPos, isClick);
            }
        }
        else
        {
            ShowLocalMapMenu(vo, worldPos, isClick);
        }
    }

    void ShowLocalMapMenu(MapCellVO vo, Vector3 worldPos, bool isClick = false)
    {
        // Following a march line stops first. A tap on the cell already in currentCoord counts as
        // a second tap: once FTEComplete is set it closes the menu and clears currentCoord; before
        // that it does nothing. For example, tapping (120, 80) twice opens the menu and then
        // closes it.
        MapView.hexLayer.StopFollowMarchLine();
        // 点击当前地块时，取消菜单显示
        if (vo.localX == currentCoord.x && vo.localY == currentCoord.y)
        {
            if (PlayerProxy.Instance.FTEComplete)
            {
                currentCoord = new MapCoord(int.MaxValue - 100, int.MaxValue - 100);
                CircleMenuProxy.Instance.HideMenu();

                if (IsCenter(vo.localX, vo.localY) && isClick)
                {
                    ToasterProxy.Instance.ShowToaster(I18n.T("common.comingsoon"), "common_tanhao");
                }
            }
            return;
        }

        // currentCoord is set before the center check, so a second tap on a center cell is handled
        // by the branch above.
        currentCoord = new MapCoord(vo.localX, vo.localY);

        // Center cells never get a menu. A tap shows a coming-soon toast, and a call with isClick
        // false just returns.
        if (IsCenter(vo.localX, vo.localY))
        {
            if (isClick)
            {
                ToasterProxy.Instance.ShowToaster(I18n.T("common.comingsoon"), "common_tanhao");
            }
            return;
        }

        MapCoord city = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
        MapCoord target = new MapCoord(vo.localX, vo.localY);
        List<MapCoord> list = MapVO.FindPath(city, target);
        MarchLineVO path = new MarchLineVO();
        path.startX = list[0].x;
        path.startY = list[0].y;
        path.cornerX = list[1].x;
        path.cornerY = list[1].y;
        path.endX = list[2].x;
        path.endY = list[2].y;
        path.avatar = PlayerProxy.Instance.Avatar;

        // The first title shows the cell's local coordinates; for (120, 80) it reads "X:
        // 120,Y:80".
        MenuListItemVO listItemVO = new MenuListItemVO();
        MapCellVO mapcell = vo;
        listItemVO.titles[0] = string.Format("X: {0},Y:{1}", mapcell.localX, mapcell.localY);
        listItemVO.obj = mapcell.obj_type;

        // Explored cells get items by object type. Resource cells also call OnGetSceneTileInfo,
        // and monster cells call OnGetHeroAttackStreakInfo, before their items are added. Types
        // outside the listed cases add no type-specific items. Unexplored cells get the fog items.
        if (mapcell.IsView)
        {
            // 已探索的区域
            switch ((MapTypeConstants)vo.obj_type)
            {
                case MapTypeConstants.NONE:
                case MapTypeConstants.RESIDE:
                    ShowTile(mapcell, listItemVO);
                    break;
                case MapTypeConstants.FOOD:
                case MapTypeConstants.WOOD:
                case MapTypeConstants.STONE:
                case MapTypeConstants.ORE:
                case MapTypeConstants.GOLD:
                    NetProxy.Instance.OnGetSceneTileInfo(vo.localX, vo.localY, () => { });
                    ShowResources(mapcell, listItemVO);
                    break;
                case MapTypeConstants.CITY:
                    ShowCity(mapcell, listItemVO);
                    break;
                case MapTypeConstants.MONSTER:
                    NetProxy.Instance.OnGetHeroAttackStreakInfo(vo.localX, vo.localY);
                    ShowMonster(mapcell, listItemVO);
                    break;
            }
        }
        else
        {
            ShowFog(mapcell, listItemVO);
        }

        // The bookmark item comes after all the type-specific items.
        AddBookMark(vo, listItemVO);

        CircleMenuProxy.Instance.ShowMenu(listItemVO, worldPos, getMenuResourceType(null, mapcell));
    }

    void ShowOtherMapMenu(MapCellVO mapcell, Vector3 worldPos, bool isClick = false)
    {
        // Cells in another kingdom only get details, teleport and bookmark items. Center cells
        // show the toast whatever isClick is, and get no menu.
        if (IsCenter(mapcell.localX, mapcell.localY))
        {
            ToasterProxy.Instance.ShowToaster(I18n.T("common.comingsoon"), "common_tanhao");
            return;
        }

        MenuListItemVO listItemVO = new MenuListItemVO();
        listItemVO.titles[0] = string.Format("X: {0},Y:{1}", mapcell.localX, mapcell.localY);
        listItemVO.obj = mapcell.obj_type;
        bool showTeleport = false;

        // Fogged cells get details and teleport. Empty and reside cells get teleport, resource and
        // monster cells get details, and cities get only the bookmark.
        if (mapcell.IsFog)
        {
            listItemVO.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
            {
                //详情
                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
            }, true, null, "47FDFFFF"));
            showTeleport = true;            
        }
        else
        {
            switch ((MapTypeConstants)mapcell.obj_type)
            {
                case MapTypeConstants.RESIDE:
                case MapTypeConstants.NONE:
                    showTeleport = true;
                    break;
                case MapTypeConstants.FOOD:
                case MapTypeConstants.WOOD:
                case MapTypeConstants.STONE:
                case MapTypeConstants.ORE:
                case MapTypeConstants.GOLD:
                    listItemVO.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
                    {
                        //详情
                        GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
                    }, true, null, "47FDFFFF"));
                    break;
                case MapTypeConstants.MONSTER:
                    listItemVO.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
                    {
                        //详情
                        GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
                    }, true, null, "47FDFFFF"));
                    break;
            }
        }

        if (showTeleport)
        {
            // The checks run when teleport is tapped. If the player has no item 20003, an alert is
            // shown. Blocked cells refuse. Icy cells need the player to accept a warning first.
            // Any other cell opens the use window with the cell's coordinates and the current
            // kingdom.
            listItemVO.Add(new MenuItemVO(I18n.T("common.teleport"), string.Empty, "ico_relocatecity", () =>
            {
                //传送
                if (ItemProxy.Instance.getPlayerItemVO(20003) == null)
                {
                    GKAlert.Show(I18n.T("alert.notice.server.24025"), string.Empty, ALERT_LEVEL.NOTICE, 2);
                }
                else if (mapcell.IsBlock)
                {
                    GKAlert.Show(I18n.T("alert.notice.not.teleport"), string.Empty, ALERT_LEVEL.NOTICE, 2);
                }
                else if (mapcell.IsIce)
                {
                    GKAlert.Show(I18n.T("alert.warning.relocate.ice"), I18n.T("common.warning"), ALERT_LEVEL.WARNING, 6, I18n.T("common.continue"), () =>
                    {
                        GetAndUseItemData data = new GetAndUseItemData(new int[] { 20003 }, new int[] { mapcell.localX, mapcell.localY, GKGameVO.CurrentKid });
                        QuickWindow.instance.Show("getanduse_item_content", data);
                    }, null, I18n.T("common.cancel"));
                }
                else
                {
                    GetAndUseItemData data = new GetAndUseItemData(new int[] { 20003 }, new int[] { mapcell.localX, mapcell.localY, GKGameVO.CurrentKid });
                    QuickWindow.instance.Show("getanduse_item_content", data);
                }
            }, true, null, "47FDFFFF"));
        }

        AddBookMark(mapcell, listItemVO);
        CircleMenuProxy.Instance.ShowMenu(listItemVO, worldPos, getMenuResourceType(null, mapcell));
    }

    void AddBookMark(MapCellVO vo, MenuListItemVO itemvo)
    {
        // Every cell except the player's own city gets a bookmark item. The dialog data is built
        // when the menu is built: an existing bookmark at these coordinates in the current kingdom
        // picks the icon by its type and has its fields copied; otherwise a new FAVORITE entry
        // with id 0 and a name from MapProxy is prepared.
        if (vo.obj_type != (int)MapTypeConstants.CITY || vo.playerId != PlayerProxy.Instance.playerId)
        {
            BookMarkVO dialogVO = null;
            var bookVO = BookmarkProxy.Instance.GetBookMarkByXY(GKGameVO.CurrentKid, vo.localX, vo.localY);
            string iconName = "ico_bookmark";
            if (bookVO != null)
            {
                switch (bookVO.type)
                {
                    case BookMarkType.FRIEND:
                        iconName = "ico_bookmark_fri";
                        break;
                    case BookMarkType.FAVORITE:
                        iconName = "ico_bookmark_fav";
                        break;
                    case BookMarkType.ENEMIES:
                        iconName = "ico_bookmark_ene";
                        break;
                }
                dialogVO = new BookMarkVO(bookVO.id, bookVO.kingdomId, bookVO.x, bookVO.y, bookVO.name, bookVO.type, true);
            }
            else
            {
                dialogVO = new BookMarkVO(0, GKGameVO.CurrentKid, vo.localX, vo.localY, MapProxy.Instance.getBookmarkName(vo), BookMarkType.FAVORITE, true);
            }
            itemvo.Add(new MenuItemVO(I18n.T("common.bookmark"), string.Empty, iconName, () =>
            {
                GKFrameManager.Instance.Show("add_book_mark_dialog", "add_bookmark", dialogVO, "popsmallwindow");
            }, true, null, "47FDFFFF"));
        }
    }

    Worker FindMarchWorkerByMapCell(MapCellVO mapcell)
    {
        List<Worker> list = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
        // Returns the first march worker whose destination equals the cell's local coordinates, or
        // null if there is none. Workers without march data are skipped.
        var worker = list.Find((w) => { return w.marchWorker != null && w.marchWorker.end_x == mapcell.localX && w.marchWorker.end_y == mapcell.localY; });
        return worker;
    }

    void OnSpy(MapCellVO mapCell)
    {
        // The scout dialog opens only when MarchWorkerFull returns false; otherwise nothing is
        // shown.
        if (!MarchProxy.Instance.MarchWorkerFull())
            GKFrameManager.Instance.Show("scoutviewdialog", "scout_view", mapCell, "popsmallwindow");
    }

    void ShowTile(MapCellVO mapcell, MenuListItemVO itemvo)
    {
        // For occupied tiles, the owner gets troop info, fetched from the server before the popup
        // opens, and a return order for the march that ends there. Another player gets user info,
        // plus spy and attack when outside the alliance. Unoccupied tiles get teleport, the fog
        // tower item and occupy.
        if (mapcell.IsOccupy)
        {
            if (mapcell.playerId == PlayerProxy.Instance.playerId)
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.troopinfo"), string.Empty, "ico_troop_info", () =>
                {
                    NetProxy.Instance.OnGetSceneTileInfo(mapcell.localX, mapcell.localY, () =>
                    {
                        GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", mapcell, "popwindow");
                    });
                }, true, null, "47FDFFFF"));
                itemvo.Add(new MenuItemVO(I18n.T("common.return"), string.Empty, "ico_troopback", () =>
                {
                    // The worker is looked up when Return is tapped, so the lookup uses the
                    // marches that exist at that moment.
                    Worker w = FindMarchWorkerByMapCell(mapcell);
                    NetProxy.Instance.OnMarchCallBack(w, 0, 0, 0, null);
                }, true, null, "47FDFFFF"));
            }
            else
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.userinfo"), string.Empty, "ico_lord_info", () =>
                {
                    NetProxy.Instance.OnGetOtherPlayerInfo(mapcell.playerId);
                }, true, null, "47FDFFFF"));
                if (!mapcell.IsSameAlliance)
                {
                    itemvo.Add(new MenuItemVO(I18n.T("common.spy"), string.Empty, "ico_scout", () =>
                    {
                        OnSpy(mapcell);
                    }, true, null, "47FDFFFF"));
                    itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () =>
                    {
                        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new MarchVO(MarchSubType.ATTACK, mapcell), "popbigwindow");
                    }, true, null, "47FDFFFF"));
                }
            }
        }
        else
        {
            SoundManager.Instance.PlaySound("sfx_tile");
            itemvo.Add(new MenuItemVO(I18n.T("common.teleport"), string.Empty, "ico_relocatecity", () =>
            {
                MapProxy.Instance.RelocateCityRules(mapcell);
            }, true, null, "47FDFFFF"));
            AddMapTowerMenuItem(itemvo, mapcell);
            itemvo.Add(new MenuItemVO(I18n.T("common.occupy"), string.Empty, "ico_occpy", () =>
            {
                // Blocked or icy tiles refuse occupation when the item is tapped. Other tiles open
                // troop selection with an ATTACK march through MarchToResOrReside.
                if (mapcell.IsBlock || mapcell.IsIce)
                {
                    GKAlert.Show(I18n.T("alert.notice.not.occupy"), string.Empty, ALERT_LEVEL.NOTICE, 2);
                }
                else
                {
                    MarchToResOrReside(mapcell);
                }
            }, true, null, "47FDFFFF"));
        }
    }

    void MarchToResOrReside(MapCellVO mapcell)
    {
        // Opens troop selection with an ATTACK march for the cell, but only when MarchWorkerFull
        // returns false.
        if (!MarchProxy.Instance.MarchWorkerFull())
            GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new MarchVO(MarchSubType.ATTACK, mapcell), "popbigwindow");
    }

    void ShowResources(MapCellVO mapcell, MenuListItemVO itemvo)
    {
        // The second title starts at "0". UpdateMapData refreshes the count through
        // UpdateResourcesCount when this cell's single-cell update arrives while its menu is open.
        itemvo.titles[1] = "0";
        if (mapcell.IsOccupy)
        {
            if (mapcell.playerId == PlayerProxy.Instance.playerId)
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
                {
                    // Without troop data, tile info is fetched first and the details dialog opens
                    // afterwards. With troops, the gather info popup opens at once.
                    if (mapcell.extraInfo.troops == null)
                    {
                        NetProxy.Instance.OnGetSceneTileInfo(mapcell.localX, mapcell.localY, () =>
                        {
                            GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "popwindow");
                        });
                    }
                    else
                    {
                        GKFrameManager.Instance.Show("mapgatherinfo", "map_gather_info", mapcell, "popwindow");
                    }

                }, true, null, "47FDFFFF"));
                itemvo.Add(new MenuItemVO(I18n.T("common.return"), string.Empty, "ico_troopback", () =>
                {
                    Worker w = FindMarchWorkerByMapCell(mapcell);
                    NetProxy.Instance.OnMarchCallBack(w, 0, 0, 0, null);
                }, true, null, "47FDFFFF"));
            }
            else
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.userinfo"), string.Empty, "ico_lord_info", () =>
                {
                    NetProxy.Instance.OnGetOtherPlayerInfo(mapcell.playerId);
                }, true, null, "47FDFFFF"));
                if (!mapcell.IsSameAlliance)
                {
                    itemvo.Add(new MenuItemVO(I18n.T("common.spy"), string.Empty, "ico_scout", () =>
                    {
                        // Spy and attack on another player's resource cell first pass
                        // CanGathering, which shows an alert when the resource type is locked.
                        if (CanGathering(mapcell))
                            OnSpy(mapcell);
                    }, true, null, "47FDFFFF"));
                    itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () =>
                    {
                        if (CanGathering(mapcell))
                            GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new MarchVO(MarchSubType.ATTACK, mapcell), "popbigwindow");
                    }, true, null, "47FDFFFF"));
                }
            }
        }
        else
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
            {
                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
            }, true, null, "47FDFFFF"));
            itemvo.Add(new MenuItemVO(I18n.T("common.occupy"), string.Empty, "ico_occpy", () =>
            {
                if (CanGathering(mapcell))
                    MarchToResOrReside(mapcell);
            }, true, null, "47FDFFFF"));
        }
    }

    bool CanGathering(MapCellVO mapcell)
    {
        // Food and wood always pass. Stone, ore and gold depend on CityProxy.IsResDisplay. For
        // stone and ore, the unlock level from the gathering config is handed to the alert text as
        // "level". Only one branch can run, because the type has a single value.
        bool unlocked = true;
        MapTypeConstants type = (MapTypeConstants)mapcell.obj_type;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        if (type == MapTypeConstants.STONE)
        {
            unlocked = CityProxy.Instance.IsResDisplay(ResourceConstants.STONE);
            dic["level"] = GDSManager.Instance.gatheringResource[ResourceConstants.STONE].UNLOCK_LEVEL;
        }
        if (type == MapTypeConstants.ORE)
        {
            unlocked = CityProxy.Instance.IsResDisplay(ResourceConstants.ORE);
            dic["level"] = GDSManager.Instance.gatheringResource[ResourceConstants.ORE].UNLOCK_LEVEL;
        }
        if (type == MapTypeConstants.GOLD)
        {
            unlocked = CityProxy.Instance.IsResDisplay(ResourceConstants.GOLD);
        }
        if (!unlocked)
        {
            GKAlert.Show(I18n.T("alert.notice.mapres.unlock", dic), string.Empty, ALERT_LEVEL.NOTICE, 2);
        }

        return unlocked;
    }

    void ShowFog(MapCellVO mapcell, MenuListItemVO itemvo)
    {
        // Teleport and fog tower items appear only for an empty, unblocked fogged cell once
        // FTEComplete is set. Details and explore are always added, and the order is details,
        // teleport, explore, fog tower.
        bool showExplore = mapcell.IsEmpty && !mapcell.IsBlock && PlayerProxy.Instance.FTEComplete;
        itemvo.x = mapcell.localX;
        itemvo.y = mapcell.localY;

        //详情
        itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
        {
            GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
        }, true, null, "47FDFFFF"));

        //传送
        if (showExplore)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.teleport"), string.Empty, "ico_relocatecity", () =>
            {
                MapProxy.Instance.RelocateCityRules(mapcell);
            }, true, null, "47FDFFFF"));
        }
        
        //探索
        itemvo.Add(new MenuItemVO(I18n.T("common.explore"), MapFogProxy.Instance.GetExploreDesc(mapcell.localX, mapcell.localY), "ico_mapexploer", () =>
        {
            // When MapFogProxy.OpenEPDialog and FTEComplete are both true, exploring opens the
            // explore view. Otherwise the request goes straight to MapFogProxy.Explore.
            if (MapFogProxy.Instance.OpenEPDialog && PlayerProxy.Instance.FTEComplete)
            {
                GKFrameManager.Instance.Show("exploreviewdialog", "explore_view", mapcell, "popsmallwindow");
            }
            else
            {
                MapFogProxy.Instance.Explore(mapcell.localX, mapcell.localY);
            }
        }, true, (ico) =>
        {
            // This is the only item in this file that passes an icon callback; the icon goes to
            // MapFogProxy.ProcessIco.
            MapFogProxy.Instance.ProcessIco(ico);

        }, "ffffff"));


        if (showExplore)
        {
            //迷雾塔
            AddMapTowerMenuItem(itemvo, mapcell);
        }
    }

    void ShowCity(MapCellVO mapcell, MenuListItemVO itemvo)
    {
        // The player's own city gets details, which shows the player's info, and enter city, which
        // switches scene. Other cities start with user info. Allies then get reinforce and
        // resource help; others get spy, attack and, when the player has an alliance, declare war.
        if (mapcell.playerId == PlayerProxy.Instance.playerId)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_lord_info", () =>
            {
                ApiPlayerInfoVO playerinfo = PlayerProxy.Instance.getApiPlayerInfoVO();
                GKFrameManager.Instance.Show("playerinfoview_dialog", "player_info_view", playerinfo, "popbigwindow");
            }, true, null, "47FDFFFF"));
            itemvo.Add(new MenuItemVO(I18n.T("common.entercity"), string.Empty, "ico_goto_city2", () =>
            {
                SceneProxy.Instance.ChangeScene(SceneState.CITY);
            }, true, null, "47FDFFFF"));
        }
        else
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.userinfo"), string.Empty, "ico_lord_info", () =>
            {
                NetProxy.Instance.OnGetOtherPlayerInfo(mapcell.playerId);
            }, true, null, "47FDFFFF"));

            if (mapcell.IsSameAlliance)
            {
                // The march is fetched once, when the menu is built, and both item callbacks
                // capture it. A sub_type of 11 gives a view item with that march's troops.
                // Otherwise the reinforce item shows an alert when sub_type is 3, and reinforces
                // only when MarchWorkerFull returns false.
                Worker march = MarchProxy.Instance.GetReinforceMarch(mapcell.obj_id);
                if (march != null && march.sub_type == 11)
                {
                    itemvo.Add(new MenuItemVO(I18n.T("common.viewreinforce"), string.Empty, "ico_reinforce", () =>
                    {
                        MapCellVO vo = new MapCellVO();
                        vo.extraInfo.troops = march.marchWorker.troops;
                        vo.playerName = mapcell.playerName;
                        GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", vo, "popwindow");
                    }, true, null, "47FDFFFF"));
                }
                else
                {
                    itemvo.Add(new MenuItemVO(I18n.T("common.reinforce"), string.Empty, "ico_reinforce", () =>
                    {
                        if (march != null && march.sub_type == 3)
                        {
                            GKAlert.Show(I18n.T("march.reinforce.havemarch"), string.Empty, ALERT_LEVEL.NOTICE, 2);
                        }
                        else
                        {
                            if (!MarchProxy.Instance.MarchWorkerFull())
                            {
                                AllianceProxy.Instance.ReinforcePlayer(mapcell.playerId);
                            }
                        }
                    }, true, null, "47FDFFFF"));
                }

                itemvo.Add(new MenuItemVO(I18n.T("common.resourcehelp"), string.Empty, "ico_resourcehelp", () =>
                {
                    // Resource help needs a market building in the player's city; without one, a
                    // warning is shown instead of the market.
                    bool findMarket = CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.MARKET);
                    if (findMarket)
                    {
                        if (!MarchProxy.Instance.MarchWorkerFull())
                        {
                            AllianceProxy.Instance.OpenMarket(mapcell.playerId, mapcell.playerName);
                        }
                    }
                    else
                    {
                        GKAlert.Show(I18n.T("alert.warning.no.market"), I18n.T("common.warning"), ALERT_LEVEL.NOTICE, 2);
                    }
                }, true, null, "47FDFFFF"));
            }
            else
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.spy"), string.Empty, "ico_scout", () =>
                {
                    OnSpy(mapcell);
                }, true, null, "47FDFFFF"));
                // Declare war is added only when the player's allianceID is above 0.
                if (PlayerProxy.Instance.allianceID > 0)
                {
                    itemvo.Add(new MenuItemVO(I18n.T("common.declarewar"), string.Empty, "ico_declare_war", () =>
                    {
                        bool findHallOfWar = CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.HALLOFWAR);
                        if (findHallOfWar)
                        {
                            // Declaring war needs the hall of war building, and the target must
                            // be in an alliance or be level 15 or higher.
                            if (mapcell.HaveAlliance || mapcell.level >= 15)
                            {
                                if (!MarchProxy.Instance.MarchWorkerFull())
                                {
                                    GKFrameManager.Instance.Show("alliancewarrally_confirm", "alliancewarrally_confirm", mapcell, "popsmallwindow");
                                }
                            }
                            else
                            {
                                GKAlert.Show(I18n.T("alert.notice.rallycondition"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2);
                            }
                        }
                        else
                        {
                            GKAlert.Show(I18n.T("alert.notice.nohallofwar"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2);
                        }
                    }, true, null, "47FDFFFF"));
                }

                itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () =>
                {
                    GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new MarchVO(MarchSubType.ATTACK, mapcell), "popbigwindow");
                }, true, null, "47FDFFFF"));
            }
        }
    }

    void ShowMonster(MapCellVO mapcell, MenuListItemVO itemvo)
    {
        // Merchants get a gift request. Other monsters get attack, unless they are the player's
        // own tower or belong to the same alliance, in which case only details remain.
        SoundManager.Instance.PlaySound("sfx_monster");

        itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
        {
            GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
        }, true, null, "47FDFFFF"));

        if (mapcell.IsMapMerchant)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.requestgift"), string.Empty, "ico_request_gift", () =>
            {
                // A closed merchant shows an alert. An open merchant loads its item list, and the
                // market dialog opens once the list arrives.
                if (mapcell.merchant.status == MapMerchantStatus.CLOSE)
                {
                    GKAlert.Show(I18n.T("common.merchant.hasClosed"), string.Empty, ALERT_LEVEL.NOTICE, 2);
                }
                else
                {
                    MapMerchantProxy.Instance.GetMerchantItemList(mapcell, () =>
                        {
                            GKFrameManager.Instance.Show("map_market_dialog", "map_market_content", null, "popbigtabwindow");
                        });
                }
            }, true, null, "47FDFFFF"));
        }
        else if (!mapcell.isSelfTower && !mapcell.IsSameAlliance)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () =>
            {
                GKFrameManager.Instance.Show("attackmonsterview_dialog", "attackmonsterview_content", mapcell, "popbigwindow");
            }, true, null, "47FDFFFF"));
        }
    }

    void UpdateMapMonster(INotification obj)
    {
        MapView.hexLayer.UpdateMapMonster();
    }

    void LoadMapStart(INotification obj)
    {
        // Marks the layer as loading and shows the chrome's loading indicator; LoadMapEnd clears
        // both.
        MapView.hexLayer.isMapLoading = true;
        MainGame.Instance.chrome.ShowMapLoading(true);
    }

    void LoadMapEnd(INotification obj)
    {
        MapView.hexLayer.isMapLoading = false;
        MainGame.Instance.chrome.ShowMapLoading(false);
    }

    void UpdateMarchLine(INotification obj)
    {

        // Copies the values of MapProxy's march line library into a new list, so the view gets a
        // list that is separate from the dictionary.
        List<MarchLineVO> marchList = new List<MarchLineVO>(MapProxy.Instance.marchLineLib.Values);

        MapView.hexLayer.UpdateMarch(marchList);

    }

    void EndMarchLine(INotification obj)
    {
        UpdateMarchLineNotication notification = obj as UpdateMarchLineNotication;

        //判断是否是当前选中的行军线
        MarchLineVO m = notification.marchLine;
        // A finished line is removed and the view refreshed; a notification without a line is
        // ignored.
        if (m != null)
        {
            MapView.hexLayer.RemoveMarch(m);
            MapView.Refresh();
        }
    }

    void AttackMonsterHandler(int startX, int startY, int x, int y, int state)
    {
        // Raised by the march line layer. The start coordinates and state go to the target cell
        // only if the hex layer currently holds it.
        HexCell cell = MapView.hexLayer.FindCell(x, y);
        if (cell != null)
        {
            cell.SetMonsterState(startX, startY, state);
        }
    }

    void AddMapTowerMenuItem(MenuListItemVO itemvo, MapCellVO mapcell)
    {
        // The buff value is cast to int, so for example 2.7 becomes 2. A result above 0 becomes
        // showTower, passed where other items pass true. The count, ice and fire checks run when
        // the item is tapped, using the MaxCount captured here.
        int MaxCount = (int)PropertyProxy.Instance.GetBuff1(PropertyConstants.FOG_TOWER_NUMBER);
        bool showTower = MaxCount > 0 ? true : false;
        itemvo.Add(new MenuItemVO(I18n.T("common.fogtower"), MapFogProxy.Instance.GetTowerCountDesc, "ico_maptower", () =>
        {
            if (MaxCount <= 0)
            {
                //囧  没有该建筑，弹出其他
                ToasterProxy.Instance.ShowToaster(I18n.T("toaster.fogtower.unlock"), "common_tanhao");
            }
            else if (mapcell.IsIce || mapcell.IsFire)
            {
                GKAlert.Show(I18n.T("alert.notice.not.occupy"), string.Empty, ALERT_LEVEL.NOTICE, 2);
            }
            else
            {
                // The build dialog receives the cell's local coordinates as a two-element array.
                GKFrameManager.Instance.Show("build_fog_tower_dialog","build_fog_tower_content" ,new int[]{mapcell.localX,mapcell.localY},"popwindow");
            }
        }, showTower, null, "47FDFFFF"));
    }

    /// <summary>
    /// Local coordinates of the cell whose menu is open. The far value int.MaxValue - 100 is the
    /// cleared state. ShowLocalMapMenu compares taps against this field, and UpdateMapData uses it
    /// to match resource updates.
    /// </summary>
    MapCoord currentCoord = new MapCoord(int.MaxValue - 100, int.MaxValue - 100);

    /// <summary>
    /// Kingdom id of the current request and of the last completed load; -1 means none since the
    /// last reset.
    /// </summary>
    int currentKid = -1;
    int oldKid = -1;
    LoadData curLoadData = new LoadData();

    public CityVO CityVO
    {
        get { return CityProxy.Instance.City; }
    }

    /// <summary>
    /// The view component cast to Map. The as cast yields null for any other type, and HideMap
    /// checks for that case.
    /// </summary>
    Map MapView
    {
        get { return ViewComponent as Map; }
    }

    #region 跳转行军线逻辑

    /// <summary>
    /// Pending search target set by ShowMap and SearchMap and consumed by JumpShowMenu, with -1
    /// meaning none. isShowMenu tells whether that search should open the menu.
    /// </summary>
    int currentSearchX = -1;
    int currentSearchY = -1;
    bool isShowMenu = true;

    #endregion

    // 0 自己 1 同盟 2 其他
    int getMenuResourceType(MarchLineVO marchline = null, MapCellVO mapcell = null)
    {
        // The result starts at 2. A march line owned by the player gives 0, and one from the
        // alliance gives 1. The cell is checked afterwards and, when it is self-occupied or
        // allied, overrides the line's result. With neither argument the result stays 2.
        int menuResType = 2;
        if (marchline != null)
        {
            if (marchline.self)
            {
                menuResType = MENU_RESOURCE_TYPE_ME;
            }
            else if (marchline.isSameAlliance)
            {
                menuResType = MENU_RESOURCE_TYPE_SAMEALLIANCE;
            }
        }
        if (mapcell != null)
        {
            if (mapcell.IsBySelfOccupy)
            {
                menuResType = MENU_RESOURCE_TYPE_ME;
            }
            else if (mapcell.IsSameAlliance)
            {
                menuResType = MENU_RESOURCE_TYPE_SAMEALLIANCE;
            }
        }

        return menuResType;
    }
}
