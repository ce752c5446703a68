/*
 * Places and manages markers in world space over city buildings: help flags for workers,
 * collection and free flags, progress bars, and animations for idle training buildings, resource
 * boosts, blacksmith crafting, troop arrivals and upgrades. Each kind of marker is cached in its
 * own dictionary, so repeated Show calls reuse the instance and Remove calls destroy it. A shared
 * id list stops a removed flag from being recreated until a matching Final call clears the id, so
 * callers pair Remove with Final to allow the flag to show again. Flag fill levels are refreshed
 * by repeating one-second Invoke timers. Clicks are passed back out through the OnCollect and
 * OnAllianceHelp events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelveLia;
using SELSAVIO;

public class InCityUI : MonoBehaviour
{
	public MenuList circleMenu;
	/// <summary>
	/// Help flags keyed by worker id.
	/// </summary>
	private Dictionary<long, CollectionFlag> helpFlag = new Dictionary<long, CollectionFlag>();
	/// <summary>
	/// Holds two kinds of flag in one map: resource flags keyed by building id and free flags keyed
	/// by worker id. updateResource skips entries that have a worker set, and updateFree acts only
	/// on entries whose worker is a building worker.
	/// </summary>
	private Dictionary<long, CollectionFlag> collectionFlag = new Dictionary<long, CollectionFlag>();
	/// <summary>
	/// Progress bars keyed by the id passed to ShowProgressBar. That id is also compared against
	/// building type constants.
	/// </summary>
	private Dictionary<int, CityWorkerBar> workerBarDic = new Dictionary<int, CityWorkerBar>();
	/// <summary>
	/// At most one idle animation per training-building type id.
	/// </summary>
	private Dictionary<int, GameObject> buildingSleepAniDic = new Dictionary<int, GameObject>();
	/// <summary>
	/// Resource boost animations keyed by slot id.
	/// </summary>
	private Dictionary<int, GameObject> resourceUpAniDic = new Dictionary<int, GameObject>();
	public CityWorkerBar workeBarPrefab;
	/// <summary>
	/// Template flag. Its prefab fields are instantiated for each flag, and its parent becomes the
	/// parent of every flag. The object itself is hidden in Awake.
	/// </summary>
	public CityFlag flag;
	public event Action<BuildingVO> OnCollect;
	public event Action<Worker> OnAllianceHelp;
	public GameObject buildingSleepAni;
	public GameObject buildingUpgradeEffect;
	public GameObject castleUpgradeEffect;
	public GameObject resourceUpAni;
	public GameObject BlacksmithWorkingAni;
    public TroopCollectAnimation TroopCollectingAni;
	/// <summary>
	/// The single blacksmith crafting animation, or null when none is shown.
	/// </summary>
	private GameObject blacksmithWorkingAniDic=null;
	private ParticleSystem[] buildingUpgradeEffects;
	private ParticleSystem[] castleUpgradeEffects;
	
	/// <summary>
	/// Ids whose flag was removed and must not be recreated by a Show call until a matching Final
	/// method takes them out. Help, free and resource ids all share this one list.
	/// </summary>
	List<long> removeCollectFlags = new List<long>();

	/// <summary>
	/// Caches the particle children of both upgrade effects before hiding them, because the show
	/// and hide methods toggle those cached arrays.
	/// </summary>
	public void Awake ()
	{
		flag.gameObject.SetActive (false);
		buildingUpgradeEffects = buildingUpgradeEffect.GetComponentsInChildren<ParticleSystem> ();	
		castleUpgradeEffects = castleUpgradeEffect.GetComponentsInChildren<ParticleSystem>();

		hideBuildingUpgradeEffect ();
	}
	
	public void ShowCircleMenu(Vector3 pos, Dictionary<string, int> dic)
	{
		circleMenu.gameObject.SetActive (true);
		circleMenu.transform.position = pos;
		gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Destroys the help flag and adds the worker id to removeCollectFlags, so a later ShowHelp
	/// will not recreate it until ShowHelpFinal or RemoveHelpFinal clears the id. An unknown id
	/// changes nothing.
	/// </summary>
	public void RemoveHelp(long workerId)
	{
		if (helpFlag.ContainsKey (workerId)) {
			if (helpFlag[workerId].gameObject != null) {
				Destroy (helpFlag [workerId].gameObject);
			}

			helpFlag.Remove (workerId);
			if (!removeCollectFlags.Contains(workerId))
			{
				removeCollectFlags.Add(workerId);
			}
		}
	}
	
	/// <summary>
	/// Reuses the cached flag or, when the id is not blocked, instantiates the help prefab for
	/// building, research, hospital and castle-fire workers. Every call repositions and re-enables
	/// the flag. A blocked id with no cached flag leaves _flag null, and nothing is shown.
	/// </summary>
	public void ShowHelp(Worker worker, Vector3 position)
	{
		CollectionFlag _flag = null;
		if (helpFlag.ContainsKey (worker.id)) {
			_flag = helpFlag[worker.id];
		} else {
			if(!isRemoveCollectContains(worker.id))
			{
				switch (worker.type) {
				case WorkerType.BUILDING:
				case WorkerType.RESEARCH:
				case WorkerType.HOSPITAL:
				case WorkerType.CASTLE_FIRE:
					_flag = GameObject.Instantiate (flag.helpFlag) as CollectionFlag;
					break;
				}
				_flag.worker = worker;
				helpFlag [worker.id] = _flag;
			}
		}

		if (_flag != null)
		{
			_flag.transform.parent = flag.transform.parent;
			_flag.transform.localRotation = Quaternion.identity;
			_flag.transform.localScale = new Vector3 (0.03f, 0.03f, 0.03f);
			_flag.transform.position = position;
			// The position is set in world space and then raised 1.5 units in the parent's local
			// space, so the flag floats above the building.
			Vector3 p = _flag.transform.localPosition;
			p.y += 1.5f;
			_flag.transform.localPosition = p;

			BoxCollider boxCollider = _flag.GetComponent (typeof(BoxCollider)) as BoxCollider;
			// The castle-fire flag and the flag for the castle building sit higher, so their click box
			// is centred at 108 instead of 10.
			if (worker.type == WorkerType.CASTLE_FIRE || (worker.type == WorkerType.BUILDING && worker.buildingWorker != null && worker.buildingWorker.b_type == (int)BuildingConstants.CASTLE))
			{
				boxCollider.center = new Vector3 (0, 108f,0);
			}
			else
			{
				boxCollider.center = new Vector3 (0, 10f, 0);
			}
			// At the 0.03 scale this box spans 4.5 by 4.5 units in the parent's space.
			boxCollider.size = new Vector3 (150, 150, 1);

			_flag.gameObject.SetActive (true);
		}
	}
	
	/// <summary>
	/// Removes the flag and then clears its block, so the next ShowHelp can create a fresh one.
	/// </summary>
	public void RemoveHelpFinal(long workerId)
	{
		RemoveHelp (workerId);
		if (removeCollectFlags.Contains (workerId))
		{
			removeCollectFlags.Remove(workerId);
		}
	}
	
	/// <summary>
	/// Only lifts the block; the flag appears on the next ShowHelp call.
	/// </summary>
	public void ShowHelpFinal(long workerId)
	{
		if (removeCollectFlags.Contains (workerId))
		{
			removeCollectFlags.Remove(workerId);
		}
	}
	
	/// <summary>
	/// Creates a flag only when none is cached and the id is not blocked. A cached flag stays where
	/// it is, and only its update timer restarts. The prefab follows the building type. For the
	/// blacksmith, id is matched against EQUIP_CLASS to choose the equipment icon shown on the
	/// flag.
	/// </summary>
	public void ShowResource (BuildingVO build, Vector3 position, int id = 0)
	{
		CollectionFlag _flag = null;
		if (collectionFlag.ContainsKey (build.id)) {
			_flag = collectionFlag [build.id];
		} else {
			if (!isRemoveCollectContains (build.id)) {
				switch ((BuildingConstants)build.type_id) {
				case BuildingConstants.FARM:
					_flag = GameObject.Instantiate (flag.foodPrefab) as CollectionFlag;
					break;
				case BuildingConstants.LOGGINGCAMP:
					_flag = GameObject.Instantiate (flag.woodPrefab) as CollectionFlag;
					break;
				case BuildingConstants.QUARRY:
					_flag = GameObject.Instantiate (flag.stonePrefab) as CollectionFlag;
					break;
				case BuildingConstants.MINE:
					_flag = GameObject.Instantiate (flag.oreFlag) as CollectionFlag;
					break;
				case BuildingConstants.BARRACKS:
				case BuildingConstants.STABLES:
				case BuildingConstants.RANGE:
				case BuildingConstants.CHARIOT:
					_flag = GameObject.Instantiate (flag.troopFlag) as CollectionFlag;
					break;
				case BuildingConstants.WALLS:
					_flag = GameObject.Instantiate (flag.trapFlag) as CollectionFlag;
					break;
				case BuildingConstants.HOSPITAL:
					_flag = GameObject.Instantiate (flag.hospitalFlag) as CollectionFlag;
					break;
				case BuildingConstants.CASTLE:
					_flag = GameObject.Instantiate (flag.castleFireFlag) as CollectionFlag;
					break;
				case BuildingConstants.BLACKSMITH:
					_flag = GameObject.Instantiate (flag.equipFlag) as CollectionFlag;
					UITexture craftFlagSprite= _flag.transform.GetComponentInChildren<UITexture>();
					EquipGDS _equip = GDSManager.Instance.equipmentBuffGDS.Find(vo => vo.EQUIP_CLASS == id);
					craftFlagSprite.mainTexture = EquipProxy.Instance.loadIcoTexture(_equip.EQUIP_ID);
				break;
			}
				_flag.buildVO = build;
				collectionFlag [build.id] = _flag;
			
				_flag.transform.parent = flag.transform.parent;
				_flag.transform.localRotation = Quaternion.identity;
				_flag.transform.localScale = new Vector3 (0.03f, 0.03f, 0.03f);
				_flag.transform.position = position;
				Vector3 p = _flag.transform.localPosition;
				p.y += 1.5f;
				_flag.transform.localPosition = p;

				BoxCollider colider = _flag.GetComponent (typeof(BoxCollider)) as BoxCollider;
				// Uses the same 108 versus 10 click-box centre as ShowHelp, chosen here by the
				// building's type id.
				colider.center = new Vector3 (0, build.type_id == (int)BuildingConstants.CASTLE ? 108 : 10, 0);
				colider.size = new Vector3 (150, 150, 1);
				// The castle building gets the castle-fire flag, which is visible only while CityProxy
				// allows it.
				if (build.type_id != (int)BuildingConstants.CASTLE) {
					_flag.gameObject.SetActive (true);
				} else {
					_flag.gameObject.SetActive (CityProxy.Instance.isShowCastleFire);
				}
			}
		}

		// Cancelling first keeps a single repeating timer per method; the first tick runs at once
		// and then every second. Castle flags tick updateCastleFire and all others tick
		// updateResource. The idle animation is removed because the building now has output.
		if (_flag != null) {
			string invokeStr = build.type_id == (int)BuildingConstants.CASTLE ? "updateCastleFire" : "updateResource";
			if(IsInvoking(invokeStr))
			{
				CancelInvoke(invokeStr);
			}

			InvokeRepeating (invokeStr, 0f, 1f);
			RemoveBuildingSleepAni (build.type_id);
		}
	}
	
	/// <summary>
	/// Refreshes the fill of every resource flag from its building's resourcePercent. It skips the
	/// castle's entry and free flags, which carry a worker.
	/// </summary>
	private void updateResource ()
	{
		if (CityProxy.Instance == null)
			return;

		foreach (KeyValuePair<long, CollectionFlag> item in collectionFlag) {
			if (item.Key != CityProxy.Instance.City.CastleID && item.Value.worker == null) {
					item.Value.SetPrecent(item.Value.buildVO.resourcePercent);
				}				
		}	
	}

	/// <summary>
	/// Sets the castle flag's fill from the castle fire time percentage, only when that flag
	/// exists.
	/// </summary>
	private void updateCastleFire ()
	{
		if (collectionFlag.ContainsKey (CityProxy.Instance.City.CastleID)) {
			collectionFlag [CityProxy.Instance.City.CastleID].SetPrecent (CastleFireProxy.Instance.fireTimePercent());
		}
	}
	
	public bool HaveCollectFlag (BuildingVO buildVO)
	{
		if (collectionFlag != null && buildVO != null) {
			// The castle's flag is the castle fire, not a collectable resource.
			return collectionFlag.ContainsKey(buildVO.id) && buildVO.type_id != (int)BuildingConstants.CASTLE;
		}		
		return false;
	}

	/// <summary>
	/// Scans all flags for a free flag whose building worker targets this building id. The map key
	/// for a free flag is the worker id, so a direct lookup by building id cannot find it.
	/// </summary>
	public bool HaveFreeFlag (BuildingVO buildVO)
	{
		if (collectionFlag != null && buildVO != null)
		{
			foreach (CollectionFlag _flag in collectionFlag.Values)
			{
				if (_flag.worker != null && _flag.worker.type == WorkerType.BUILDING && _flag.worker.buildingWorker != null && _flag.worker.buildingWorker.b_id == buildVO.id)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool HaveHelpFlag(Worker worker)
	{
		if (helpFlag != null && worker != null) {
			return helpFlag.ContainsKey (worker.id);
		}
		return false;
	}

	/// <summary>
	/// Skips workers that have no building or whose building id is 0. A blocked worker id with no
	/// cached flag gets nothing. Otherwise the flag, new or cached, receives the callbacks and the
	/// worker and is repositioned on every call. The updateFree timer is then restarted so its
	/// first tick runs at once.
	/// </summary>
	public void ShowFree (Vector3 position, Worker worker, System.Action showHelpCallBack, System.Action removeHelpCallBack)
	{
		if (worker == null || worker.buildingWorker == null || worker.buildingWorker.b_id == 0)
			return;

		CollectionFlag _flag = null;
		if (collectionFlag.ContainsKey (worker.id)) {
			_flag = collectionFlag [worker.id];
		} else {
			if(!isRemoveCollectContains(worker.id))
			{
				_flag = GameObject.Instantiate (flag.freeFlag) as CollectionFlag;
				collectionFlag[worker.id] = _flag;

				// The parent is set only at creation; later calls keep it.
				_flag.transform.parent = flag.transform.parent;
			}
		}

		if (_flag != null) {
			if(IsInvoking("updateFree"))
			{
				CancelInvoke("updateFree");
			}

			_flag.removeHelpCallBack = removeHelpCallBack;
			_flag.showHelpCallBack = showHelpCallBack;
			_flag.worker = worker;
			_flag.transform.localRotation = Quaternion.identity;
			_flag.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			_flag.transform.position = position;
			Vector3 p = _flag.transform.localPosition;
			p.y += 1.5f;
			_flag.transform.localPosition = p;
			
			BoxCollider colider = _flag.GetComponent (typeof(BoxCollider)) as BoxCollider;
			colider.center = new Vector3 (0, worker.buildingWorker.b_type == (int)BuildingConstants.CASTLE ? 108 : 10, 0);
			colider.size = new Vector3 (150, 150, 1);
			
			_flag.gameObject.SetActive (true);

			InvokeRepeating("updateFree", 0f, 1f);
		}
	}

	/// <summary>
	/// Same destroy-and-block behaviour as RemoveHelp, applied to free flags in collectionFlag.
	/// </summary>
	public void RemoveFree(long workerId)
	{
		if (collectionFlag.ContainsKey (workerId)) {
			if(collectionFlag[workerId].gameObject != null)
			{
				Destroy(collectionFlag[workerId].gameObject);
			}		
			collectionFlag.Remove(workerId);

			if (!removeCollectFlags.Contains(workerId))
			{
				removeCollectFlags.Add(workerId);
			}
		}
	}

	/// <summary>
	/// Removes and unblocks, so the next ShowFree can recreate the flag.
	/// </summary>
	public void RemoveFreeFinal (long workerId)
	{
		RemoveFree (workerId);
		
		if (removeCollectFlags.Contains (workerId))
		{
			removeCollectFlags.Remove(workerId);
		}
	}
	
	public void ShowFreeFinal(long workerId)
	{
		if (removeCollectFlags.Contains (workerId))
		{
			removeCollectFlags.Remove(workerId);
		}
	}

	/// <summary>
	/// On each tick, every flag that belongs to a building worker updates its own free status.
	/// </summary>
	private void updateFree()
	{
		foreach (KeyValuePair<long, CollectionFlag> item in collectionFlag) {
			if (item.Value.worker != null && item.Value.worker.type == WorkerType.BUILDING)
			{
				item.Value.SetFreeStatus(); 
			}
		}
	}

	public bool isRemoveCollectContains(long id)
	{
		return removeCollectFlags.Contains (id);
	}

	public void OnCollectionClick (BuildingVO vo)
	{
		if (OnCollect != null) {
			OnCollect.Invoke (vo);
		}
	}
	/// <summary>
	/// The flag is removed only when a handler is subscribed; with no handler the click changes
	/// nothing.
	/// </summary>
	public void OnAllianceHelpClick (Worker worker)
	{
		if (OnAllianceHelp != null) {
			OnAllianceHelp.Invoke (worker);
			RemoveHelp (worker.id);
		}
	}
	
	/// <summary>
	/// Removes the resource flag and then clears the block that RemoveResource adds, so
	/// ShowResource can recreate it.
	/// </summary>
	public void RemoveResourceFinal(BuildingVO build, Vector3 position, bool isShowBuildingSleep = true)
	{
		RemoveResource (build, position, isShowBuildingSleep);
		
		if (removeCollectFlags.Contains (build.id))
		{
			removeCollectFlags.Remove(build.id);
		}
	}
	
	/// <summary>
	/// Only lifts the block; the flag appears on the next ShowResource call.
	/// </summary>
	public void ShowResourceFinal(BuildingVO build, Vector3 position)
	{
		if (removeCollectFlags.Contains (build.id))
		{
			removeCollectFlags.Remove(build.id);
		}
	}
	
	/// <summary>
	/// Destroys and blocks the building's flag when one exists. The idle animation is requested by
	/// type id even when there was no flag, and ShowBuildingSleepAni accepts only the training
	/// types.
	/// </summary>
	public void RemoveResource (BuildingVO build, Vector3 position, bool isShowBuildingSleep = true)
	{

		if (collectionFlag.ContainsKey (build.id)) {
			Destroy (collectionFlag [build.id].gameObject);
			collectionFlag.Remove (build.id);		
			
			if (!removeCollectFlags.Contains (build.id))
			{
				removeCollectFlags.Add(build.id);
			}
		}
		
		if (isShowBuildingSleep) {
			ShowBuildingSleepAni (build.type_id, position);
		}
	}
	
	/// <summary>
	/// Creates the bar on first use of an id, lowering it by 0.76 + 0.9 = 1.66 local units and
	/// setting its icon. Later calls update only the slider and the time, so the icon and position
	/// stay fixed. Percent is on a 0 to 100 scale; for example, 45 gives a slider value of 0.45.
	/// The id is then treated as a building type to stop the idle animation and start the training
	/// and blacksmith animations.
	/// </summary>
	public void ShowProgressBar (int id, float percent, string time, string ico, Vector3 position)
	{
		CityWorkerBar bar;
		if (workerBarDic.ContainsKey (id)) {
			bar = workerBarDic [id];
		} else {
			bar = GameObject.Instantiate (workeBarPrefab) as CityWorkerBar;
			bar.transform.parent = base.transform;
			bar.transform.Reset ();
			
			bar.transform.localScale = new Vector3 (0.03f, 0.03f, 0.03f);
			
			workerBarDic [id] = bar;
			bar.transform.position = position;
			Vector3 p = bar.transform.localPosition;
			p.y = p.y - 0.76f - 0.9f;
			bar.transform.localPosition = p;

			bar.gameObject.SetActive (true);
			bar.ico.spriteName = ico;
		}
		
		bar.slider.value = percent / 100;
		bar.lblTime.text = time;
		
		RemoveBuildingSleepAni (id);
		showBuildingTranAni (id);
		ShowBlacksmithWorkingAni (id, position);
	}
	
	/// <summary>
	/// Destroys the bar if there is one. Even when no bar existed, it then shows the idle animation
	/// when asked, stops the training animation and tries to remove the blacksmith animation.
	/// </summary>
	public void RemoveProgressBar (int id, Vector3 position, bool isShowBuildingSleep = true)
	{
		if (workerBarDic.ContainsKey (id)) {
			Destroy(workerBarDic[id].gameObject);
			workerBarDic.Remove(id);
		}
		
		if (isShowBuildingSleep) {
			ShowBuildingSleepAni (id, position);
		}
		hideBuildingTranAni (id);
		RemoveBlacksmithWorkingAni (id);
	}
	
	/// <summary>
	/// Only barracks, stables, range, chariot and mensa types get an idle animation, at most one
	/// per type. Other ids are ignored.
	/// </summary>
	public void ShowBuildingSleepAni (int id, Vector3 position)
	{
		if (id == (int)BuildingConstants.STABLES 
			|| id == (int)BuildingConstants.BARRACKS
			|| id == (int)BuildingConstants.RANGE
			|| id == (int)BuildingConstants.CHARIOT
            || id == (int)BuildingConstants.MENSA)
        {
			if (!buildingSleepAniDic.ContainsKey (id)) {
				GameObject ani = GameObject.Instantiate (buildingSleepAni) as GameObject;
				ani.transform.parent = base.transform;
				ani.transform.Reset ();
				
				ani.transform.localScale = new Vector3 (0.02f, 0.02f, 0.02f);
				
				buildingSleepAniDic [id] = ani;
				ani.transform.position = position;
				ani.gameObject.SetActive (true);
			}
		}
	}
	
	public void RemoveBuildingSleepAni (int id)
	{
		if (id == (int)BuildingConstants.STABLES 
			|| id == (int)BuildingConstants.BARRACKS
			|| id == (int)BuildingConstants.RANGE
			|| id == (int)BuildingConstants.CHARIOT
            || id == (int)BuildingConstants.MENSA)
        {
			if (buildingSleepAniDic.ContainsKey (id)) {
				Destroy(buildingSleepAniDic[id].gameObject);
				buildingSleepAniDic.Remove(id);
			}
		}
	}
	
	/// <summary>
	/// Shown only while the equipment craft worker is busy and before its end time, and only if no
	/// blacksmith animation exists yet.
	/// </summary>
	public void ShowBlacksmithWorkingAni (int id, Vector3 position)
	{
		if (id == (int)BuildingConstants.BLACKSMITH) {
			Worker _equipCraftWorker=CityProxy.Instance.getEquipCraftWorker();
			if(_equipCraftWorker!=null && _equipCraftWorker.isBusy && !_equipCraftWorker.ReachEndTime && blacksmithWorkingAniDic==null)
			{
				GameObject ani = GameObject.Instantiate (BlacksmithWorkingAni) as GameObject;
				ani.transform.parent = base.transform;
				ani.transform.Reset ();
				ani.transform.localScale = new Vector3 (0.02f, 0.02f, 0.02f);
				blacksmithWorkingAniDic=ani;
				ani.transform.position = position;
				ani.gameObject.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Removed only once the craft worker has reached its end time; while crafting continues, the
	/// animation stays.
	/// </summary>
	public void RemoveBlacksmithWorkingAni (int id)
	{
		if (id == (int)BuildingConstants.BLACKSMITH) {
			Worker _equipCraftWorker=CityProxy.Instance.getEquipCraftWorker();
			if(_equipCraftWorker!=null && _equipCraftWorker.ReachEndTime && blacksmithWorkingAniDic!=null)
			{
				Destroy(blacksmithWorkingAniDic);
				blacksmithWorkingAniDic=null;
			}
		}
	}

	/// <summary>
	/// For barracks, range and stables, this finds the building of that type, finds its slot by
	/// slot id, and starts that slot's training animation.
	/// </summary>
	public void showBuildingTranAni(int id)
	{
		if (id == (int)BuildingConstants.BARRACKS || id == (int)BuildingConstants.RANGE || id == (int)BuildingConstants.STABLES)
        {
			BuildingVO _building = CityProxy.Instance.City.FindBuildingVOByType(id);
			if(_building != null)
			{
				Slot _slot = MainGame.Instance.city.Slots.Find(s=> s.Id == _building.slot);
				if(_slot != null)
				{
					(_slot.Building as TrainingBuilding).showTrainAnimator();
				}
			}
		}
	}

	/// <summary>
	/// Mirror of showBuildingTranAni that stops the training animation.
	/// </summary>
	public void hideBuildingTranAni (int id)
	{
        if (id == (int)BuildingConstants.BARRACKS || id == (int)BuildingConstants.RANGE || id == (int)BuildingConstants.STABLES)
        {
			BuildingVO _building = CityProxy.Instance.City.FindBuildingVOByType(id);
			if(_building != null)
			{
				Slot _slot = MainGame.Instance.city.Slots.Find(s=> s.Id == _building.slot);
				if(_slot != null)
				{
					(_slot.Building as TrainingBuilding).hideTrainAnimator();
				}
			}
		}
	}

    /// <summary>
    /// resTroops maps each troop type id to its count before the change. Each type in curTroops
    /// whose count rose, or that was absent before, gets one animation showing the gain. For
    /// example, before {5: 10}, with type 5 now at 14 and type 7 at 3, gives 4 of type 5 at index 0
    /// and 3 of type 7 at index 1. Types whose count stayed the same or fell get none.
    /// </summary>
    public void ShowTroopCollectAni(Vector3 position, Dictionary<int, int> resTroops, List<TroopVO> curTroops)
    {
        if (resTroops == null || curTroops == null)
            return;

        int index = 0;
        foreach (TroopVO troop in curTroops)
        {
            if (resTroops.ContainsKey(troop.type_id))
            {
                if (resTroops[troop.type_id] < troop.count)
                { 
                    // have new troop
                    createTroopCollectAni(troop.type_id, troop.count - resTroops[troop.type_id], troop.name, position, index++);
                }
            }
            else
            {
                // never have troop
                createTroopCollectAni(troop.type_id, troop.count, troop.name, position, index++);
            }
        }
    }

    /// <summary>
    /// These animations are kept in no dictionary, so none of the Remove methods destroy them. Each
    /// index adds one unit of tween delay, so the animations play one after another.
    /// </summary>
    private void createTroopCollectAni(int typeID, int count, string name, Vector3 position, int index)
    {
        GameObject ani = GameObject.Instantiate(TroopCollectingAni.gameObject) as GameObject;
        ani.transform.parent = base.transform;
        ani.transform.Reset();

        ani.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
        ani.transform.position = position;
        ani.gameObject.SetActive(true);

        TroopCollectAnimation aniClass = ani.GetComponent<TroopCollectAnimation>();
        aniClass.troopTex.mainTexture = CityProxy.Instance.loadTroopIcoTexture(typeID);
        aniClass.troopCount.text = name + " x " + count.FormatWithComma();

        // let them have different delay time
        ani.GetComponentInChildren<TweenPosition>().delay = index * 1;
        ani.GetComponentInChildren<TweenAlpha>().delay = index * 1;
    }

	public bool hasResourceUpAni(int slotID)
	{
		return resourceUpAniDic.ContainsKey(slotID);
	}
	
	/// <summary>
	/// Creates at most one animation per slot and tints its rotating texture for farm, logging
	/// camp, quarry and mine. Other types keep the prefab colour.
	/// </summary>
	public void ShowResourceUpAni (int slotID, Vector3 position, int type)
	{
		if (!resourceUpAniDic.ContainsKey (slotID)) {

			GameObject ani = GameObject.Instantiate (resourceUpAni) as GameObject;
			ani.transform.parent = base.transform;
			ani.transform.Reset ();
			
			ani.transform.localScale = new Vector3 (0.02f, 0.02f, 0.02f);
			ani.transform.position = position;
			
			UITexture fire = ani.transform.FindChild("rotation").GetComponentInChildren<UITexture>();

			switch((BuildingConstants)type)
			{
				case BuildingConstants.FARM:
				fire.color = new Color(0.5f, 0.99f, 0.5f);
					break;
				case BuildingConstants.LOGGINGCAMP:
				fire.color = new Color(0.99f, 0.99f, 0f);
					break;
				case BuildingConstants.QUARRY:
				fire.color = new Color(0f, 0.99f, 0.99f);
					break;
				case BuildingConstants.MINE:
				fire.color = new Color(0.5f, 0.5f, 0.99f);
					break;
				}
			
			ani.gameObject.SetActive (true);
			resourceUpAniDic [slotID] = ani;
		}
	}
	
	/// <summary>
	/// Clears progress bars only.
	/// </summary>
	public void RemoveAllRes()
	{
		RemoveAllProgressBar();
	}
	
	/// <summary>
	/// Clears idle animations, resource boost animations and every collection flag. Progress bars,
	/// help flags, the blacksmith animation and the block list are left as they are.
	/// </summary>
	public void removeAllAnimation()
	{
        RemoveAllBuildingSleepAni();
		RemoveAllResourceUpAni();
		RemoveAllResource();
	}

	public void RemoveResourceUpAni (int slotID)
	{
		if (resourceUpAniDic.ContainsKey (slotID)) {
			Destroy(resourceUpAniDic[slotID].gameObject);
			resourceUpAniDic.Remove(slotID);
		}
	}
	
	/// <summary>
	/// Destroys every flag in collectionFlag, free flags included, then tells each farm, logging
	/// camp, quarry and mine building to hide its collectable resource. The map is cleared after
	/// the loop because it cannot change while it is being enumerated.
	/// </summary>
	public void RemoveAllResource ()
	{
		foreach (KeyValuePair<long, CollectionFlag> item in collectionFlag) {
			Destroy (collectionFlag [item.Key].gameObject);
		}		
		collectionFlag.Clear ();
		
		List<BuildingVO> l = CityProxy.Instance.City.Buildings.FindAll (delegate(BuildingVO b) {
			return b.type_id == (int)BuildingConstants.FARM
				|| b.type_id == (int)BuildingConstants.LOGGINGCAMP
				|| b.type_id == (int)BuildingConstants.QUARRY
				|| b.type_id == (int)BuildingConstants.MINE;
		});

		foreach (var item in l) {

			item.HideCollectResource();
		}
	}
	
	public void RemoveAllProgressBar()
	{
		foreach (var item in workerBarDic) {
			Destroy (workerBarDic[item.Key].gameObject);
		}
		// Clear runs after the loop, as in RemoveAllResource.
		workerBarDic.Clear ();
	}

    public void RemoveAllBuildingSleepAni()
    {
        foreach (var item in buildingSleepAniDic)
        {
            Destroy(buildingSleepAniDic[item.Key].gameObject);
        }
        buildingSleepAniDic.Clear();
    }

	public void RemoveAllBlacksmithWorkingAni ()
	{
		if(blacksmithWorkingAniDic!=null)
		{
			Destroy(blacksmithWorkingAniDic);
			blacksmithWorkingAniDic=null;
		}
	}
	
	public void RemoveAllResourceUpAni ()
	{
		foreach (var item in resourceUpAniDic) {
			Destroy(resourceUpAniDic[item.Key].gameObject);
		}
		
		resourceUpAniDic.Clear ();
	}

	public void showBuildingUpgradeEffect(Slot slot)
	{
		// The castle keeps its own effect, so the shared effect is scaled only for the other
		// buildings, at 2 for walls, 1.5 for slot ids below FIELD_SLOT_AT and 1 otherwise.
		if(slot.Building.type_id == (int)BuildingConstants.CASTLE)
		{
		}
		else if (slot.Building.type_id == (int)BuildingConstants.WALLS)
		{
			buildingUpgradeEffect.transform.localScale = new Vector3(2,2,2);
		}
		else if(slot.Id < BuildingLayer.FIELD_SLOT_AT)
		{
			buildingUpgradeEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else
		{
			buildingUpgradeEffect.transform.localScale = Vector3.one;
		}

		// The castle uses its own effect. Other buildings share one effect placed at the slot, and
		// its Spikes particle stays off for walls.
		if(slot.Building.type_id == (int)BuildingConstants.CASTLE)
		{
			castleUpgradeEffect.transform.position = slot.transform.position;
			Vector3 v = castleUpgradeEffect.transform.localPosition;
			castleUpgradeEffect.transform.localPosition = v;
			
			castleUpgradeEffect.SetActive(true);
			foreach(ParticleSystem item in castleUpgradeEffects)
			{
				item.gameObject.SetActive(true);
			}

		}
		else
		{
			if(slot.Id < BuildingLayer.FIELD_SLOT_AT)
			{
				buildingUpgradeEffect.transform.position = slot.transform.position;
				Vector3 v = buildingUpgradeEffect.transform.localPosition;
				buildingUpgradeEffect.transform.localPosition = v;
			}
			else
			{
				buildingUpgradeEffect.transform.position = slot.transform.position;
				Vector3 v = buildingUpgradeEffect.transform.localPosition;
				buildingUpgradeEffect.transform.localPosition = v;
			}
			
			buildingUpgradeEffect.SetActive(true);

            foreach (ParticleSystem item in buildingUpgradeEffects)
            {
                if (item.gameObject.name == "CFXM3 Spikes")
                {
                    if (slot.Building.type_id != (int)BuildingConstants.WALLS)
                    {
                        item.gameObject.SetActive(true);
                    }
                }
                else
                {
                    item.gameObject.SetActive(true);
                }
            }
		}

		// Both effects are hidden one second later, whichever one was shown.
		Invoke("hideBuildingUpgradeEffect", 1);

        SoundManager.Instance.PlaySound("building_levelup", null, 0, false);
	}

	/// <summary>
	/// Deactivates both effect roots and every cached particle child, so the next show starts with
	/// everything off.
	/// </summary>
	private void hideBuildingUpgradeEffect()
	{
		buildingUpgradeEffect.SetActive(false);
		
		foreach(ParticleSystem item in buildingUpgradeEffects)
		{
			item.gameObject.SetActive(false);
		}
		castleUpgradeEffect.SetActive(false);
		foreach(ParticleSystem item in castleUpgradeEffects)
		{
			item.gameObject.SetActive(false);
		}
	}
}
