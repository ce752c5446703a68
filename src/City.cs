/*
 * Runs the city scene: it fills the visible building slots from a city data object, animates the
 * camera when the city is entered or left, and tints scene layers and buildings by the local hour.
 * Enter lays out slots and buildings and then, after an optional zoom tween, starts the staged
 * EnterCity coroutine. That coroutine calls initCityColor, which caches materials once and checks
 * the hour every minute. When the hour changes, LerpCityColor is invoked repeatedly to blend
 * toward that hour's color and then switch building lights. UpdateSlot reuses or rebuilds a slot's
 * building and reapplies the current tint, lights and flags, so new buildings match the scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using WelveLia;
using SELSAVIO.MVC;

/// <summary>
/// The object must also carry a __RegisterMediator component and is tagged with CityMediator. Slot
/// clicks are not handled here; they are raised as events for listeners.
/// </summary>
[RegisterAttribute(typeof(CityMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class City : MonoBehaviour {
	/// <summary>
	/// Raises the click slot event.
	/// </summary>
	public event Action<int, bool> OnClickSlot;
	/// <summary>
	/// Raised by ClickSlotCenter with the clicked slot id when a handler is attached.
	/// </summary>
	public event Action<int> OnClickSlotCenter;
    public event Action<BuildingVO> OnCollectResource;

    public CityCamera cityCamera;
    /// <summary>
    /// Scene renderers whose materials initCityColor caches and setCityColor tints with the
    /// time-of-day color.
    /// </summary>
    public SpriteRenderer zhuzi1;
    public MeshRenderer pubu;
    public MeshRenderer hean;
    public MeshRenderer goddess;
    public List<SpriteRenderer> newheans;
    public GameObject hedi;
    public List<SpriteRenderer> nearbgs;
    public List<MeshRenderer> farbgs;
    public List<MeshRenderer> sees;
    public BGLayer bg;
    public SkyLayer sky;
    public InCityUI cityUI;

    /// <summary>
    /// These fixed buildings sit outside the slot list, so setCityColor and setCityLights update
    /// them directly instead of reaching them through Slots.
    /// </summary>
    public WindmillBuilding windmillBuilding;
    public ActivityBuilding activityBuilding;
    public BigShip bigShip;
    public SpriteRenderer wishTreeRender;
    /// <summary>
    /// UpdateUnlockFlag uses entries 0 to 2 by position, in step with unlockFlags. OpenSlotArea
    /// instead searches this list by blockIndex.
    /// </summary>
    public List<CityBlockArea> blockAreas;
    public List<SpriteRenderer> blockRender;
    /// <summary>
    /// UpdateUnlockFlag reads indexes 0, 1 and 2, so the list needs at least three entries.
    /// </summary>
    public List<UnlockFlag> unlockFlags;

    /// <summary>
    /// Root object whose PathMoving3D children receive each color change.
    /// </summary>
    public Transform walkers;

    public DrillgroundsTroops drillgroundsTroops;

    public List<MeshRenderer> bgRenders;
    public GameObject wallsSmokeEffect;

    /// <summary>
    /// Both arrays are filled only in initCityColor, so setCityColor must not run before it.
    /// </summary>
    private MeshRenderer[] cloudMeshRenderers;
    private PathMoving3D[] movings;

	public BuildingLayer buildings;

    /// <summary>
    /// Stays true until the first AdjustCamera call. Enter reads it before that call, so the zoom
    /// tween runs only on later entries.
    /// </summary>
    private bool isFirstLoad = true;

    /// <summary>
    /// Screen-pixel margins used by getCameraPositionForMenu: x is the left margin, y the right, z
    /// the top and w the bottom.
    /// </summary>
    private readonly Vector4 SCREEN_BLANK = new Vector4(90, 130, 70, 126);
    /// <summary>
    /// World offsets from a slot to the menu's edges, scaled by the circle menu's x scale. x and y
    /// are added on the x axis for the left and right edges; z and w are added on the z axis for
    /// the top and bottom edges.
    /// </summary>
    private readonly Vector4 MENU_BOUND_POINTS = new Vector4(0, 312, 188.5f, -155.5f);

    /// <summary>
    /// Hides every unlock flag at startup, so none shows before UpdateUnlockFlag has read the
    /// castle level.
    /// </summary>
    public void Awake()
    {
        foreach (UnlockFlag flag in unlockFlags)
        {
            flag.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Builds a new list of only the slots whose Visible is true on every read. Hidden slots are
    /// never returned, and each call rescans slotList.
    /// </summary>
    public List<Slot> Slots
    {
        get
        {
            return buildings.slotList.FindAll(slot => { var visible = true; return slot.Visible == visible; });
        }
    }

    /// <summary>
    /// Hides the first block area whose blockIndex matches. If nothing matches, no area changes,
    /// but the flags are still refreshed.
    /// </summary>
    public void OpenSlotArea(int index)
    {
        for (int i = 0; i < blockAreas.Count; i++)
        {
            if (blockAreas[i].blockIndex == index)
            {
                blockAreas[i].Hide();
                break;
            }
        }
        UpdateUnlockFlag();
    }

    /// <summary>
    /// Only forwards the request to CityProxy; no area or flag changes here.
    /// </summary>
    public void UnLockSlots(int index)
    {
        CityProxy.Instance.UnLockSlot(index);
    }

    public void ExtandSlot(Dictionary<string, int> unlockSlots)
    {
        buildings.ExtandSlot(unlockSlots);
    }
    
    /// <summary>
    /// Searches only visible slots, so slotId must belong to a visible slot before the overload
    /// below is reached.
    /// </summary>
    public void UpdateSlot(int slotId, int type_id, int level = 0, BuildingState state = BuildingState.NORMAL,bool showUpgradeIco = false)
    {
        UpdateSlot(Slots.Find(slot => slot.Id == slotId), type_id, level, state,showUpgradeIco);
    }
    
    /// <summary>
    /// Keeps the current building when its type matches type_id; otherwise it removes it and
    /// creates a new one through BuildingFacatory. Example: a slot holding type 5 updated with 5 is
    /// reused, while updating it with 7 removes the old building and creates a 7. Walls are always
    /// recreated. Every path then applies status, the upgrade icon, the current tint, lights, flags
    /// and hospital state.
    /// </summary>
    public void UpdateSlot(Slot slot, int type_id, int level = 0, BuildingState state = BuildingState.NORMAL, bool showUpgradeIco = false)
    {
        BaseBuilding building = null;
        if (slot.Building != null)
        {
            if (slot.Building.type_id == type_id)
            {
                building = slot.Building;
                // A reused building sends the slot object in the notification, while a removal
                // sends only the slot id.
                Facade.Instance.SendNotification(new ResBuildingNotication("RES_BUILDING_CHANGE", slot));
            }
            else
            {
                slot.RemoveBuilding();
                cityUI.RemoveBuildingSleepAni(slot.Building.type_id);
                Facade.Instance.SendNotification(new ResBuildingNotication("RES_BUILDING_CHANGE", slot.Id));
            }
        }

        // Walls are rebuilt even when the type matches, so the reused wall is removed first to
        // avoid stacking two wall buildings on the slot.
        if (building == null || type_id == (int)BuildingConstants.WALLS)
        {
            if (type_id == (int)BuildingConstants.WALLS)
            {
                slot.RemoveBuilding();
            }
            building = BuildingFacatory.CreateBuilding(type_id, level);
            // The type is stored on the new building because the wall, hospital and color checks
            // below read it.
            building.type_id = type_id;
            slot.AddBuilding(building, true);
            cityUI.ShowBuildingSleepAni(building.type_id, slot.transform.position);
            Facade.Instance.SendNotification(new ResBuildingNotication("RES_BUILDING_CHANGE", slot));
        }
        // Runs for reused and new buildings alike, so a level or state change never needs a
        // rebuild.
        building.UpdateStatus(level, state);
        building.ShowUpgrade(showUpgradeIco);
        // setWallColor does not use this building directly; it finds the wall through Slots, which
        // needs the wall to be in a visible slot.
        if (building.type_id == (int)BuildingConstants.WALLS) { //2.n城墙
            setWallColor(currColor);
        }
        else
        {
            setBuildingColor(building, currColor);
        }
        // Lights follow the current hour rule at once, without waiting for the next color blend to
        // finish.
        setBuildingLights(building, isShowLights(getColorChangeTime()));
        showFlags(building);
        setBuildingFlagsColor(building, currColor);
        updateHospitalLights(building);
        setHospitalHealLightsColor(building, currColor);
    }

	/// <summary>
	/// Always passes false as the second argument of OnClickSlot.
	/// </summary>
	public void ClickSlot(int slotId)
	{
		if (OnClickSlot != null) {
			OnClickSlot(slotId, false);
		}
	}

	public void ClickSlotCenter(int slotId)
	{
		if (OnClickSlotCenter != null)
		{
			OnClickSlotCenter(slotId);
		}
	}
    
    private CityVO city;
    /// <summary>
    /// Stores city for GetBuildingState and EnterCity. The firstLoad copy is needed because
    /// AdjustCamera clears isFirstLoad. ExtandSlot runs before ShowBuildings because ShowBuildings
    /// fills only the slots that are Visible at that moment.
    /// </summary>
    public void Enter(CityVO city)
    {
        this.city = city;
        bool firstLoad = isFirstLoad;
        AdjustCamera();
		ExtandSlot(city.lockSlots);
        ShowBuildings(city.Buildings);
        UpdateUnlockFlag();

        // On later entries the camera zooms from MaxZoom to NormalZoom over 0.3 s before EnterCity
        // starts. On the first entry the zoom is skipped, because AdjustCamera's pan is already
        // running.
        if (!firstLoad)
        {
            var touchCamera = cityCamera.GetComponent<TouchCamera>();
            // Uses the same tween name as Leave.
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "name", "CameraScale",
                "from", touchCamera.MaxZoom,
                "to", touchCamera.NormalZoom,
                "time", 0.3f,
                "easetype", iTween.EaseType.linear,
                "onupdate", "tweenUpdate",
                "oncomplete", "tweenShowFinished"
            ));
            GKScreen.Instance.HideTrans();
        }
        else
        {
            GKScreen.Instance.HideTrans();
            tweenShowFinished();
        }
    }
    
    private Action callBack;
    /// <summary>
    /// Zooms the camera out from its current orthographic size to MaxZoom over 0.3 s. Once the
    /// tween ends, tweenHideFinished swaps in the map and invokes the stored callback without a
    /// null check, so callback must not be null. A second Leave before the tween ends replaces the
    /// stored callback.
    /// </summary>
    public void Leave(Action callback)
    {
        callBack = callback;
        MainGame.Instance.map.gameObject.SetActive(false);
        var touchCamera = cityCamera.GetComponent<TouchCamera>();
        var camera = cityCamera.GetComponent<Camera>();
        iTween.ValueTo(this.gameObject, iTween.Hash(
                "name", "CameraScale",
                "from", camera.orthographicSize,
                "to", touchCamera.MaxZoom,
                "time", 0.3f,
                "easetype", iTween.EaseType.linear,
                "onupdate", "tweenUpdate",
                "oncomplete", "tweenHideFinished"
            ));
        GKScreen.Instance.ShowTrans();
    }

    /// <summary>
    /// Shows a flag and its area effect when the castle reaches level 2, 5 or 10 and lockSlots "4",
    /// "5" or "6" is 0, respectively. Example: at level 6 with "4"=0, "5"=1 and "6"=0, only flag 0
    /// shows, because "5" is nonzero and "6" needs level 10. All three keys must exist, or the
    /// dictionary indexer throws.
    /// </summary>
    public void UpdateUnlockFlag()
    {

        int level = CityProxy.Instance.City.getCastleBuilding().level;
        Dictionary<string, int> lockSlots = CityProxy.Instance.City.lockSlots;

        // Hides every flag first, so a flag whose condition no longer holds does not stay on.
        foreach (UnlockFlag flag in unlockFlags)
        {
            flag.gameObject.SetActive(false);
        }

        if (level >= 2 && lockSlots["4"] == 0)
        {
            unlockFlags[0].gameObject.SetActive(true);
            blockAreas[0].ShowEffect();
        }
        if (level >= 5 && lockSlots["5"] == 0)
        {
            unlockFlags[1].gameObject.SetActive(true);
            blockAreas[1].ShowEffect();
        }
        if (level >= 10 && lockSlots["6"] == 0)
        {
            unlockFlags[2].gameObject.SetActive(true);
            blockAreas[2].ShowEffect();
        }
    }

    /// <summary>
    /// 渐渐缩放摄像机到正常比例
    /// </summary>
    /// <param name="dt"></param>
    void tweenUpdate(float dt)
    {
        // dt here is the current tweened zoom value from iTween, not a time step;
        // TouchCamera.Scale receives it on each update.
        var touchCamera = cityCamera.GetComponent<TouchCamera>();
        touchCamera.Scale(dt);
    }

    void tweenShowFinished()
    {
        // The cloud-hide notification is sent immediately, while the coroutine staggers the rest
        // of the setup.
        StartCoroutine(EnterCity());
        Facade.Instance.SendNotification(new CloudNotication("hide_cloud", null));
    }

    void tweenHideFinished()
    {
        // Deactivates the city and activates the map, undoing the map hide done at the start of
        // Leave.
        MainGame.Instance.city.gameObject.SetActive(false);
        MainGame.Instance.map.gameObject.SetActive(true);
        callBack();
    }

    public void UpdateSlot(BuildingVO build)
    {
        
    }

    public void PlayTroop() { 
    }

    private void InitCitybg()
    {
        bg.Init();
    }

    /// <summary>
    /// Staggers the setup: colors after 0.1 s, special buildings after a further 0.5 s, water after
    /// another 1 s and weather after a final 1 s, about 2.6 s in all.
    /// </summary>
    private IEnumerator EnterCity()
    {
        yield return new WaitForSeconds(0.1f);
        initCityColor();
        yield return new WaitForSeconds(0.5f);
        ShowSpecialBuildings(city.SpecialBuildings);
        yield return new WaitForSeconds(1.0f);
        ShowAnimation();
        yield return new WaitForSeconds(1.0f);
        ShowWeather();
    }

    /// <summary>
    /// Only visible slots are filled. Each slot takes the BuildingVO whose slot matches its id and
    /// shows the upgrade icon when CheckRequirements is true. A visible slot with no match is
    /// updated with type_id -1.
    /// </summary>
    public void ShowBuildings(List<BuildingVO> buildingVO)
    {
        foreach (Slot slot in buildings.slotList)
        {
            if (slot.Visible)
            {
                BuildingVO building = buildingVO.Find(b => b.slot == slot.Id);
                if (building != null)
                {
                    building.State = GetBuildingState(building.id);
                    UpdateSlot(slot, building.type_id, building.level, building.State, building.CheckRequirements());
                }
                else
                {
                    UpdateSlot(slot, -1);
                }
            }
        }
    }

    /// <summary>
    /// Returns Building when any busy worker's buildingWorker has b_id equal to id. A null worker
    /// list, or no match, gives NORMAL.
    /// </summary>
    private BuildingState GetBuildingState(long id)
    {
        BuildingState state = BuildingState.NORMAL;
        List<Worker> workers = city.workers;

        if ((workers != null && workers.Find(worker => worker.buildingWorker != null && worker.buildingWorker.b_id == id && worker.isBusy) != null))
        {
            state = BuildingState.Building;
        }

        return state;
    }

    private void ShowSpecialBuildings(List<BuildingVO> specialBuildings)
    {

    }

    private void ShowAnimation()
    {
        bg.showCityWater();
    }

    private void ShowSky()
    {

    }

    private void ShowWeather()
    {
        sky.playParticles();
    }

    /// <summary>
    /// Runs only on the first entry: it snaps the camera to a fixed start point and pans it to a
    /// second point over 2 s. The end point depends on PlayerProxy's FTEComplete flag, and the pan
    /// raises OnAdjustCameraComplete when it ends.
    /// </summary>
    private void AdjustCamera()
    {
        if (isFirstLoad)
        {
            Vector3 defaultCoord = new Vector3(-9.86568f, 30, -0.9390844f);
            Vector3 doubleScreenCoord = new Vector3(10.54f, 30, 2.86f);
            if (!PlayerProxy.Instance.FTEComplete)
            {
                doubleScreenCoord = new Vector3(-17.11531f, 30, 9.737105f);
            }
            TweenCamera(defaultCoord, doubleScreenCoord, 2f, () => { if (OnAdjustCameraComplete != null) OnAdjustCameraComplete(this, EventArgs.Empty); });

            isFirstLoad = false;
        }
    }

    /// <summary>
    /// Raised only after the first-entry pan in AdjustCamera.
    /// </summary>
    public event EventHandler OnAdjustCameraComplete;
    public event Action MoveCameraToSlotComplete;

    /// <summary>
    /// The target is the slot's local x and z at the camera's current height, shifted by -2.56 on
    /// both axes. Example: a slot at x 10, z 4 gives a camera target of x 7.44, z 1.44. It searches
    /// all slots, hidden ones included, raises MoveCameraToSlotComplete and then calls callBack.
    /// </summary>
    public void MoveCameraToSlot(int slotId, float time, Action callBack = null)
    {
        Vector3 from = cityCamera.transform.localPosition;
        Vector3 to = GetSlotCameraCoord(slotId);

        to.x -= 2.56f;
        to.z -= 2.56f;
        TweenCamera(from, to, time, () => { if (MoveCameraToSlotComplete != null) MoveCameraToSlotComplete(); if (callBack != null) callBack(); });
    }

    /// <summary>
    /// Keeps the camera's current height and applies the same -2.56 shift only when isOffset is
    /// true.
    /// </summary>
    public void MoveCameraByPos(Vector3 pos, float time, Action callBack, bool isOffset = false)
    {
        Vector3 from = cityCamera.transform.localPosition;
        Vector3 to = new Vector3(pos.x, cityCamera.transform.localPosition.y, pos.z);

        if (isOffset)
        {
            to.x -= 2.56f;
            to.z -= 2.56f;
        }
        TweenCamera(from, to, time, () => { if (MoveCameraToSlotComplete != null) MoveCameraToSlotComplete(); if (callBack != null) callBack(); });
    }

    /// <summary>
    /// A castle adds 40 to all four menu bound offsets. The slot must exist and hold a building,
    /// because both are dereferenced.
    /// </summary>
    public Vector3 getCameraPositionForMenu(int slotId)
    {
        Slot slot = buildings.slotList.Find(s => s.Id == slotId);
        float castleOffset = slot.Building.type_id == (int)BuildingConstants.CASTLE ? 40 : 0;
        return getCameraPositionForMenu(slot.transform, castleOffset);
    }

    /// <summary>
    /// Projects the menu's four edge points to screen space and works out the pixel shift that
    /// brings them inside the SCREEN_BLANK margins. It converts the shifted screen point back to
    /// world space and moves the camera by the x and z difference. Example: with a 1000 px wide
    /// screen and the right edge at 950, the limit is 1000 - 130 = 870, so offset.x = -80. Left is
    /// tested before right and bottom before top, so when both sides of an axis overflow, only left
    /// or bottom is corrected.
    /// </summary>
    public Vector3 getCameraPositionForMenu(Transform transform, float castleOffset = 0)
    {
        Camera camera = cityCamera.GetComponent<Camera>();
        float scl = cityUI.circleMenu.transform.localScale.x;
        Vector2 offset = Vector2.zero;
        Vector3 node = transform.position;
        Vector3 v3 = node;
        v3.x += (MENU_BOUND_POINTS.x + castleOffset) * scl;
        v3 = camera.WorldToScreenPoint(v3);
        Vector3 v1 = node;
        v1.x += (MENU_BOUND_POINTS.y + castleOffset) * scl;
        v1 = camera.WorldToScreenPoint(v1);
        Vector3 v2 = node;
        v2.z += (MENU_BOUND_POINTS.z + castleOffset) * scl;
        v2 = camera.WorldToScreenPoint(v2);
        Vector3 v4 = node;
        v4.z += (MENU_BOUND_POINTS.w + castleOffset) * scl;
        v4 = camera.WorldToScreenPoint(v4);
        if (v3.x < SCREEN_BLANK.x)
        {
            offset.x = SCREEN_BLANK.x - v3.x;
        }
        else if (v1.x > Screen.width - SCREEN_BLANK.y)
        {
            offset.x = Screen.width - SCREEN_BLANK.y - v1.x;
        }
        if (v4.y < SCREEN_BLANK.w)
        {
            offset.y = SCREEN_BLANK.w - v4.y;
        }
        else if (v2.y > Screen.height - SCREEN_BLANK.z)
        {
            offset.y = Screen.height - SCREEN_BLANK.z - v2.y;
        }
        node = camera.WorldToScreenPoint(node);
        node.x += offset.x;
        node.y += offset.y;
        node.z = 0;
        Vector3 center = camera.ScreenToWorldPoint(node);
        // Moving the camera by slot minus center makes the slot appear where the shifted screen
        // point was.
        offset.x = transform.position.x - center.x;
        offset.y = transform.position.z - center.z;
        node = camera.transform.position;
        node.x += offset.x;
        node.z += offset.y;
        
        // The camera is moved in world space only to read the resulting local position, then
        // restored. The caller gets the position, and the camera does not stay moved.
        Vector3 oldV3 = camera.transform.localPosition;

        camera.transform.position = node;

        node = camera.transform.localPosition;
        camera.transform.localPosition = oldV3;
        return node;
    }
    
    /// <summary>
    /// Like MoveCameraToSlot, this searches every slot, not only visible ones, and keeps the
    /// camera's height.
    /// </summary>
    private Vector3 GetSlotCameraCoord(int slotId)
    {
        Slot slot = buildings.slotList.Find(s => s.Id == slotId);

        Vector3 slotCoord = slot.transform.localPosition;

        return new Vector3(slotCoord.x, cityCamera.transform.localPosition.y, slotCoord.z);
    }

    /// <summary>
    /// Stops TouchCamera's loop so it does not fight the tween, snaps to from, then runs one linear
    /// tween of localPosition and calls callBack when it completes.
    /// </summary>
    private void TweenCamera(Vector3 from, Vector3 to, float time, Action callBack = null)
    {
        cityCamera.GetComponent<TouchCamera>().StopLoop();
        cityCamera.transform.localPosition = from;
        Go.to(cityCamera.transform, time, new GoTweenConfig().localPosition(to).setEaseType(GoEaseType.Linear).setIterations(1)).setOnCompleteHandler((tween) =>
        {
            if(callBack != null)
            callBack();
        });
    }

    /// <summary>
    /// Color属性方法
    /// </summary>
    private SpriteRenderer[] wallRenderer {
        // As a side effect, this assigns wallBuilding, which setWallColor reads right after. It
        // assumes every visible slot holds a building and that a wall slot with a "Walls" child
        // exists.
        get {
            Slot wall = Slots.Find(s => s.Building.type_id == (int)BuildingConstants.WALLS);
            Transform build = wall.Building.transform.FindChild("Walls");
            wallBuilding = wall.Building;
            return build.GetComponentsInChildren<SpriteRenderer>(); ;
        }
    }

    /// <summary>
    /// Hour boundaries for the color curve. In summer, dawn, morning, noon, dusk and night fall at
    /// 5, 8, 13, 18 and 21; in winter at 7, 10, 13, 17 and 19. 24 caps the last range.
    /// </summary>
    private const int DATETIME_DAWN_SUMMER = 5;
    private const int DATETIME_MORNING_SUMMER = 8;
    private const int DATETIME_NOON_SUMMER = 13;
    private const int DATETIME_DUSK_SUMMER = 18;
    private const int DATETIME_NIGHT_SUMMER = 21;
    private const int DATETIME_DAWN_WINTER = 7;
    private const int DATETIME_MORNING_WINTER = 10;
    private const int DATETIME_NOON_WINTER = 13;
    private const int DATETIME_DUSK_WINTER = 17;
    private const int DATETIME_NIGHT_WINTER = 19;
    private const int DATETIME_MIDNIGHT = 24;

    /// <summary>
    /// Dawn and night share one darker tint, while morning, noon and dusk are all white, so blends
    /// between the white stops leave the color unchanged.
    /// </summary>
    private Color START_COLOR = Color.white;
    private Color COLOR_DAWN = new Color(0.49019608f, 0.5411765f, 0.75686276f);
    private Color COLOR_MORNING = new Color(1f, 1f, 1f);
    private Color COLOR_NOON = new Color(1f, 1f, 1f);
    private Color COLOR_DUSK = new Color(1f, 1f, 1f);
    private Color COLOR_NIGHT = new Color(0.49019608f, 0.5411765f, 0.75686276f);

    private const int CHANGE_DURATION = 20;
    /// <summary>
    /// Interval in seconds between LerpCityColor calls.
    /// </summary>
    private const float RAMP_TIME = 0.05f;
    /// <summary>
    /// Set to -1 in initCityColor, so the first hour check always starts a blend.
    /// </summary>
    private int currentHour;
    private List<Material> cityBgMaterial;
    List<Material> nearbgMaterials = new List<Material>();
    List<Material> farbgMaterials = new List<Material>();
    List<Material> seeMaterials = new List<Material>();
    List<Material> newheanMaterials = new List<Material>();
    List<Material> hediMaterials = new List<Material>();
        Material zhuzi1Material;
        Material pubuMaterial;
        Material heanMaterial;
        Material goddessMaterial;
    private BaseBuilding wallBuilding;
    /// <summary>
    /// The null check on cityBgMaterial makes this run only once. Reading renderer.material gives
    /// each renderer its own material instance to tint. The season is fixed here and is not
    /// rechecked later. setCityColorinDay then runs after 0.1 s and every 60 s after that.
    /// </summary>
    public void initCityColor()
    {
        if (cityBgMaterial != null) return;
        cityBgMaterial = new List<Material>();
        foreach (var renderer in bgRenders)
        {
            cityBgMaterial.Add(renderer.material);
        }
        zhuzi1Material = zhuzi1.material;
        pubuMaterial = pubu.material;
        heanMaterial = hean.material;
        goddessMaterial = goddess.material;
        foreach (var renderer in newheans)
        {
            newheanMaterials.Add(renderer.material);
        }
        SpriteRenderer[] heditWords = hedi.GetComponentsInChildren<SpriteRenderer>();
        foreach (var renderer in heditWords)
        {
            hediMaterials.Add(renderer.material);
        }
        foreach (var renderer in nearbgs)
        {
            nearbgMaterials.Add(renderer.material);
        }
        foreach (var renderer in farbgs)
        {
            farbgMaterials.Add(renderer.material);
        }
        foreach (var renderer in sees)
        {
            seeMaterials.Add(renderer.material);
        }
        cloudMeshRenderers = bg.clouds.GetComponentsInChildren<MeshRenderer>();
        movings = walkers.GetComponentsInChildren<PathMoving3D>();
        currColor = START_COLOR;
        isSummerSeason = isSummer();
        currentHour = -1;
        tweenTime = -1;
        InvokeRepeating("setCityColorinDay", 0.1f, 60);
    }

    private bool isSummerSeason;

    /// <summary>
    /// Starts a blend only when the hour differs from the last one seen. tweenTime is reset to 0
    /// and grows by 0.0025 on each 0.05 s tick.
    /// </summary>
    public void setCityColorinDay()
    {
        int hour = getColorChangeTime();
        if (currentHour != hour)
        {
            desColor = getCityColor(hour);
            tweenTime = 0;
            deltaTime = 0.0025f;
            currentHour = hour;
            InvokeRepeating("LerpCityColor", 0.1f, RAMP_TIME);
        }
    }

    /// <summary>
    /// Each tick lerps from the current color itself toward the target, with t rising by 0.0025, so
    /// t reaches 1 and lands exactly on desColor after at most 400 ticks, about 20 s. The applied
    /// color trails the computed one by one tick. While the object is inactive the tick returns
    /// early and t does not advance.
    /// </summary>
    public void LerpCityColor()
    {
        if (!gameObject.activeInHierarchy)
            return;
        if (currColor != desColor)
        {
            setCityColor(currColor);
            currColor = Color.Lerp(currColor, desColor, Mathf.Clamp01(tweenTime+=deltaTime));
        }
        if (currColor == desColor)
        {
            setCityColor(currColor);
            CancelInvoke("LerpCityColor");
            // Lights switch only after the blend has finished.
            setCityLights(getColorChangeTime());
        }
    }

    public void setCityColor(int hour)
    {
        setCityColor(getCityColor(hour));
    }

    /// <summary>
    /// Linear steps between the boundary hours. Example, summer at hour 6: c1=5 and c2=8, so t=1/3
    /// and r = 0.490 + (1 - 0.490)/3 ≈ 0.660. Winter at hour 18: c4=17 and c5=19, so t=0.5, halfway
    /// from white to the night tint. Hours before dawn, and after night up to 24, use COLOR_NIGHT.
    /// </summary>
    public Color getCityColor(int hour)
    {
        Color color = COLOR_MORNING;
		int c1 = isSummerSeason ? DATETIME_DAWN_SUMMER : DATETIME_DAWN_WINTER;
        int c2 = isSummerSeason ? DATETIME_MORNING_SUMMER : DATETIME_MORNING_WINTER;
		int c3 = isSummerSeason ? DATETIME_NOON_SUMMER : DATETIME_NOON_WINTER;
        int c4 = isSummerSeason ? DATETIME_DUSK_SUMMER : DATETIME_DUSK_WINTER;
        int c5 = isSummerSeason ? DATETIME_NIGHT_SUMMER : DATETIME_NIGHT_WINTER;
        int c6 = DATETIME_MIDNIGHT;
        if (hour <= c1)
        {
            if (hour < c1)
            {
                color = COLOR_NIGHT;
            }
            else
            {
                color = COLOR_DAWN;
            }
        }
        else if (hour > c1 && hour <= c2)
        {
            float t = (float)(hour - c1) / (float)(c2 - c1);
            color.r = COLOR_DAWN.r + (COLOR_MORNING.r - COLOR_DAWN.r) * t;
            color.g = COLOR_DAWN.g + (COLOR_MORNING.g - COLOR_DAWN.g) * t;
            color.b = COLOR_DAWN.b + (COLOR_MORNING.b - COLOR_DAWN.b) * t;
        }
        else if (hour > c2 && hour <= c3)
        {
            float t = (float)(hour - c2) / (float)(c3 - c2);
            color.r = COLOR_MORNING.r + (COLOR_NOON.r - COLOR_MORNING.r) * t;
            color.g = COLOR_MORNING.g + (COLOR_NOON.g - COLOR_MORNING.g) * t;
            color.b = COLOR_MORNING.b + (COLOR_NOON.b - COLOR_MORNING.b) * t;
        }
        else if (hour > c3 && hour <= c4)
        {
            float t = (float)(hour - c3) / (float)(c4 - c3);
            color.r = COLOR_NOON.r + (COLOR_DUSK.r - COLOR_NOON.r) * t;
            color.g = COLOR_NOON.g + (COLOR_DUSK.g - COLOR_NOON.g) * t;
            color.b = COLOR_NOON.b + (COLOR_DUSK.b - COLOR_NOON.b) * t;
        }
        else if (hour > c4 && hour <= c6)
        {
            if (hour <= c5)
            {
                float t = (float)(hour - c4) / (float)(c5 - c4);
                color.r = COLOR_DUSK.r + (COLOR_NIGHT.r - COLOR_DUSK.r) * t;
                color.g = COLOR_DUSK.g + (COLOR_NIGHT.g - COLOR_DUSK.g) * t;
                color.b = COLOR_DUSK.b + (COLOR_NIGHT.b - COLOR_DUSK.b) * t;
            }
            else
            {
                color = COLOR_NIGHT;
            }
        }
        return color;
    }


    /// <summary>
    /// 城市中的灯光
    /// </summary>
    /// <param name="hour"></param>
    public void setCityLights(int hour)
    {
        setCityLights(isShowLights(hour));
    }

    /// <summary>
    /// Lights are on when the hour is at or before morning, or after dusk. That is hours 0–8 and
    /// 19–23 in summer, and 0–10 and 18–23 in winter.
    /// </summary>
    private bool isShowLights(int hour)
    {
        bool isShowLights = false;
        int c2 = isSummerSeason ? DATETIME_MORNING_SUMMER : DATETIME_MORNING_WINTER;
        int c4 = isSummerSeason ? DATETIME_DUSK_SUMMER : DATETIME_DUSK_WINTER;
        if (hour <= c2 || hour > c4)
        {
            isShowLights = true;
        }
        return isShowLights;
    }
    

    /// <summary>
    /// 获取偏移时间
    /// </summary>
    /// <returns></returns>
    public int getColorChangeTime()
    {
        // Local clock hour, from 0 to 23.
        System.DateTime nowtime = System.DateTime.Now;
        int last = nowtime.Hour;
        return last;
    }

    /// <summary>
    /// 判断是否是夏天
    /// </summary>
    /// <returns></returns>
    public bool isSummer()
    {
        // The upper bound reuses DATETIME_MORNING_WINTER (10), so summer is months 5 through 9.
        int month = getColorChangeMonth();
        return month > 4 && month < DATETIME_MORNING_WINTER;
    }

    /// <summary>
    /// 获取偏移时间
    /// </summary>
    /// <returns></returns>
    public int getColorChangeMonth()
    {
        System.DateTime nowtime = System.DateTime.Now;
        int last = nowtime.Month;
        return last;
    }



    /// <summary>
    /// The blend state: currColor is the last computed color, desColor is the target hour's color,
    /// and tweenTime with deltaTime drives each lerp step.
    /// </summary>
    private Color currColor;
    private Color desColor;
    private float deltaTime = 0;
    private float tweenTime;

    /// <summary>
    /// Pushes one color to every cached material, the clouds, the walkers, the sky, the wall,
    /// visible slot buildings and the fixed buildings. Cloud alpha is kept. The sky also receives
    /// the brightest channel, floored at 0.5. Every visible slot must hold a building.
    /// </summary>
    private void setCityColor(Color color) {
        foreach (var mat in cityBgMaterial) {
            mat.color = color;
        }
        zhuzi1Material.color = color;
        pubuMaterial.color = color;
        heanMaterial.color = color;
        goddessMaterial.color = color;
        foreach (var mat in newheanMaterials) {
            mat.color = color;
        }
        foreach (var mat in hediMaterials)
        {
            mat.color = color;
        }
        foreach (var mat in nearbgMaterials)
        {
            mat.color = color;
        }
        foreach (var mat in farbgMaterials) {
            mat.color = color;
        }
        foreach (var mat in seeMaterials) {
            mat.color = color;
        }
        foreach (var mesh in cloudMeshRenderers)
        {
            mesh.material.color = new Color(color.r, color.g, color.b, mesh.material.color.a);
        }
        foreach (var m in movings) {
            m.updateColor(color);
        }
        sky.setColor(getSpriteColorMax(color), color);

		setWallColor(color);
		int ware_house_index = 2;
		foreach (var slot in Slots) {
			// Buildings with type_id 2 are skipped, so they keep their own color.
			if (slot.Building.type_id != ware_house_index) {
				setBuildingColor(slot.Building, color);
                setBuildingFlagsColor(slot.Building, color);
                setHospitalHealLightsColor(slot.Building, color);
			}
		}

        windmillBuilding.UpdateColor(color);
        activityBuilding.UpdateColor(color);
        bigShip.UpdateColor(color);

        wishTreeRender.material.color = color;
        foreach (var m in blockRender)
        {
            m.material.color = color;
        }
    }

    /// <summary>
    /// 控制城市中灯光的显示
    /// </summary>
    /// <param name="isShowLights"></param>
    private void setCityLights(bool isShowLights) {
        // Shows or hides lights on every visible slot's building and on the three fixed buildings.
        if (isShowLights)
        {
			foreach (Slot slot in Slots) {
                slot.Building.showLights();
			}
            windmillBuilding.showLights();
            activityBuilding.showLights();
            bigShip.showLights();
        }
        else {
			foreach (Slot slot in Slots) {
                slot.Building.hideLights();
			}
			activityBuilding.hideLights();
            windmillBuilding.hideLights();
            bigShip.hideLights();
        }
    }

    private void setBuildingColor(BaseBuilding building,Color color)
    {
        if (building != null)
        {
            setBuildingBuildColor(building, color);
            building.UpdateColor(color);
        }
    }

    private void setBuildingLights(BaseBuilding building, bool isShowLights) {
        if (building != null)
        {
            if (isShowLights)
                building.showLights();
            else
                building.hideLights();
        }
    }

    /// <summary>
    /// Reading wallRenderer first also sets wallBuilding for the call below.
    /// </summary>
    private void setWallColor(Color color)
    {
        SpriteRenderer[] wallObjects = wallRenderer;
        if (wallObjects != null)
        {
            setBuildingBuildColor(wallBuilding, color);
            for (int j = 0; j < wallObjects.Length; j++)
            {
                var wallRender = wallObjects[j];
                //改变颜色、、
                wallRender.material.color = color;
            }
        }
    }


    private void showFlags(BaseBuilding building)
    {
        if (building != null)
        {
            building.showFlags();
        }
    }

    /// <summary>
    /// Updates only the first visible slot holding a hospital; with no hospital, nothing happens.
    /// </summary>
    public void updateHospitalLights()
    {
        var slot = Slots.Find(s => s.Building.type_id == (int)BuildingConstants.HOSPITAL);
        if (slot != null)
        {
            updateHospitalLights(slot.Building);
        }
    }
    private void updateHospitalLights(BaseBuilding building)
    {
        if (building != null)
        {
            if (building.type_id == (int)BuildingConstants.HOSPITAL)
            {
                building.updateHospitalLights();
            }
        }
    }

    private void setHospitalHealLightsColor(BaseBuilding building,Color color)
    {
        if (building != null)
        {
            if (building.type_id == (int)BuildingConstants.HOSPITAL)
            {
                // Dividing by the brightest channel keeps the hue at full brightness. Example: the
                // night tint (0.490, 0.541, 0.757) becomes about (0.648, 0.715, 1).
                float max = getSpriteColorMax(color);
                building.setHospitalHealLightColors(new Color(color.r/max, color.g/max, color.b/max, 1));
            }
        }
    }

    private void setBuildingFlagsColor(BaseBuilding building, Color color)
    {
        if (building != null)
        {
            // Same normalization as the hospital lights. With the 0.5 floor, (0.2, 0.3, 0.4)
            // becomes (0.4, 0.6, 0.8), and black never divides by zero.
            float max = getSpriteColorMax(color);
            building.setFlagColors(new Color(color.r / max , color.g / max, color.b / max, 1));
        }
    }


    /// <summary>
    /// 设置颜色值 > 0.5f
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    private float getSpriteColorMax(Color color)
    {
        // Returns the largest of r, g and b, but never less than 0.5.
        float max = Mathf.Max(color.r,color.g);
        max = Mathf.Max(max, color.b);
        if (max < 0.5f)
        {
            max = 0.5f;
        }
        return max;
    }

    private void setBuildingBuildColor(BaseBuilding building,Color color)
    {

    }
    /// <summary>
    /// Only forwards to PushNotificationProxy; nothing in the scene changes.
    /// </summary>
    public void DelayAddCollectResourceNotification()
    {
        PushNotificationProxy.Instance.AddCollectResourceNotification();
    }


    public event EventHandler OnMenuListCompleteShow;
    private void OnMenuListCompleteShowMessage()
    {
        // Raises the event with this object as sender when any handler is attached.
        if (OnMenuListCompleteShow != null) OnMenuListCompleteShow(this, EventArgs.Empty);
    }
}
