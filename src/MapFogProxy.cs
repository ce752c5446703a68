/*
 * Keeps the player's fog view points and exploration points for the world map. View points come
 * from server lists (SeedViewPoints, UpdateViewPoint) and from the player's own marches
 * (SeedViewPoint(Worker)). IsInViewPoint also adds the castle's point lazily, and most changes end
 * in an "update_view_point" notification. IsView combines view-point radii, march targets, a
 * kingdom check and a fixed area around (399, 399). Exploration points regenerate from server
 * time: UpdateExploerPoint sets the base time, UpdatePoint accrues the fraction since then, and
 * CurrentPoint and LeftTime read it.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;
using SELSAVIO.I18N;
using SELSAVIO.Hex;
using WelveLia;

public class MapFogProxy : Proxy
{

    public const string NAME = "MapFogProxy";

    private const string OP_ADD = "add";
    private const string OP_DEL = "del";
    private const string OP_UPD = "upd";

    /// <summary>
    /// Looks up the proxy registered under NAME; the as-cast yields null for an object of another
    /// type.
    /// </summary>
    public static MapFogProxy Instance
    {
        get{
            return Facade.Instance.RetrieveProxy(NAME) as MapFogProxy;
        }
    }

    public MapFogProxy() : base(NAME)
    {
    }

    #region  处理迷雾僵尸探索增加值

    /// <summary>
    /// Fractional points regenerated since last_update_time; CurrentPoint floors it and adds the
    /// server-held count.
    /// </summary>
    private float _currentPoint;
    /// <summary>
    /// Server time from which regeneration is measured; only UpdateExploerPoint assigns it.
    /// </summary>
    private int last_update_time;

    public void InitViewpoints()
    {
        NetProxy.Instance.InitViewPoints();
        this.UpdateExploerPoint();
    }



    #endregion

    #region 处理视野以及地图中的视野信息

    private List<MapViewPoint> viewpoints = new List<MapViewPoint>();

    /// <summary>
    /// Upserts by (x, y, type). A matching entry is replaced by a fresh MapViewPoint, which also
    /// resets processExpired, and any other entry is appended. A point on the same cell with
    /// another type is kept alongside. One notification covers the whole batch when sendNoti is
    /// set.
    /// </summary>
    public void SeedViewPoints(List<GKServer.ApiMapViewPoint> views, bool sendNoti = true)
    {
        foreach (var view in views)
        {
            int pos = viewpoints.FindIndex((MapViewPoint v) =>
            {
                return v.x == view.x && v.y == view.y && (int)v.type == view.type;
            });
            var viewPoint = new MapViewPoint(view);
            if (pos >= 0)
            {
                viewpoints[pos] = viewPoint;
            }
            else
            {
                viewpoints.Add(viewPoint);
            }
        }
        if (sendNoti)
        {
            this.SendNotification(new DefaultNotication("update_view_point"));
        }
        
    }
    public void SeedViewPoint(GKServer.ApiMapViewPoint view, bool sendNoti = true)
    {
        this.SeedViewPoints(new List<GKServer.ApiMapViewPoint>(){ view }, sendNoti);
    }
    /// <summary>
    /// Moves the player's own castle point to the city's current coordinates; IsInViewPoint ignores
    /// an own castle point left elsewhere.
    /// </summary>
    public void UpdateCityPoint()
    {
        var vp = viewpoints.Find((MapViewPoint v) => {
            return v.type == MapViewPointType.CASTLE && v.isMyself;
        });
        vp.x = CityProxy.Instance.City.xCoord;
        vp.y = CityProxy.Instance.City.yCoord;
        this.SendNotification(new DefaultNotication("update_view_point"));
    }
    /// <summary>
    /// Mirrors the player's unfinished marches into view points. A GATHER or RESIDE march adds a
    /// type 4 point at its destination, using the level 1 "Troops" radius and the worker's end time
    /// as expiry. A BACK march whose last type was GATHER or RESIDE removes every point at its
    /// start coordinates. Finished workers, missing march data or an empty view config change
    /// nothing.
    /// </summary>
    public void SeedViewPoint(Worker worker)
    {
        if (GDSManager.Instance.viewPointsGDS != null && GDSManager.Instance.viewPointsGDS.Count > 0 && worker.marchWorker != null)
        {
            MarchSubType curType = (MarchSubType)worker.marchWorker.march_type;
            MarchSubType lastType = (MarchSubType)worker.marchWorker.last_march_type;
            if (!worker.IsFinish)
            {
                if (curType == MarchSubType.GATHER || curType == MarchSubType.RESIDE)
                {
                    ApiMapViewPoint view = new ApiMapViewPoint();
                    view.x = worker.marchWorker.end_x;
                    view.y = worker.marchWorker.end_y;
                    view.radius = GDSManager.Instance.viewPointsGDS.Find((ViewConfigGDS v) => { return v.TYPE == "Troops" && v.LEVEL == 1; }).VIEW;
                    view.player_id = PlayerProxy.Instance.playerId;
                    view.type = 4;
                    view.end_time = worker.end_time;
                    this.SeedViewPoint(view, true);
                }
                if(curType == MarchSubType.BACK)
                {
                    if(lastType == MarchSubType.GATHER || lastType == MarchSubType.RESIDE)
                    {
                        int x = worker.marchWorker.start_x;
                        int y = worker.marchWorker.start_y;
                        this.RemoveViewPoint(x, y, true);
                    }
                }
            }

        }

    }

    /// <summary>
    /// Removes every view point on the cell, whatever its type or owner.
    /// </summary>
    public void RemoveViewPoint(int x, int y, bool sendNoti = true)
    {
        this.viewpoints.RemoveAll((MapViewPoint v) => { return v.x == x && v.y == y; });
        if (sendNoti)
        {
            this.SendNotification(new DefaultNotication("update_view_point"));
        }
    }

    /// <summary>
    /// Entries with op "add" or "upd" are upserted and "del" entries removed, neither with its own
    /// notification. A single notification follows at the end, and entries with any other op are
    /// ignored.
    /// </summary>
    public void UpdateViewPoint(List<GKServer.ApiMapViewPoint> views)
    {
        // update views
        // del views
        List<GKServer.ApiMapViewPoint> updateViews = views.FindAll((GKServer.ApiMapViewPoint v) => {
            return v.op == OP_ADD || v.op == OP_UPD;
        });
        List<GKServer.ApiMapViewPoint> delViews = views.FindAll((GKServer.ApiMapViewPoint v) => {
            return v.op == OP_DEL;
        });

        this.SeedViewPoints(updateViews, false);
        foreach (var view in delViews)
        {
            this.RemoveViewPoint(view.x, view.y, false);
        }
        this.SendNotification(new DefaultNotication("update_view_point"));
    }

    /// <summary>
    /// Starts a new regeneration window: the fraction is cleared, and a base time of 0 becomes the
    /// current server time so elapsed time starts at zero.
    /// </summary>
    public void UpdateExploerPoint()
    {
        this.last_update_time = PlayerProxy.Instance.playerVO.last_view_update_time;
        this._currentPoint = 0f;
        if (this.last_update_time == 0)
        {
            this.last_update_time = Settings.ServerTime;
        }
    }
    /// <summary>
    /// 当前改坐标是否在视野范围内
    /// </summary>
    /// <returns><c>true</c> if the specified cell is in view; otherwise, <c>false</c>.</returns>
    /// <param name="vo">Map cell.</param>
    public bool IsView(MapCellVO vo)
    {
        // && binds tighter than ||, so the kingdom check applies only to view points and march
        // targets. A cell inside the (399, 399) area counts as visible on any kingdom.
        return ((this.IsInViewPoint(vo.localX, vo.localY)) || this.IsMarchTarget(vo.localX, vo.localY)) && this.IsSameServer(vo.worldx, vo.worldy) || this.IsLevel5ResBound(vo.localX, vo.localY);
    }

    /// <summary>
    /// </summary>
    /// <returns><c>true</c> if this instance is level5 res bound the specified localX localY; otherwise, <c>false</c>.</returns>
    public bool IsLevel5ResBound(int localX, int localY)
    {
        return this.IsInViewPoint(399, 399, localX, localY, 20);
    }

    private bool IsSameServer(int worldX, int worldY)
    {
        var kid = ServerProxy.Instance.GetKingDomByWorldCoord(new MapCoord(worldX, worldY));
        return (GKGameVO.kid == kid);
    }

    /// <summary>
    /// Before testing, makes sure a point exists at the city's coordinates. If no point of any type
    /// sits there, a castle point is added with the castle-level radius from config, or radius 0
    /// before FTEComplete. The scan then skips own castle points at other coordinates and expired
    /// non-castle points, and stops at the first point whose radius covers the cell.
    /// </summary>
    public bool IsInViewPoint(int localX, int localY)
    {
        bool flag = false;

        var castle = viewpoints.Find((MapViewPoint v) => {
            return v.x == CityProxy.Instance.City.xCoord && v.y == CityProxy.Instance.City.yCoord;
        });
        if (castle == null)
        {
            MapViewPoint vp = new MapViewPoint();
            int level = CityProxy.Instance.City.getCastleBuilding().level;
            vp.playerId = PlayerProxy.Instance.playerId;
            vp.x = CityProxy.Instance.City.xCoord;
            vp.y = CityProxy.Instance.City.yCoord;
            vp.type = MapViewPointType.CASTLE;
            if (PlayerProxy.Instance.FTEComplete)
            {
                // The castle level is read only when this point is created; later radius changes
                // go through UpdateCityViewPointRadius.
                vp.r = GDSManager.Instance.viewPointsGDS.Find((ViewConfigGDS v) => { return v.TYPE == "Castle" && v.LEVEL == level; }).VIEW;
            }
            else
            {
                vp.r = 0;
            }
            viewpoints.Add(vp);
        }
        foreach (MapViewPoint v in viewpoints)
        {
            if (v.type == MapViewPointType.CASTLE)
            {
                // An own castle point away from the city's current coordinates is ignored; castle
                // points of other players count wherever they stand.
                if (v.x != CityProxy.Instance.City.xCoord || v.y != CityProxy.Instance.City.yCoord)
                {
                    if (v.isMyself)
                    {
                        continue;
                    }
                }
            }
            if (v.IsExpired && v.type != MapViewPointType.CASTLE)
            {
                continue;
            }
            if (IsInViewPoint(v.x, v.y, localX, localY, v.r))
            {
                flag = true;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// A cell counts when it is the target of one of the player's own march lines. For a BACK line
    /// the start is tested instead of the end, e.g. a BACK line from (10, 12) to (40, 40) marks
    /// (10, 12).
    /// </summary>
    public bool IsMarchTarget(int localX, int localY)
    {
        bool flag = false;
        foreach (var lineVO in MapProxy.Instance.marchLineLib)
        {
            if (lineVO.Value.self)
            {
                MarchSubType mmt = (MarchSubType)(lineVO.Value.march_type);
                int endX = mmt == MarchSubType.BACK ? lineVO.Value.startX : lineVO.Value.endX;
                int endY = mmt == MarchSubType.BACK ? lineVO.Value.startY : lineVO.Value.endY;
                if (endX == localX && endY == localY)
                {
                    flag = true;
                    break;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Fills the "cpoint" and "npoint" placeholders with the current points and the cost to reach
    /// the cell.
    /// </summary>
    public string GetExploreDesc(int localX, int localY)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary["cpoint"] = this.CurrentPoint;
        dictionary["npoint"] = this.NeedPoint(localX, localY);
        return I18n.T("mapres.fog.explorepoint", dictionary);
    }

    public int CurrentPoint
    {
        // E.g. a fraction of 3.7 plus 10 server points gives 13, and the sum never exceeds
        // MaxPoint.
        get { return Mathf.Min(Mathf.FloorToInt(_currentPoint) + PlayerProxy.Instance.playerVO.currentViewPoint, MaxPoint); }
    }

    public int MaxPoint
    {
        get { return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.EXPLORE_POINTS_MAX]); }
    }

    /// <summary>
    /// Recomputes the fraction from scratch as rate times seconds since last_update_time rather
    /// than adding to it. E.g. a rate of 0.1 over 35 seconds gives 3.5, which CurrentPoint counts
    /// as 3. Nothing changes once the cap is reached.
    /// </summary>
    public void UpdatePoint()
    {
        if (this.CurrentPoint >= this.MaxPoint)
        {
            return;
        }
        this._currentPoint = System.Convert.ToSingle(GDSManager.Instance.gameconfigGDS[GameConfigGDS.EXPLORE_POINTS_RECOVERY_PER_SECOUND]) * (Settings.ServerTime - this.last_update_time);
        this.SendNotification(new DefaultNotication("update_mapexplore_point"));
    }

    public int LeftTime
    {
        get
        {
            // Server time at which the server-held points reach MaxPoint, minus now. E.g. max 100,
            // 40 held and a rate of 0.5 give 120 seconds after last_update_time; the result turns
            // negative once that moment has passed.
            int value = this.last_update_time + Mathf.CeilToInt((this.MaxPoint - PlayerProxy.Instance.playerVO.currentViewPoint) * 1f / System.Convert.ToSingle(GDSManager.Instance.gameconfigGDS[GameConfigGDS.EXPLORE_POINTS_RECOVERY_PER_SECOUND]));
            return value - Settings.ServerTime;
        }
    }

    /// <summary>
    /// Sends one "update_view_point" notification per newly expired view point and flags it. It
    /// then drops every flagged point, so an expired point is announced and removed in the same
    /// call.
    /// </summary>
    public void UpdateExplorePoint()
    {
        foreach (var v in viewpoints)
        {
            if (v.IsExpired && !v.processExpired)
            {
                this.SendNotification(new DefaultNotication("update_view_point"));
                v.processExpired = true;
            }
        }
        viewpoints.RemoveAll((MapViewPoint v) => { 
            bool processed = true;
            return v.processExpired == processed; });

    }

    public void ProcessIco(UISprite ico)
    {
        float precent = this.CurrentPoint * 1f / this.MaxPoint;
        ico.fillAmount = precent;
    }

    /// <summary>
    /// Cost grows linearly with MapCoord distance from the city, e.g. distance 7 at 10 points per
    /// tile needs 70.
    /// </summary>
    public int NeedPoint(int localX, int localY)
    {
        int cityX = CityProxy.Instance.City.xCoord;
        int cityY = CityProxy.Instance.City.yCoord;
        int dis = new MapCoord(localX, localY).Distance(new MapCoord(cityX, cityY));
        return dis * System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.EXPLORE_POINTS_COST_PER_TILE]);
    }

    public void Explore(int localX, int localY)
    {
        NetProxy.Instance.Explore(localX, localY);
    }

    public List<MapViewPoint> GetViewPointByType(MapViewPointType type)
    {
        return this.viewpoints.FindAll((MapViewPoint v) => { return v.type == type; });
    }

    /// <summary>
    /// Returns the live list itself, so callers see and can change the proxy's points.
    /// </summary>
    public List<MapViewPoint> GetAllViewPoints { get { return this.viewpoints; } }

    /// <summary>
    /// Expects a castle point at the city's coordinates, such as the one IsInViewPoint adds.
    /// </summary>
    public void UpdateCityViewPointRadius(int r)
    {
        var cityX = CityProxy.Instance.City.xCoord;
        var cityY = CityProxy.Instance.City.yCoord;
        viewpoints.Find((MapViewPoint v) => { return v.x == cityX && v.y == cityY && v.type == MapViewPointType.CASTLE; }).r = r;
    }

    /// <summary>
    /// Alpha fades with hex distance from the castle: 0 within 5 cells, 0.85 within 10, 0.95 within
    /// 20, and 1 beyond. Cells inside radius 20 but not radius 19 are painted red instead,
    /// outlining the edge.
    /// </summary>
    public Color GetFogColor(int localX, int localY)
    {
        int basemax = 20;
        int middlemax = basemax / 2;
        int basemin = basemax / 4;

        Color color = new Color(1f, 1f, 1f, 1f);
        var castleX = CityProxy.Instance.City.xCoord;
        var castleY = CityProxy.Instance.City.yCoord;
        if (this.IsInViewPoint(castleX, castleY, localX, localY, basemin))
        {
            color.a = 0f;
        }
        else if (this.IsInViewPoint(castleX, castleY, localX, localY, middlemax))
        {
            color.a = 0.85f;
        }
        else if (this.IsInViewPoint(castleX, castleY, localX, localY, basemax))
        {
            color.a = 0.95f;
        }
        else
        {
            color.a = 1f;
        }
        if (this.IsInViewPoint(castleX, castleY, localX, localY, basemax) && !this.IsInViewPoint(castleX, castleY, localX, localY, basemax - 1))
        {
            color = Color.red ;
        }
        return color;
    }

    /// <summary>
    /// Both cells go through the hex library's offset-to-cube conversion, and the difference is
    /// tested per axis. The target is inside when each of q, r and s lies in [-r, r], so with r = 0
    /// only a difference of all zeros passes.
    /// </summary>
    public bool IsInViewPoint(int centerX, int centerY, int targetX, int targetY, int r)
    {
        bool flag = false;
        OffsetCoord c = new OffsetCoord(centerX, centerY);
        OffsetCoord t = new OffsetCoord(targetX, targetY);
        SELSAVIO.Hex.Hex cCube = c.RoffsetToCube(-1);
        SELSAVIO.Hex.Hex tCube = t.RoffsetToCube(-1);
        SELSAVIO.Hex.Hex heightLightCube = tCube - cCube;
        if (heightLightCube.q >= -r && heightLightCube.q <= r && heightLightCube.r >= -r && heightLightCube.r <= r && heightLightCube.s >= -r && heightLightCube.s <= r)
        {
            flag = true;
        }
        return flag;
    }
    #endregion

    #region 镜花水月信息

    /// <summary>
    /// Produces the text for "mapres.fog.towernumberdesc" with a count such as "2/5": the player's
    /// own tower points over the buff-based maximum.
    /// </summary>
    public string GetTowerCountDesc
    {
        get {
            Dictionary<string, object> paramsDict = new Dictionary<string, object>();
            var countStr = this.GetSelfTowerList().Count + "/" + this.MaxTowerCount();
            paramsDict.Add("count", countStr);
            return I18n.T("mapres.fog.towernumberdesc", paramsDict);
        }
    }

    public int MaxTowerCount()
    {
        return (int)PropertyProxy.Instance.GetBuff1(PropertyConstants.FOG_TOWER_NUMBER,0);
    }

    public MapViewPoint GetViewPoint()
    {
        return null;
    }

    /// <summary>
    /// Collects the player's own TOWER view points, whether or not they have expired.
    /// </summary>
    public List<MapViewPoint> GetSelfTowerList()
    {
        var result = new List<MapViewPoint>();
        foreach (var v in viewpoints)
        {
            if (v.isMyself && v.type == MapViewPointType.TOWER)
            {
                result.Add(v);
            }
        }
        return result;
    }

    public void OpenTowerList()
    {
        GKFrameManager.Instance.Show("map_towerList_dialog", "map_tower_list", null, "popwindow");
    }
    #endregion

    #region 镜花水月是否显示开局攻略

    private string OpenEPDialogKey { get { return (GKGameVO.kid + "_" + PlayerProxy.Instance.playerId + "_EPDialogKey"); } }
    public bool OpenEPDialog
    {
        get { return true; }
    }

    #endregion
    
}

/// <summary>
/// One view point: an owner, a hex centre (x, y), a radius r and an optional end time.
/// processExpired is the flag UpdateExplorePoint uses to announce expiry once.
/// </summary>
public class MapViewPoint
{
    public int id;
    public int playerId;
    public int hp;
    public MapViewPointType type;
    public int x;
    public int y;
    public int r;
    public int startTime;
    public int endTime;
    public bool processExpired;
    private GKServer.ApiMapViewPoint view;

    private string _playerName = string.Empty;
    public string playerName
    {
        get {
            if (playerId == PlayerProxy.Instance.playerId)
            {
                return I18n.T("common.myoutpost");
            }
            else
            {
                return _playerName;
            }
        }
        set { _playerName = value; }
    }

    /// <summary>
    /// An endTime of 0 or less means the point never expires; otherwise it expires once server time
    /// passes endTime.
    /// </summary>
    public bool IsExpired { get { return endTime > 0 && endTime - Settings.ServerTime < 0; } }

    public bool isMyself { get { return playerId == PlayerProxy.Instance.playerId ? true : false; } }

    public int left_time
    {
        get
        {
            return this.endTime - Settings.ServerTime;
        }
    }

    public MapViewPoint()
    {
        processExpired = false;
    }

    /// <summary>
    /// Copies the server fields; id and startTime are not set here and stay 0.
    /// </summary>
    public MapViewPoint(ApiMapViewPoint view) {
        this.x = view.x;
        this.y = view.y;
        this.r = view.radius;
        this.playerId = view.player_id;
        this._playerName = view.player_name;
        this.hp = view.hp;
        this.type = (MapViewPointType)view.type;
        this.endTime = view.end_time;
        this.processExpired = false;
    }
}
