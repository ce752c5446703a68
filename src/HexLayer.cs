/*
 * Drives a scrolling hex world map by moving a camera over a ground plane, working out the centre
 * hex from the camera's position, and keeping a recycled set of HexCell objects over the area in
 * view. Touch handling calls OnMoveBegin, then Move for each drag step, then OnMoveEnd. Each step
 * pans the camera and runs Center, SyncTilesPosition and SyncGroundPosition. After release, Loop
 * in Update keeps the camera gliding with friction, then sets shouldRequestJson so the next Update
 * raises requestMapDataHandler. Cells move between displayList, tempStack and displayPool, and the
 * pool is capped at CACHE_MAX.
 */
using SELSAVIO.I18N;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;
using Hashtable = System.Collections.Hashtable;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity component that owns the map camera, the ground, the visible hex cells and the march line
/// view, and raises move, data-request and terrain-click events.
/// </summary>
public class HexLayer : MonoBehaviour
{
    public SelectCell selectCell;
    public MapGround ground;
    public MapWaterManager waterManager;
    public Camera curCamera;

    public MarchLineContainer marchLine;




    public HexCell hexCellPrefab;

    /// <summary>
    /// Raised at the end of every DisplayHex call, with the clamped centre and the coordinates
    /// whose centres are strictly on screen.
    /// </summary>
    public event EventHandler moveHandler;

    /// <summary>
    /// Raised when a recenter finishes, when gliding stops (through Update), and on every
    /// MoveWorldPos call.
    /// </summary>
    public event EventHandler requestMapDataHandler;

    public event EventHandler clickTerrainHandler;

    /// <summary>
    /// The clamped map coordinate under the camera; only Center assigns it after Init.
    /// </summary>
    public MapCoord center { get; set; }

    /// <summary>
    /// Bounds that Scale clamps to; TweenScale bypasses them.
    /// </summary>
    public float ScaleMin = 0.9f;
    public float ScaleMax = 1.2f;

    /// <summary>
    /// Half-size of the coordinate window that DisplayHex scans around the centre, before clamping
    /// to the server bounds.
    /// </summary>
    private int radius = 5;

    /// <summary>
    /// InViewPortRect compares against xMin/yMin and width/height, so points with viewport x or y
    /// between -0.5 and 1.2 count, letting tiles just off screen be prepared.
    /// </summary>
    public Rect viewPortRect = new Rect(-0.5f, -0.5f, 1.2f, 1.2f);



    /// <summary>
    /// A 90 degree pitch points the camera straight down at the ground.
    /// </summary>
    private int cameraAngle = 90;
    /// <summary>
    /// Starts at the sentinel so the first SyncTilesPosition always sees a changed centre and
    /// builds the tiles.
    /// </summary>
    private MapCoord _lastCenter = new MapCoord(LAST_CENTER_X, LAST_CENTER_Y);
    //当前显示的六边形透明块列表
    public List<HexCell> displayList = new List<HexCell>();
    /// <summary>
    /// Cells that fell out of view during one DisplayHex call; they are reused first, then pooled.
    /// </summary>
    private Stack<HexCell> tempStack = new Stack<HexCell>();
    /// <summary>
    /// Inactive cells kept for reuse; addDisplayPool destroys any cell beyond CACHE_MAX.
    /// </summary>
    private Stack<HexCell> displayPool = new Stack<HexCell>();
    /// <summary>
    /// Sentinel coordinate, also written into reset cells so that no visible coordinate matches
    /// them.
    /// </summary>
    public const int LAST_CENTER_X = 2147483547;
    public const int LAST_CENTER_Y = 2147483547;
    private const int CACHE_MAX = 108;
    private const float TIME_DELAY = 0.4f;


    private WelveLia.MapVO mapvo;

    private MapLayout layout;
    private MapViewGesture gesture;


    /// <summary>
    /// Ground plane that GetWorldPos raycasts against; Awake builds it from the ground's transform.
    /// </summary>
    private Plane mPlane;

    /// <summary>
    /// Serves both as the camera's height above the ground and as the orthographic size at scale 1.
    /// </summary>
    private int cameraHeight = 375;

    /// <summary>
    /// -1 means no resource level has been recorded yet, so the next ShowResourceBound stores the
    /// level without a notification.
    /// </summary>
    private int currentLevel = -1;

    private float _touchangle;

    public float touchAngle
    {
        get
        {
            return _touchangle;
        }
    }

    /// <summary>
    /// Set by Loop when gliding stops and consumed by the next Update, so the data request waits
    /// until the camera rests.
    /// </summary>
    bool shouldRequestJson = false;
    /// <summary>
    /// Init runs first because it loads the layout and initialises the ground, and the plane's
    /// normal is the ground's rotation applied to Vector3.down.
    /// </summary>
    public void Awake()
    {
        Init();
        mPlane = new Plane(ground.transform.rotation * Vector3.down, ground.transform.position);
        ClearDisplay();
    }


    void Init()
    {
        mapvo = MapProxy.Instance.MapVO;

        // Sets orthographicSize to cameraHeight, which is 375.
        scale = 1f;

        layout = MapProxy.Instance.Layout;
        transform.localPosition = Vector3.zero;

        MainGame.Instance.chrome.showLoadingIndicate(false);
        gesture = new MapViewGesture(this);

        // Placeholder until Center first computes a real coordinate from the camera.
        center = new MapCoord(0, 0);
        selectCell.Init(layout);
        ground.Init(layout);
    }



    /// <summary>
    /// Stored only as the camera's orthographic size. For example, an orthographicSize of 450 reads
    /// back as 450/375 = 1.2.
    /// </summary>
    public float scale
    {
        get
        {
            return curCamera.orthographicSize / cameraHeight;
        }
        set
        {
            curCamera.orthographicSize = cameraHeight * value;
        }
    }

    /// <summary>
    /// Puts the camera above a world coordinate. isClear pools all shown cells and resets the
    /// sentinel, so DisplayHex rebuilds even when the centre hex is unchanged. With isTween, the
    /// view re-syncs on every tween frame, and the data request and callback fire only on
    /// completion.
    /// </summary>
    public void RecenterMap(int worldX, int worldY, bool isTween = false, Action callback = null, bool isClear = true)
    {
        if (isClear)
        {
            ClearDisplay();
            resumeLastCenter();
        }

        // Restores the straight-down pitch before positioning.
        curCamera.transform.localRotation = Quaternion.Euler(cameraAngle, 0, 0);

        // The CameraOffset lifts the camera 375 units above the hex; Center subtracts it again.
        var newWorldPos = layout.MapCoordToPixel(worldX, worldY) + CameraOffset;

        if (isTween)
        {
            GoTween goTween = Go.to(curCamera.transform, 0.5f, new GoTweenConfig().localPosition(newWorldPos, false)
                .setEaseType(GoEaseType.Linear)
                .setIterations(1));
            goTween.setOnUpdateHandler(tween =>
            {
                // Water, tiles, ground and centre are refreshed on every tween frame so the view
                // follows the moving camera.
                waterManager.Init();
                SyncTilesPosition();
                SyncGroundPosition();
                Center();
            });
            goTween.setOnCompleteHandler(tween =>
            {
                // Snaps to the exact target on completion, then repeats the sync so the final
                // state matches the target.
                curCamera.transform.localPosition = newWorldPos;

                waterManager.Init();
                SyncTilesPosition();
                SyncGroundPosition();
                Center();
                // Asks for map data only once the camera has arrived, using the kingdom Center
                // just stored.
                requestMapDataHandler(this, new UpdateMapEvent(center.x, center.y, GKGameVO.CurrentKid));
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            curCamera.transform.localPosition = newWorldPos;
            waterManager.Init();
            SyncTilesPosition();
            SyncGroundPosition();
            Center();
            requestMapDataHandler(this, new UpdateMapEvent(center.x, center.y, GKGameVO.CurrentKid));

            if (callback != null)
            {
                callback();
            }
        }
    }




    /// <summary>
    /// 清空显示对象池
    /// </summary>
    private void ClearDisplay()
    {
        // Each shown cell is reset and pooled, or destroyed when the pool already holds CACHE_MAX
        // cells.
        displayList.ForEach(h =>
        {
            addDisplayPool(h);
        });

        displayList.Clear();
    }

    /// <summary>
    /// 摄像机偏移坐标
    /// </summary>
    private Vector3 CameraOffset
    {
        get
        {
            // Ground-to-camera height. Adding it places the camera and subtracting it maps the
            // camera back to ground coordinates.
            return new Vector3(0, cameraHeight, 0);
        }
    }

    /// <summary>
    /// 根据摄像机位置调整能显示的地块
    /// 这个函数很重要 每次拖动时会重置显示对象并刷新
    /// </summary>
    private void SyncTilesPosition()
    {
        // Rebuilds tiles only when the centre hex changed since the last build. The march line is
        // refreshed on every call.
        Center();

        if (mapvo != null)
        {
            if (_lastCenter.x != center.x || _lastCenter.y != center.y)
            {
                DisplayHex(center.x, center.y);
                _lastCenter = center;
            }
        }
        marchLine.Refresh(layout);
    }


    public void resumeLastCenter()
    {
        _lastCenter = new MapCoord(LAST_CENTER_X, LAST_CENTER_Y);
    }

    /// <summary>
    /// 根据世界坐标XY合法化返回世界坐标X
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    private int ClampCoordX(int x)
    {
        // Keeps x inside the server's minX..maxX; for example, x = maxX + 3 becomes maxX.
        return Mathf.Clamp(x, ServerProxy.Instance.minX, ServerProxy.Instance.maxX);
    }

    /// <summary>
    /// 根据世界坐标XY合法化返回世界坐标Y
    /// </summary>
    /// <param name="y"></param>
    /// <returns></returns>
    private int ClampCoordY(int y)
    {
        return Mathf.Clamp(y, ServerProxy.Instance.minY, ServerProxy.Instance.maxY);
    }
    /// <summary>
    /// preCoordX and preCoordY hold the last unclamped coordinate that Center saw; r, viewX and
    /// viewY hold the Explore arguments for ontweenupdate.
    /// </summary>
    private int preCoordX, preCoordY, r;
    private int viewX, viewY;
    Action callback = null;



    /// <summary>
    /// 计算中心点世界坐标
    /// 坐标修正后更新给中心点属性
    /// 如果中心点即将超越边界 跳到最大值
    /// 同时切换到相应的国家
    /// </summary>
    public void Center()
    {
        // Removes the height offset so the camera's x and z give the ground point beneath it.
        Vector3 relativePos = curCamera.transform.localPosition - CameraOffset;
        // The ground plane uses x and z, so z is passed as the 2D y.
        MapCoord coord = layout.PixelToMapCoord(new Vector2(relativePos.x, relativePos.z));
        //只有世界坐标发生变化，才去计算国家id防止过多计算
        if (preCoordX != coord.x || preCoordY != coord.y)
        {
            // When the camera is past a bound, the centre sticks to the edge value instead of
            // leaving the map.
            int coordX = ClampCoordX(coord.x);
            int coordY = ClampCoordY(coord.y);

            center = new MapCoord(coordX, coordY);

            // The raw values are stored, not the clamped ones, so a camera resting outside the
            // bounds does not re-clamp on every call.
            preCoordX = coord.x;
            preCoordY = coord.y;
        }


        // The kingdom is looked up from the unclamped coordinate on every call, even when the hex
        // is unchanged.
        var kid = ServerProxy.Instance.GetKingDomByWorldCoord(coord);

        // The notification fires only on a change of kingdom, and CurrentKid is updated afterwards
        // so the next call compares against the new one.
        if (kid != GKGameVO.CurrentKid)
        {
            var s = I18n.T("common.kingdom.name",
                new Dictionary<string, object>() { { "number", kid } });

            Facade.Instance.SendNotification(new TransferIconNotification(s));
        }

        GKGameVO.CurrentKid = kid;
    }


    /// <summary>
    /// 在进入战报和攻城战斗时关闭资源边界状态
    /// </summary>
    public void Hide()
    {
        // The next ShowResourceBound then records the current level silently instead of announcing
        // it.
        currentLevel = -1;
    }


    /// <summary>
    /// 世界地图数据更新过来时刷新显示对象
    /// </summary>
    public void Refresh()
    {
        // Redraws only the cells already shown, reading the latest cell data from mapvo.
        foreach (HexCell tile in displayList)
        {
            MapCellVO v = mapvo.GetCell(tile.worldx, tile.worldy);
            tile.Show(v);
        }
    }





    private bool loop;

    /// <summary>
    /// iTween animates a value from 1 to r over one second after delayplay, calling ontweenupdate
    /// each frame and oncomplete at the end by method name. A second call replaces the stored
    /// callback and view centre.
    /// </summary>
    public void Explore(int x, int y, int r, Action callback = null, float delayplay = 0)
    {



        this.callback = callback;

        viewX = x;
        viewY = y;
        this.r = r;

        Hashtable ht = new Hashtable();
        ht["from"] = 1;
        ht["to"] = r;
        ht["time"] = 1;
        ht["delay"] = delayplay;
        ht["easetype"] = iTween.EaseType.linear;
        ht["looptype"] = iTween.LoopType.none;
        ht["onupdate"] = "ontweenupdate";
        ht["onupdatetarget"] = this.gameObject;

        ht["oncomplete"] = "oncomplete";
        ht["oncompletetarget"] = this.gameObject;
        iTween.ValueTo(this.gameObject, ht);
    }
    void ontweenupdate(int r)
    {

        foreach (HexCell tile in displayList)
        {
            // As the animated radius grows, cells inside it are redrawn, so the reveal spreads
            // outward from viewX, viewY. Cells already inside are redrawn again each frame.
            if (MapFogProxy.Instance.IsInViewPoint(viewX, viewY, tile.localX, tile.localY, r))
            {
                MapCellVO v = mapvo.GetCell(tile.worldx, tile.worldy);
                tile.Show(v);
            }



        }
    }


    void oncomplete()
    {
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Maps the layout's 2D pixel x and y to world x and z at ground height 0.
    /// </summary>
    public Vector3 ConvertHexToWorldPos(MapCoord h)
    {
        Vector2 basePos = layout.MapCoordToPixel(h);
        return new Vector3(basePos.x, 0, basePos.y);
    }

    /// <summary>
    /// Rebuilds the shown cells around a centre. It scans a clamped window, keeps coordinates near
    /// the viewport, reuses cells that left view before taking pooled or new ones, pools the
    /// remaining leavers, then layers and draws the cells. No shown caller passes isMove, so
    /// moveHandler fires on every call.
    /// </summary>
    private void DisplayHex(int worldX, int worldY, bool isMove = true)
    {
        worldX = ClampCoordX(worldX);
        worldY = ClampCoordY(worldY);

        int minColX = worldX - radius;
        int maxColX = worldX + radius;
        int minRowY = worldY - radius;
        int maxRowY = worldY + radius;

        // Near the map edge the window shrinks instead of reaching outside the bounds.
        minColX = ClampCoordX(minColX);
        maxColX = ClampCoordX(maxColX);
        minRowY = ClampCoordY(minRowY);
        maxRowY = ClampCoordY(maxRowY);


        List<MapCoord> tempHexList = MapLayout.Rhombus(minColX, maxColX, minRowY, maxRowY);
        List<MapCoord> visibleList = new List<MapCoord>();
        List<MapCoord> screenVisibleList = new List<MapCoord>();


        foreach (MapCoord tileWorldCoord in tempHexList)
        {

            Vector2 basePos = layout.MapCoordToPixel(tileWorldCoord);
            Vector3 centerPos = new Vector3(basePos.x, 0, basePos.y);

            // Besides the centre, four points offset by 173 on x and 200 on z are tested, so a
            // tile whose centre is off screen but whose edge shows still counts as visible.
            var leftPos = centerPos - new Vector3(173, 0, 0);
            var topPos = centerPos + new Vector3(0, 0, 200);
            var rightPos = centerPos + new Vector3(173, 0, 0);
            var botPos = centerPos - new Vector3(0, 0, 200);


            if (InViewPortRect(centerPos) || InViewPortRect(leftPos) || InViewPortRect(topPos) || InViewPortRect(rightPos) || InViewPortRect(botPos))
            {
                visibleList.Add(tileWorldCoord);
            }
            // This list uses only the tile centre and the strict 0..1 screen range, so it is a
            // subset of visibleList.
            if (InScreenRect(centerPos))
            {
                screenVisibleList.Add(tileWorldCoord);
            }
        }

        // Cells whose coordinate is not visible anymore are queued for reuse; this is a linear
        // search per shown cell.
        displayList.ForEach(h =>
        {
            var index = visibleList.FindIndex(v => v == h.WorldCoord);
            if (index < 0)
            {
                tempStack.Push(h);
            }
        });

        foreach (MapCoord tileWorldCoord in visibleList)
        {
            //查找缓存
            HexCell tile = displayList.Find(cell => cell.WorldCoord == tileWorldCoord);

            Vector2 basePos = layout.MapCoordToPixel(tileWorldCoord);
            Vector3 centerPos = new Vector3(basePos.x, 0, basePos.y);
            // The name uses coordinates wrapped by CYCLE_X and CYCLE_Y, not the raw world values.
            string name = Utils.NormalizeIndex(tileWorldCoord.x, MapConstants.CYCLE_X) + "_" + Utils.NormalizeIndex(tileWorldCoord.y, MapConstants.CYCLE_Y);

            if (tile == null)
            {
                // A popped cell is still in displayList, so it is reset but not added again; only
                // fresh or pooled cells are appended.
                if (tempStack.Count > 0)
                {
                    tile = tempStack.Pop();
                    resetHexCell(tile);
                }
                else
                {
                    tile = getHexCellFromPool();
                    displayList.Add(tile);
                }
            }
            tile.gameObject.SetActive(true);
            tile.name = name;
            tile.setWorldCoord(tileWorldCoord);
            tile.transform.localPosition = centerPos;
            tile.worldPos = centerPos;
        }


        // Leavers that were not reused are removed from the list and pooled.
        foreach (var h in tempStack)
        {
            displayList.Remove(h);
            addDisplayPool(h);
        }
        tempStack.Clear();

        // Sorts by world z, largest first, so farther rows come before nearer ones.
        displayList.Sort((hexa, hexb) =>
        {
            if (hexa.worldPos.z < hexb.worldPos.z)
            {
                return 1;
            }
            else if (Mathf.Abs(hexa.worldPos.z - hexb.worldPos.z) <= float.Epsilon)
            {
                return 0;
            }
            return -1;
        });

        // Each later cell sits 0.01 higher, closer to the overhead camera, so nearer rows overlap
        // farther ones; the third cell, for example, gets y = 0.02.
        float z = 0;
        foreach (HexCell tile in displayList)
        {
            Vector3 tp = tile.transform.localPosition;
            tp.y = z;
            tile.transform.localPosition = tp;
            z += 0.01f;


            //移动中不进行请求 所以需要从本地缓存返回数据
            MapCellVO v = mapvo.GetCell(tile.worldx, tile.worldy);
            // A missing cell gets an empty MapCellVO that is stored in mapvo, so later lookups for
            // this coordinate find it.
            if (v == null)
            {
                v = new MapCellVO();
                mapvo.SetCell(tile.worldx, tile.worldy, v);
            }
            tile.Show(v);
        }

        if (isMove)
        {
            moveHandler(this, new UpdateMapEvent(worldX, worldY, GKGameVO.CurrentKid, screenVisibleList));
        }
    }

    /// <summary>
    /// Projects the point and tests it against viewPortRect's minimums and its width and height.
    /// </summary>
    private bool InViewPortRect(Vector3 worldPos)
    {
        var viewPortPos = curCamera.WorldToViewportPoint(worldPos);
        return viewPortPos.x > viewPortRect.xMin
                && viewPortPos.x < viewPortRect.width
                && viewPortPos.y > viewPortRect.yMin
                && viewPortPos.y < viewPortRect.height;
    }

    /// <summary>
    /// True only for points strictly inside the visible 0..1 viewport.
    /// </summary>
    private bool InScreenRect(Vector3 worldPos)
    {
        var viewPortPos = curCamera.WorldToViewportPoint(worldPos);
        return viewPortPos.x > 0
                && viewPortPos.x < 1
                && viewPortPos.y > 0
                && viewPortPos.y < 1;
    }

    /// <summary>
    /// Scales the ground to 8 × 1024 × 100 = 819200 units on x and z with the texture tiled 8
    /// times, then moves it under the centre hex so it always covers the view.
    /// </summary>
    private void SyncGroundPosition()
    {
        int xRepeat = 8;
        int yrepeat = 1024 * xRepeat;
        ground.transform.localScale = new Vector3(yrepeat * 100, 1, yrepeat * 100);
        ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(xRepeat, xRepeat);

        //手动调用中心点算法
        Center();

        Vector3 groundpos = layout.MapCoordToPixel(center.x, center.y);
        ground.transform.localPosition = groundpos;

        // Water follows the ground after it is moved.
        waterManager.updateWaterPosition();
    }


    /// <summary>
    /// Redraws every shown cell. If exactly one resource cell updated and it matches the last
    /// clicked cell's local coordinates, the cell is re-selected, and currentSelectCell is cleared
    /// so this happens once.
    /// </summary>
    public void UpdateMapData(List<MapCellVO> updataList)
    {
        foreach (HexCell tile in displayList)
        {
            MapCellVO v = mapvo.GetCell(tile.worldx, tile.worldy);
            tile.Show(v);
        }

        //如果更新小于2个 且是之前选中的块 则更新选取
        if (updataList.Count == 1 && updataList[0].isResource && currentSelectCell != null
            && currentSelectCell.localX == updataList[0].localX && currentSelectCell.localY == updataList[0].localY)
        {
            SelectCell(displayList.Find(h => h.localX == updataList[0].localX && h.localY == updataList[0].localY));
            currentSelectCell = null;
        }
    }

    /// <summary>
    /// 通过本地坐标值查找地块
    /// </summary>
    /// <param name="localX"></param>
    /// <param name="localY"></param>
    /// <returns></returns>
    public HexCell FindCell(int localX, int localY)
    {
        // Linear search over shown cells only; returns the first match, or null when the cell is
        // off screen.
        HexCell t = null;
        foreach (HexCell v in displayList)
        {
            if (v.localX == localX && v.localY == localY)
            {
                t = v;
                break;
            }
        }
        return t;
    }

    /// <summary>
    /// Hides the selection, cancels any pending data request and any glide, and stops following a
    /// march line, so a drag starts from rest.
    /// </summary>
    public void OnMoveBegin()
    {
        selectCell.Show(null);
        shouldRequestJson = false;
        loop = false;
        speedX = speedY = 0;
        StopFollowMarchLine();
    }

    /// <summary>
    /// speedX and speedY hold the last drag step as world x and z deltas; Loop multiplies them by
    /// friction each frame.
    /// </summary>
    float speedX = 0;
    float speedY = 0;
    float friction = 0.85f;

    public void Move(Vector2 currPos, Vector2 lastPos)
    {
        // Drag direction in degrees from atan2, in the range -180..180.
        _touchangle = Mathf.Atan2(currPos.y - lastPos.y, currPos.x - lastPos.x) * Mathf.Rad2Deg;

        Vector3 currentWorldPos = GetWorldPos(currPos);
        Vector3 lastWorldPos = GetWorldPos(lastPos);

        // Difference between the ground points under the two touches; the camera moves by its
        // negative so the ground follows the finger.
        Vector3 newPos = currentWorldPos - lastWorldPos;
        speedX = newPos.x;
        speedY = newPos.z;

        MoveCamera(-newPos);
        //reset center
        Center();

        SyncTilesPosition();
        SyncGroundPosition();
        ShowResourceBound();
    }

    /// <summary>
    /// Announces the resource zone level of the wrapped centre coordinate when it differs from the
    /// last recorded level.
    /// </summary>
    private void ShowResourceBound()
    {
        int localX = Utils.NormalizeIndex(center.x, MapConstants.CYCLE_X);
        int localY = Utils.NormalizeIndex(center.y, MapConstants.CYCLE_Y);

        int level = MapProxy.Instance.GetResourceBound(localX, localY);
        if (currentLevel == -1)
        {
            currentLevel = level;
        }
        else if (currentLevel != level)
        {
            currentLevel = level;
            var s = I18n.T("resource.zone.level.value",
                new Dictionary<string, object>() { { "level", level } });

            Facade.Instance.SendNotification(new TransferIconNotification(s));
        }
    }

    /// <summary>
    /// Hands the last drag speed to Loop, which glides on from the next Update.
    /// </summary>
    public void OnMoveEnd()
    {
        loop = true;
    }

    ///通过用户手指的起始和结束触摸点的差值 换算成世界坐标的高进行视图变换
    Vector3 GetWorldPos(Vector2 screenPos)
    {
        float d = Screen.height / 2f;
        Vector3 v = new Vector3((screenPos.x - Screen.width / 2f), (screenPos.y - Screen.height / 2f), d);
        Vector3 world = curCamera.transform.TransformPoint(v);
        Ray ray = new Ray(curCamera.transform.position, world - curCamera.transform.position);
        float dist = 0;
        if (mPlane.Raycast(ray, out dist))
        {
            return ray.GetPoint(dist);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Only x and z change, so the camera's height and zoom stay as they are.
    /// </summary>
    private void MoveCamera(Vector3 trans)
    {
        Vector3 vruTempPos = new Vector3(trans.x, 0, trans.z);
        Vector3 vruPos = curCamera.transform.localPosition;
        vruPos += vruTempPos;
        curCamera.transform.localPosition = vruPos;
        LimitedCamera();
    }
    /// <summary>
    /// 移动摄像机限制在地图边界
    /// </summary>
    private void LimitedCamera()
    {
        var minx = ServerProxy.Instance.minX;
        var maxx = ServerProxy.Instance.maxX;
        var miny = ServerProxy.Instance.minY;
        var maxy = ServerProxy.Instance.maxY;

        MapCoord left = new MapCoord(minx, miny);
        MapCoord right = new MapCoord(maxx, miny);
        MapCoord top = new MapCoord(maxx, maxy);
        MapCoord bottom = new MapCoord(minx, maxy);

        Vector3 leftMax = layout.MapCoordToPixel(left.x, left.y) + CameraOffset;
        Vector3 rightMax = layout.MapCoordToPixel(right.x, right.y) + CameraOffset;
        Vector3 topMax = layout.MapCoordToPixel(top.x, top.y) + CameraOffset;
        Vector3 bottomMax = layout.MapCoordToPixel(bottom.x, bottom.y) + CameraOffset;

        //重新计算中心点坐标
        Center();


        if (center.y == miny)
        {
            leftMax = layout.MapCoordToPixel(center.x, center.y) + CameraOffset;
            rightMax = layout.MapCoordToPixel(center.x, center.y) + CameraOffset;
        }

        if (center.x == maxx)
        {
            topMax = layout.MapCoordToPixel(center.x, center.y) + CameraOffset;
            rightMax = layout.MapCoordToPixel(center.x, center.y) + CameraOffset;
        }

        if (center.x == minx)
        {
            leftMax = layout.MapCoordToPixel(center.x, center.y) + CameraOffset;
            bottomMax = layout.MapCoordToPixel(center.x, center.y) + CameraOffset;
        }

        if (center.y == maxy)
        {
            topMax = layout.MapCoordToPixel(center.x, center.y) + CameraOffset;
            bottomMax = layout.MapCoordToPixel(center.x, center.y) + CameraOffset;
        }
        Vector3 temp = curCamera.transform.localPosition;

        // x is bounded by the left and top corners and z by the bottom and right corners.
        temp.x = Mathf.Clamp(temp.x, leftMax.x, topMax.x);
        temp.z = Mathf.Clamp(temp.z, bottomMax.z, rightMax.z);

        curCamera.transform.localPosition = temp;
    }

    /// <summary>
    /// Order per frame: any pending data request, gestures, following a march line, then gliding.
    /// </summary>
    public void Update()
    {
        if (shouldRequestJson)
        {
            shouldRequestJson = false;
            Center();
            requestMapDataHandler(this, new UpdateMapEvent(center.x, center.y, GKGameVO.CurrentKid));
        }
        if (gesture != null)
        {
            gesture.Update();
        }

        // While a march line is followed, the camera is placed on it every frame.
        if (marchLine.currentMarchLine != null)
        {
            FollowMarchLine(marchLine.currentMarchLine);
        }
        Loop();
    }


    /// <summary>
    /// Gliding: both speeds shrink by 0.85 per frame until both are below 0.1. A start speed of 10
    /// glides 29 frames, since 10 × 0.85^29 ≈ 0.09.
    /// </summary>
    private void Loop()
    {
        if (loop == true)
        {
            if (Mathf.Abs(speedX) < 0.1 && Mathf.Abs(speedY) < 0.1)
            {
                loop = false;
                //重新计算中心点坐标
                Center();
                // The request is deferred to the next Update through the flag.
                shouldRequestJson = true;
            }
            else
            {
                speedX = speedX * friction;
                speedY = speedY * friction;

                Vector3 vruTempPos = new Vector3(speedX, 0, speedY);
                MoveCamera(-vruTempPos);
                //reset center
                Center();
                SyncTilesPosition();
                SyncGroundPosition();
            }
        }
    }

    /// <summary>
    /// Puts the camera straight above currPos and requests data on every call, so following a line
    /// requests on every frame.
    /// </summary>
    public void MoveWorldPos(Vector3 currPos, Vector3 lastPos)
    {
        curCamera.transform.localRotation = Quaternion.Euler(cameraAngle, 0, 0);
        curCamera.transform.localPosition = currPos + CameraOffset;
        waterManager.Goto();
        //重新计算中心点坐标
        Center();
        SyncTilesPosition();
        SyncGroundPosition();
        requestMapDataHandler(this, new UpdateMapEvent(center.x, center.y, GKGameVO.CurrentKid));
    }
    private bool _isFollowingLine = false;
    public bool isFollowingLine
    {
        get { return _isFollowingLine; }
    }
    /// <summary>
    /// Tells the menu where the line is, then moves the view onto the line's current position.
    /// </summary>
    public void FollowMarchLine(MarchLine line)
    {
        Facade.Instance.SendNotification(new UpdateMenuListPosNotification(line.currentPos, line));
        MoveWorldPos(line.currentPos, line.lastPos);
    }
    /// <summary>
    /// Update follows this line from the next frame until StopFollowMarchLine or OnMoveBegin.
    /// </summary>
    public void StartMarchLine(MarchLine marchLine)
    {
        _isFollowingLine = true;
        this.marchLine.currentMarchLine = marchLine;
    }

    public void StopFollowMarchLine()
    {
        _isFollowingLine = false;
        marchLine.currentMarchLine = null;
    }

    /// <summary>
    /// Uses the camera's culling mask as the raycast layer mask, so only rendered layers can be
    /// clicked.
    /// </summary>
    public void Hit(Vector2 position)
    {
        UnityEngine.Ray ray = curCamera.ScreenPointToRay(position);
        UnityEngine.RaycastHit hit;
        if (UnityEngine.Physics.Raycast(ray, out hit, float.PositiveInfinity, curCamera.cullingMask))
        {
            HitSlot(hit);
        }
    }

    HexCell currentSelectCell;
    /// <summary>
    /// A hit whose parent is named "king" resolves to the HexCell three levels above the parent,
    /// and its coordinates come from a MapCellVO built from MapVO.MIDDLE and that cell's kid. Any
    /// other hit must carry a HexCell itself and receives a ClickSlot message. Selection and
    /// clickTerrainHandler follow only if mapvo has that cell.
    /// </summary>
    private void HitSlot(UnityEngine.RaycastHit raycastHit)
    {
        int worldX = 0, worldY = 0;
        HexCell cell = null;
        if (raycastHit.transform.parent.name == "king")
        {
            cell = raycastHit.transform.parent.parent.parent.GetComponent<HexCell>();
            MapCellVO v = new MapCellVO(MapVO.MIDDLE.x, MapVO.MIDDLE.y, cell.kid);
            worldX = v.worldx;
            worldY = v.worldy;
        }
        else
        {
            cell = raycastHit.transform.GetComponent<HexCell>();
            if (cell == null)
            {
                return;
            }
            cell.SendMessage("ClickSlot", 0, UnityEngine.SendMessageOptions.DontRequireReceiver);
            worldX = cell.worldx;
            worldY = cell.worldy;
        }

        MapCellVO mapCell = mapvo.GetCell(worldX, worldY);
        if (mapCell != null)
        {
            SelectCell(cell);
            currentSelectCell = cell;
            if (isBlock(mapCell))
                return;
            UpdateMapEvent evt = new UpdateMapEvent(worldX, worldY, GKGameVO.CurrentKid, null, mapCell);
            // Passes the cell's world position so listeners can place UI at the clicked tile.
            evt.worldPos = cell.transform.position;
            clickTerrainHandler(this, evt);
        }
    }

    public void SelectCell(HexCell cell)
    {

        selectCell.Show(cell.tile);
    }

    /// <summary>
    /// Multiplies the current scale and clamps it; 1.0 × 1.5 becomes 1.2, which gives an
    /// orthographic size of 450.
    /// </summary>
    public void Scale(float acscale, bool refresh = true)
    {
        scale = Mathf.Clamp(this.scale * acscale, this.ScaleMin, this.ScaleMax);
    }
    /// <summary>
    /// Sets the scale directly without clamping to ScaleMin and ScaleMax.
    /// </summary>
    public void TweenScale(float scale)
    {

        this.scale = scale;
    }

    public MapLayout Layout
    {
        get
        {
            return layout;
        }
    }


    public void UpdateMarch(List<MarchLineVO> list)
    {
        marchLine.UpdateMarchLine(list, layout);
    }


    public void RemoveMarch(MarchLineVO marchline)
    {
        marchLine.RemoveMarch(marchline.obj_id);
    }

    bool isBlock(MapCellVO mapCell)
    {
        return false;
    }


    public void SetMapVO(MapVO mapVO)
    {
        mapvo = mapVO;
    }

    public bool isMapLoading
    {
        get;
        set;
    }

    public void UpdateMapMonster()
    {
        foreach (HexCell tile in displayList)
        {
            if (tile.isMonster)
            {
                tile.setMonsterProgress();
            }
        }
    }

    class DisplayData
    {
        public bool dirty;
        public GameObject obj;
        public HexCell tile;
        public MapCoord localCoord = new MapCoord();
        public MapCoord worldCoord = new MapCoord();
    }

    /// <summary>
    /// Payload for all three events; visibleList and vo are null unless the caller passes them.
    /// </summary>
    public class UpdateMapEvent : EventArgs
    {
        public MapCellVO vo;
        public int worldX;
        public int worldY;

        private int _localX;

        private int _localY;

        public int localX
        {
            get { return _localX; }
        }

        public int localY
        {
            get { return _localY; }
        }

        public Vector3 worldPos;
        public List<MapCoord> visibleList;

        public UpdateMapEvent(int worldX, int worldY, int kid, List<MapCoord> visibleList = null, MapCellVO vo = null)
        {
            this.worldX = worldX;
            this.worldY = worldY;
            // Local coordinates are the world coordinates passed through Utils.NormalizeIndex with
            // CYCLE_X and CYCLE_Y.
            _localX = Utils.NormalizeIndex(this.worldX, MapConstants.CYCLE_X);
            _localY = Utils.NormalizeIndex(this.worldY, MapConstants.CYCLE_Y);
            this.vo = vo;

            this.visibleList = visibleList;
        }
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Pooled cells are reset first; once CACHE_MAX (108) cells are held, more are destroyed.
    /// </summary>
    void addDisplayPool(HexCell h)
    {
        if (displayPool.Count < CACHE_MAX)
        {
            resetHexCell(h);
            displayPool.Push(h);
        }
        else
        {
            Destroy(h.gameObject);
        }
    }

    /// <summary>
    /// Reuses a pooled cell when available, otherwise creates a new one.
    /// </summary>
    HexCell getHexCellFromPool()
    {
        HexCell h = null;
        if (displayPool.Count > 0)
        {
            h = displayPool.Pop();
        }
        else
        {
            h = InstantiateHexCell();
        }
        return h;
    }

    /// <summary>
    /// New cells are parented to this layer so their local positions use the layer's space.
    /// </summary>
    HexCell InstantiateHexCell()
    {
        HexCell h = Instantiate(hexCellPrefab) as HexCell;
        h.transform.parent = transform;
        h.transform.Reset();
        return h;
    }

    /// <summary>
    /// Deactivated and given the sentinel coordinate, so no visible coordinate matches a pooled
    /// cell in DisplayHex's lookups.
    /// </summary>
    void resetHexCell(HexCell h)
    {
        h.gameObject.SetActive(false);
        h.setWorldCoord(LAST_CENTER_X, LAST_CENTER_Y);
        h.name = "dirty";
        h.ResetTeleportAnim();
    }
}
