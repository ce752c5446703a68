/*
 * Keeps the player's city model and the worker timers built on it, inside an MVC-style proxy that
 * other code reaches through the static Instance accessor. Server payloads come in through the
 * Seed methods, which create or update the lazily built CityVO and its troops, traps, buildings
 * and workers. Periodic checks (CheckResources, CheckWorkers, CheckDefense) read that model and
 * post notifications, reusing cached notification objects where fields hold them. The
 * FindIdleWorkers overloads take an idle worker, set its timing and job payload, and announce
 * "worker_start". The remaining methods derive totals, bonuses and lookups from the same City
 * data, often with PropertyProxy, BuildingProxy and other proxies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;
using WelveLia;

using System.Linq;
using SELSAVIO.I18N;

public class CityProxy : Proxy 
{
	/// <summary>
	/// Hides the base NAME; it is both the registration key passed to the base constructor and the
	/// key Instance uses to look the proxy up.
	/// </summary>
	public new const string NAME = "CityProxy";
	
	/// <summary>
	/// Backing field for City; it stays null until the first City access creates it.
	/// </summary>
	private CityVO currentCity;
	public bool isShowCastleFire = false;
	
	/// <summary>
	/// Cached notifications are created once and mutated before each send, so every send of one
	/// kind posts the same object.
	/// </summary>
	ShowResourceNotification resourceNotification;
	DefaultNotication doingWorkerNoti;
	WallDefenseNotification wallNoti;
	
	public CityProxy() : base(NAME)
	{
		
	}
	
	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}
	
	/// <summary>
	/// Looks up the registered proxy through the facade; the as cast yields null if the stored
	/// object is not a CityProxy.
	/// </summary>
	public static CityProxy Instance
	{
		get{
			return Facade.Instance.RetrieveProxy(CityProxy.NAME) as CityProxy;
		}
	}
	
	/// <summary>
	/// Lazily creates an empty CityVO, so callers never get null from here, even before any Seed
	/// call has filled the model in.
	/// </summary>
	public CityVO City{
		get{
			if(currentCity == null){
				currentCity = new CityVO();
			}
			
			return currentCity;
		}
	}
	
	#region checkResource
	
	/// <summary>
	/// Joins the four resource check lists into one; the notification goes out only when at least
	/// one entry exists. The cached notification is created on first use and then gets the new list
	/// assigned on every send.
	/// </summary>
	public void CheckResources()
	{
		List<long> bList = City.CheckFoods();
		bList.AddRange(City.CheckWoods());
		bList.AddRange(City.CheckStores());
		bList.AddRange(City.CheckOres());
		
		if(bList.Count > 0)
		{
			if (resourceNotification == null) 
			{
				resourceNotification = new ShowResourceNotification(bList);
			}
			
			resourceNotification.buildList = bList;
			
			SendNotification(resourceNotification);
		}
	}
	
	/// <summary>
	/// For each worker, a BUSY-to-IDLE transition posts "finishworker", a busy worker past its end
	/// time posts the reach-end-time notification, and a busy worker still running posts the shared
	/// "worker_doing" notification. A busy worker therefore produces one notification per call.
	/// </summary>
	public void CheckWorkers()
	{
		if(City.Workers > 0)
		{
			if (doingWorkerNoti == null) doingWorkerNoti = new DefaultNotication("worker_doing");
			City.ForWorkers(delegate(Worker worker)
			{
				if (worker.previousStatus == WorkerStatus.BUSY && worker.status == WorkerStatus.IDLE)
				{
					SendNotification(new WorkerNotication("finishworker", worker));
					worker.status = WorkerStatus.IDLE;
				}
				
				if (worker.status == WorkerStatus.BUSY
					&& worker.ReachEndTime)
				{
					SendNotification(new WorkerNotication(WorkerNotication.WORKER_REACH_ENDTIME, worker));
				}
				
				if (worker.status == WorkerStatus.BUSY
					&& !worker.ReachEndTime)
				{
					SendNotification(doingWorkerNoti);
				}
			});
		}
	}
	
	/// <summary>
	/// A zero difference between current defence and total capacity means the wall is full. The
	/// repair end is then signalled with s_Time -1 only if a repair was flagged, and the method
	/// stops there.
	/// </summary>
	public void CheckDefense()
	{
		if (City.defence - getTotalCityDefenseCapacity() == 0)
		{
			if(City.isRepairWall)
			{
				City.isRepairWall = false;
				
				wallNoti.s_Time = -1;
				
				SendNotification(wallNoti);
			}
			
			return;
		}
		
		// Created with time 0 on first need; the fields are overwritten before each send below.
		if (wallNoti == null) wallNoti = new WallDefenseNotification("repair_defense_time",0);
		
		int endTime = City.getRepairWallLeftTime();
		
		// A positive remaining time marks the wall as repairing and sends that time on every call.
		// Once the time runs out, the flag is cleared and -1 is sent one time.
		if(endTime > 0)
		{
			City.isRepairWall = true;
			
			wallNoti.s_Time = endTime;
			
			SendNotification(wallNoti);
		}
		else if(City.isRepairWall && endTime <= 0)
		{
			City.isRepairWall = false;
			
			wallNoti.s_Time = -1;
			
			SendNotification(wallNoti);
		}
	}
	
	/// <summary>
	/// Whether the city is under new-player protection.
	/// </summary>
	/// <returns>true:在新手保护期 false:不在保护期</returns>
	public bool HaveProtection()
	{
		// Returns true as soon as any state entry equals 3; a null states list gives false.
		bool isNewBee = false;
		
		List<int> states = Instance.City.states;
		
		if (states != null)
		{
			foreach(int state in states)
			{
				if (state == 3)
				{
					isNewBee = true;
					break;
				}
			}
		}
		
		return isNewBee;
	}
	
	#endregion
	
	#region workerOperations
	#region FindWorker
	/// <summary>
	/// Takes the first idle building worker, if any. sub_type is 3 for demolition, otherwise 1 when
	/// the building is below level 1 and 2 when it is not. For example, a level-0 build gets 1. The
	/// end time is server time plus the building's cost time.
	/// </summary>
	public Worker FindIdleWorkers(BuildingVO build, bool isDestory = false)
	{
		List<Worker> builders = Instance.GetWorkers(WorkerType.BUILDING).ToList();
		
		Worker builder = builders.Find(w => w.status == WorkerStatus.IDLE);
	
		if (builder != null)
		{         
			builder.sub_type = isDestory ? 3 : (build.level < 1 ? 1 : 2);
			builder.start_time = Settings.ServerTime;  
			builder.end_time = Settings.ServerTime + build.cost[CostConstants.COST_TIME];
			builder.status = WorkerStatus.BUSY;
                
			// A fresh payload replaces any earlier one, so slot, type and level always come from
			// this build.
			builder.buildingWorker = new WelveLia.BuildingWorker();               
			builder.buildingWorker.b_id    = build.id;
			builder.buildingWorker.b_type  = build.type_id;
			builder.buildingWorker.to_level = build.level;
			builder.buildingWorker.slot     = build.slot;

			SendNotification(new DefaultNotication("worker_start"));   
		}
		
		// Null when no building worker is idle; in that case no notification is sent.
		return builder;
		
	}
	
	/// <summary>
	/// Picks the worker type from the troop category, then the first worker of that type that is
	/// idle or finished.
	/// </summary>
	public Worker FindIdleWorkers(TroopVO troop, int trainNum)
	{
		WorkerType type =  GetWorkerTypeByTroop(troop.TroopType);
		
		List<Worker> Workers = Instance.GetWorkers(type).ToList<Worker>();
		
		Worker worker = Workers.Find(w => w.status == WorkerStatus.IDLE || w.IsFinish);
		
		worker.type = type ;
		worker.sub_type = 0;
		worker.start_time = Settings.ServerTime;
		// Training time is cost time times count, passed through the TRAINING_SPEED property and
		// floored. For example, 30 seconds times 10 units sends 300 in; a result of 255.6 becomes
		// 255.
		var ns =  PropertyProxy.Instance.GetProperty1(PropertyConstants.TRAINING_SPEED,troop.cost[CostConstants.COST_TIME]*trainNum );
		worker.end_time = Settings.ServerTime + Mathf.FloorToInt(ns);
		worker.status = WorkerStatus.BUSY;

		worker.troopWorker = new WelveLia.TroopWorker();               
		worker.troopWorker.t_type    = troop.type_id;
		worker.troopWorker.t_count  = trainNum;

		SendNotification(new DefaultNotication("worker_start"));                     
		
		return worker;
	}
	
	/// <summary>
	/// Returns null for a null or empty list, or when the single hospital worker is neither idle
	/// nor finished.
	/// </summary>
	public Worker FindIdleWorkers(List<HospitalTroopVO> hospitalTroops)
	{		
		if(hospitalTroops == null || hospitalTroops.Count == 0) return null;
		
		Worker worker = getHospitalWorker();
		
		if (worker == null || (worker.status != WorkerStatus.IDLE && !worker.IsFinish)) 
		{
			UnityEngine.Debug.Log("-----FindIdleWorkers no worker!");
			return null;
		}
		
		worker.sub_type = 0;
		worker.start_time = Settings.ServerTime;
		// Total heal time is the sum of cost_time_heal times cure_count. For example, (10 × 5) +
		// (20 × 3) gives an end time of server time plus 110.
		worker.end_time = Settings.ServerTime + hospitalTroops.Sum(t => t.cost_time_heal * t.cure_count);
		worker.status = WorkerStatus.BUSY;

		// Makes sure the troops dictionary exists and is empty before it is filled, whether the
		// payload, only the dictionary, or neither was missing.
		if(worker.hospitalWorker == null)
		{
			worker.hospitalWorker = new WelveLia.HospitalWorker();
			worker.hospitalWorker.troops = new Dictionary<string, int>();
		}
		else if(worker.hospitalWorker.troops == null)
		{
			worker.hospitalWorker.troops = new Dictionary<string, int>();
		}
		else 
		{
			worker.hospitalWorker.troops.Clear();
		}
		
		foreach(var troop in hospitalTroops)
		{
			// Only troops with something to cure are recorded, keyed by type_id as a string.
			// Dictionary.Add throws if two entries share a type_id.
			if(troop.cure_count > 0)
			{
				worker.hospitalWorker.troops.Add(troop.type_id.ToString(), troop.cure_count);
			}
		}

		SendNotification(new DefaultNotication("worker_start"));  
		
		return worker;
	}
	
	/// <summary>
	/// True when HospitalProxy reports any wounded troops.
	/// </summary>
	public bool isHospitalTroops()
	{
		return HospitalProxy.Instance.getWoundedTroops() > 0;
	}
	
	/// <summary>
	/// Same checks as the hospital overload, using the research worker; the end time comes straight
	/// from costTime. Unlike the other overloads, no job payload is set here.
	/// </summary>
	public Worker FindIdleWorkers(ResearchVO researchVO)
	{		
		if(researchVO == null) return null;
		
		Worker worker = GetCollegeWorker();
		
		if (worker == null || (worker.status != WorkerStatus.IDLE && !worker.IsFinish)) 
		{
			UnityEngine.Debug.Log("-----FindIdleWorkers no worker!");
			
			return null;
		}
		
		worker.sub_type = 0;
		worker.start_time = Settings.ServerTime;
		worker.end_time = Settings.ServerTime + researchVO.costTime;
		worker.status = WorkerStatus.BUSY;


		SendNotification(new DefaultNotication("worker_start"));  
		
		return worker;
	}	
	
	
	#endregion
	
	public bool HaveBuildingWorker(BuildingVO buildVO)
	{
		bool have = false;

		return have;
	}
	
	/// <summary>
	/// Rebuilds only the hospital worker's troop dictionary and leaves its timing and status as
	/// they are. A null list leaves the dictionary empty.
	/// </summary>
	public void initHospitalWorkers(List<HospitalTroopVO> hospitalTroops)//为了进入游戏初始化hostpital的请求数据用
	{
		Worker worker = getHospitalWorker();
		
		if (worker == null) return;
		
		if(worker.hospitalWorker == null)
		{
			worker.hospitalWorker = new WelveLia.HospitalWorker();
			worker.hospitalWorker.troops = new Dictionary<string, int>();
		}
		else if(worker.hospitalWorker.troops == null)
		{
			worker.hospitalWorker.troops = new Dictionary<string, int>();
		}
		else 
		{
			worker.hospitalWorker.troops.Clear();
		}
		
		if(hospitalTroops != null)
		{
			foreach(var troop in hospitalTroops)
			{
				if(troop.cure_count > 0)
				{
					worker.hospitalWorker.troops.Add(troop.type_id.ToString(), troop.cure_count);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first hospital worker, or null when the city has none.
	/// </summary>
	public Worker getHospitalWorker()
	{	
		List<Worker> result = Instance.GetHospitalWorkers();
		
		if(result != null && result.Count > 0)
		{
			return result[0];
		}
		
		return null;
	}
	#endregion
	
	
	#region UTIL
	/// <summary>
	/// Maps a troop category to its worker type; any value not listed falls back to BARRACKS.
	/// </summary>
	public WorkerType GetWorkerTypeByTroop(TroopTypeConstants troopType)
	{
		WorkerType workType = WorkerType.BARRACKS;
		switch (troopType)
		{
			case TroopTypeConstants.BARRACKS:
				workType = WorkerType.BARRACKS;
				break;
			case TroopTypeConstants.RANGE:
				workType = WorkerType.RANGE;
				break;
			case TroopTypeConstants.STABLES:
				workType = WorkerType.STABLES;
				break;
			case TroopTypeConstants.CHARIOT:
				workType = WorkerType.CHAIOT;
				break;
			case TroopTypeConstants.TRAP:
				workType = WorkerType.TRAP;
				break;
		}
		
		return workType;
	}
	
	/// <summary>
	/// True when the troop's id maps to the same building type as this building's type_id.
	/// </summary>
	public bool IsTroopBuilding(TroopWorker troop, BuildingVO buildVO)
	{
		BuildingConstants buildType = (BuildingConstants)buildVO.type_id;
		
		if (buildType == GetBuildingTypeByTroopId(troop.t_type))
		return true;
		
		return false;
	}
	
	/// <summary>
	/// The building comes from the troop id's hundreds, by integer division. For example, 205 / 100
	/// = 2 gives RANGE, 1203 / 100 = 12 gives WALLS, and anything outside 1–4 and 11–15 gives NONE.
	/// </summary>
	public BuildingConstants GetBuildingTypeByTroopId(int troopId)
	{
		BuildingConstants buildType = BuildingConstants.NONE;
		switch(troopId/100)
		{
		case 1:
			buildType = BuildingConstants.BARRACKS;
			break;
		case 2:
			buildType = BuildingConstants.RANGE;
			break;
		case 3:
			buildType = BuildingConstants.STABLES;
			break;
		case 4:
			buildType = BuildingConstants.CHARIOT;
			break;
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
			buildType = BuildingConstants.WALLS;
			break;
		}
		
		return buildType;
	}
	
	/// <summary>
	/// Ids whose hundreds are 1–4 are looked up among troops and all others among traps. For
	/// example, 1101 gives 11, so FindTrapById is used.
	/// </summary>
	public TroopVO GetTroopByTroopId(int troopId)
	{
		int type = troopId/100;
		
		TroopVO troop = null ;
		
		switch(type)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				troop = City.FindTroopById(troopId);
				break;
			default:
				troop = City.FindTrapById(troopId);
				break;
		}
		
		return troop;
	}
	
	public List<Worker> GetWorkers(WorkerType type)
	{
		return City.workers.FindAll(o=>o.type == type);
	}
	
	public List<Worker> GetTrainWorkers()
	{
		// Training workers are the five troop-producing types, and that set matches the categories
		// in GetWorkerTypeByTroop.
		return City.workers.FindAll(o => o.type == WorkerType.BARRACKS || o.type == WorkerType.RANGE || o.type == WorkerType.STABLES || o.type == WorkerType.CHAIOT || o.type == WorkerType.TRAP);
	}

	public List<Worker> GetHospitalWorkers()
	{
		return City.workers.FindAll(o => o.type == WorkerType.HOSPITAL);
	}
	
	public List<Worker> GetEquipCraftWorkers()
	{
		return City.workers.FindAll(o => o.type == WorkerType.EQUIPMENT);
	}
	
	public Worker GetIdleMarchWorker()
	{
		return new Worker();
	}
	public Worker getEquipCraftWorker()
	{	
		List<Worker> result = Instance.GetEquipCraftWorkers();
		
		if(result != null && result.Count > 0)
		{
			return result[0];
		}
		
		return null;
	}
	
	public Worker getTrapWorker()
	{	
		return City.workers.Find(o => o.type == WorkerType.TRAP);
	}
	

	
	/// <summary>
	/// Returns the first research worker, or null if there is none.
	/// </summary>
	public Worker GetCollegeWorker()
	{
		List<Worker> result = City.workers.FindAll(o => o.type == WorkerType.RESEARCH);
		
		if(result != null && result.Count > 0)
		{
			return result[0];
		}
		
		return null;
	}
	
	public Worker GetCastleFireWorker()
	{
		return null;
	}
	
	public Worker GetVIPWorker()
	{
		return City.workers.Find(o => o.type == WorkerType.VIP);
	}
	
	public Worker GetAllianceQuestWorker()
	{
		return City.workers.Find(o => o.type == WorkerType.ALLIANCE_QUEST);
	}
	
	public List<Worker> GetOutsideWorkers()
	{
		return City.workers.FindAll(o => o.type == WorkerType.MARCH);
	}

	/// <summary>
	/// Matches a busy building worker to a building by slot, not by building id.
	/// </summary>
	public Worker GetWorkerByBuilding(BuildingVO buildVO)
	{	
		List<Worker> Workers = City.workers.FindAll(o => o.type == WorkerType.BUILDING && o.isBusy);
		
		foreach(Worker worker in Workers)
		{
			if (worker.buildingWorker != null && worker.buildingWorker.slot == buildVO.slot)
			{
				return worker;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Checks in a fixed order (building slot, training, hospital, research, equipment) and returns
	/// the first busy worker tied to this building. The last three match on the building's type_id
	/// alone.
	/// </summary>
	public Worker HaveWorkerInBuilding(BuildingVO buildVO)
	{	
		List<Worker> Workers = City.workers.FindAll(o => o.type == WorkerType.BUILDING && o.isBusy);
		
		foreach(Worker worker in Workers)
		{
			if (worker.buildingWorker != null && worker.buildingWorker.slot == buildVO.slot)
			{
				return worker;
			}
		}
		
		Workers = GetTrainWorkers();
		
		foreach(Worker worker in Workers)
		{
			if(worker.isBusy && worker.troopWorker != null && IsTroopBuilding(worker.troopWorker, buildVO))
			{
				return worker;
			}
		}
		
		Workers = City.workers.FindAll(o => o.type == WorkerType.HOSPITAL && o.isBusy);
		
		foreach(Worker worker in Workers)
		{
			// Any busy hospital worker with a payload counts when the building is a hospital.
			if(worker.hospitalWorker != null && buildVO.type_id == (int)BuildingConstants.HOSPITAL)
			{
				return worker;
			}
		}
		
		Workers = City.workers.FindAll(o => o.type == WorkerType.RESEARCH && o.isBusy);
		foreach(Worker worker in Workers)
		{
			// Any busy research worker counts when the building is the college.
			if(buildVO.type_id == (int)BuildingConstants.COLLEGE)
			{
				return worker;
			}
		}
		
		Workers = City.workers.FindAll(o => o.type == WorkerType.EQUIPMENT && o.isBusy);
		foreach(Worker worker in Workers)
		{
			if(buildVO.type_id == (int)BuildingConstants.BLACKSMITH)
			{
				return worker;
			}
		}
		
		return null;
	}
	
	#endregion
	
	#region troopOperations
	//军团数量
	public int getTotalCityTroop()
	{
		int total = 0;		
		foreach(TroopVO troop in City.troops)
		{
			total+= troop.count;
		}
		return total;
	}
	//行军数量
	public int getTotalMarchTroop()
	{	
		List<Worker> Workers = Instance.GetWorkers(WorkerType.MARCH);
		
		List<Worker> marchWorkers = Workers.FindAll(w => w.isBusy);
		
		int totalTroop = 0;
		foreach(Worker w in marchWorkers)
		{
			foreach(var item in w.marchWorker.troops.Values)
			{
				totalTroop += item;
			}
		}
		
		return totalTroop;
	}
	//陷阱数量
	public int getTotalCityTrap()
	{
		int total = 0;		
		foreach(TroopVO troop in City.traps)
		{
			total+=troop.count;
		}
		return total;
	}
	//军团携带量
	public float getMaxTroopsPerMarchBase()
	{
		BuildingVO drillGround = Instance.City.FindDrillGroundsBuilding();
		float result = 0f;
		if(drillGround.effects.ContainsKey(PropertyConstants.MARCH_CAPACITY))
		{
			result = drillGround.effects[PropertyConstants.MARCH_CAPACITY];
		}
		return result;
	}
	
	/// <summary>
	/// Applies the MARCH_CAPACITY absolute buff to the given base value.
	/// </summary>
	public float getMaxTroopsPerMarchBuff(float value)
	{
		return PropertyProxy.Instance.GetAbsBuff(PropertyConstants.MARCH_CAPACITY,value);	
	}
	
	//可出征次数
	public float getMarchSlotBase()
	{
		BuildingVO drillGround = Instance.City.FindDrillGroundsBuilding();
		float result = 0f;
		if(drillGround.effects.ContainsKey(PropertyConstants.MARCH_SLOTS))
		{
			result = drillGround.effects[PropertyConstants.MARCH_SLOTS];
		}
		return result;
	}
		
	public float getMarchSlotBuff(float value)
	{
		return PropertyProxy.Instance.GetAbsBuff(PropertyConstants.MARCH_SLOTS,value);	
	}
	
	//部队消耗粮食
	public float getTotalUpKeep()
	{
		float total = 0;		
		//军团消耗粮食
		foreach(TroopVO troop in City.troops)
		{
			total += troop.count * troop.Upkeep;
		}
		//陷阱消耗粮食
		foreach(TroopVO troop in City.traps)
		{
			total += troop.count * troop.Upkeep;
		}
		List<Worker> Workers = Instance.GetWorkers(WorkerType.MARCH);
		//marchworker里的消耗粮食
		List<Worker> marchWorkers = Workers.FindAll(w => w.isBusy);
		foreach(Worker w in marchWorkers)
		{
			foreach(KeyValuePair<string,int> troop in w.marchWorker.troops)
			{
				// March troop keys are unit ids stored as strings; ids missing from unitsGDS add
				// nothing.
				UnitsGDS unit = GDSManager.Instance.unitsGDS.Find(u=>u.ID == Convert.ToInt32(troop.Key));
				if(unit != null)
				{
					total += troop.Value * unit.UPKEEP;	
				}
			}
		}
		total =  PropertyProxy.Instance.GetProperty1(PropertyConstants.TROOP_UPKEEP,total);	
		return total;
	}
	
	#endregion
	
	#region 资源加成
	
	#region 粮食资源加成
	/// <summary>
	/// Sums each farm's FOOD_INCOME effect; the indexer throws if any farm lacks that key.
	/// </summary>
	public int getTotalFoodBaseIncome()
	{
		List<BuildingVO> farms = Instance.City.Farms;	
		int result = 0;
		foreach(var farm in farms)
		{
			result = result + Convert.ToInt32(farm.effects[PropertyConstants.FOOD_INCOME]);	
		}
		
		return result;
	}
	
	/// <summary>
	/// The parameterless bonus overloads all work from the current summed base income.
	/// </summary>
	public int getFoodScienceBonus()
	{	
		return getFoodScienceBonus(getTotalFoodBaseIncome());
	}
	
	public int getFoodSkillBonus()
	{
		return getFoodSkillBonus(getTotalFoodBaseIncome());
	}
	
	public int getFoodItemBonus()
	{
		return getFoodItemBonus(getTotalFoodBaseIncome());
	}
	
	/// <summary>
	/// Each research's buff is converted to int on its own before it is added, so rounding happens
	/// per source, not on the total.
	/// </summary>
	public int getFoodScienceBonus(int baseValue)
	{
		int resultBonus = 0;
		var researchs = ResearchProxy.Instance.getResourceResearchs();
		foreach(var research in researchs)
		{
			resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(research.Key),research.Value,PropertySourceConstants.RESEARCH,PropertyConstants.FOOD_INCOME, baseValue));
		}
		
		return resultBonus;
	}
	
	public int getFoodSkillBonus(int baseValue)
	{
		int resultBonus = 0;
		var skills = SkillProxy.Instance.getPlayerNormalSkills();
		foreach(var skill in skills)
		{
			resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(skill.Key),skill.Value,PropertySourceConstants.SKILL,PropertyConstants.FOOD_INCOME, baseValue));
		}
		
		return resultBonus;
	}
	
	/// <summary>
	/// Only buffs with a positive itemId and status 1 count, each with level 1.
	/// </summary>
	public int getFoodItemBonus(int baseValue)
	{
		int resultBonus = 0;
		
		var buffs = BuffProxy.Instance.getAllPlayerBuffs();
		
		foreach(var buff in buffs)
		{
			if(buff.itemId > 0 && buff.status == 1){
				resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(buff.itemId,1,PropertySourceConstants.BUFF,PropertyConstants.FOOD_INCOME, baseValue));
			}
		}
		return resultBonus;
	}
	
	/// <summary>
	/// Only equipped items contribute, each looked up by its equipment buff's EQUIP_ID at level 1.
	/// </summary>
	public int getFoodEquipBonus(int baseValue)
	{
		int resultBonus = 0;
		
		var equips = EquipProxy.Instance.playerEquips;
		
		foreach(var equip in equips)
		{
			if(equip.Value.isEquiped){
				resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(equip.Value.equipmentBuffGDS.EQUIP_ID,1,PropertySourceConstants.EQUITMENT,PropertyConstants.FOOD_INCOME, baseValue));
			}
		}
		return resultBonus;
	}
	
	#endregion
	#region 木材资源加成
	/// <summary>
	/// Wood, stone and ore follow the food pattern exactly, swapping the building list and the
	/// income property.
	/// </summary>
	public int getTotalWoodBaseIncome()
	{
		List<BuildingVO> woods = Instance.City.Woods;	
		int result = 0;
		foreach(var wood in woods)
		{
			result = result + Convert.ToInt32(wood.effects[PropertyConstants.WOOD_INCOME]);	
		}
		
		return result;
	}
	
	public int getWoodScienceBonus()
	{	
		return getWoodScienceBonus(getTotalWoodBaseIncome());
	}
	
	public int getWoodSkillBonus()
	{
		return getWoodSkillBonus(getTotalWoodBaseIncome());
	}
	
	public int getWoodItemBonus()
	{
		return getWoodItemBonus(getTotalWoodBaseIncome());
	}
	
	public int getWoodScienceBonus(int baseValue)
	{
		int resultBonus = 0;
		var researchs = ResearchProxy.Instance.getResourceResearchs();
		foreach(var research in researchs)
		{
			resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(research.Key),research.Value,PropertySourceConstants.RESEARCH,PropertyConstants.WOOD_INCOME, baseValue));
		}
		
		return resultBonus;
	}
	
	public int getWoodSkillBonus(int baseValue)
	{
		int resultBonus = 0;
		var skills = SkillProxy.Instance.getPlayerNormalSkills();
		foreach(var skill in skills)
		{
			resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(skill.Key),skill.Value,PropertySourceConstants.SKILL,PropertyConstants.WOOD_INCOME, baseValue));
		}
		
		return resultBonus;
	}
	
	public int getWoodItemBonus(int baseValue)
	{
		int resultBonus = 0;
		
		var buffs = BuffProxy.Instance.getAllPlayerBuffs();
				
		foreach(var buff in buffs)
		{
			if(buff.itemId > 0 && buff.status == 1){
				resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(buff.itemId,1,PropertySourceConstants.BUFF,PropertyConstants.WOOD_INCOME, baseValue));
			}
		}
		return resultBonus;
	}
	
	public int getWoodEquipBonus(int baseValue)
	{
		int resultBonus = 0;
		
		var equips = EquipProxy.Instance.playerEquips;
		
		foreach(var equip in equips)
		{
			if(equip.Value.isEquiped){
				resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(equip.Value.equipmentBuffGDS.EQUIP_ID,1,PropertySourceConstants.EQUITMENT,PropertyConstants.WOOD_INCOME, baseValue));
			}
		}
		return resultBonus;
	}
	#endregion
	
	#region 石材资源加成
	public int getTotalStoneBaseIncome()
	{
		List<BuildingVO> stones = Instance.City.Stones;	
		int result = 0;
		foreach(var stone in stones)
		{
			result = result + Convert.ToInt32(stone.effects[PropertyConstants.STONE_INCOME]);	
		}
		
		return result;
	}
	
	public int getStoneScienceBonus()
	{	
		return getStoneScienceBonus(getTotalStoneBaseIncome());
	}
	
	public int getStoneSkillBonus()
	{
		return getStoneSkillBonus(getTotalStoneBaseIncome());
	}
	
	public int getStoneItemBonus()
	{
		return getStoneItemBonus(getTotalStoneBaseIncome());
	}
	
	public int getStoneScienceBonus(int baseValue)
	{
		int resultBonus = 0;
		var researchs = ResearchProxy.Instance.getResourceResearchs();
		foreach(var research in researchs)
		{
			resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(research.Key),research.Value,PropertySourceConstants.RESEARCH,PropertyConstants.STONE_INCOME, baseValue));
		}
		
		return resultBonus;
	}
	
	public int getStoneSkillBonus(int baseValue)
	{
		int resultBonus = 0;
		var skills = SkillProxy.Instance.getPlayerNormalSkills();
		foreach(var skill in skills)
		{
			resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(skill.Key),skill.Value,PropertySourceConstants.SKILL,PropertyConstants.STONE_INCOME, baseValue));
		}
		
		return resultBonus;
	}
	
	public int getStoneItemBonus(int baseValue)
	{
		int resultBonus = 0;
		
		var buffs = BuffProxy.Instance.getAllPlayerBuffs();
		
		
		foreach(var buff in buffs)
		{
			if(buff.itemId > 0 && buff.status == 1){
				resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(buff.itemId,1,PropertySourceConstants.BUFF,PropertyConstants.STONE_INCOME, baseValue));
			}
		}
		return resultBonus;
	}
	
	public int getStoneEquipBonus(int baseValue)
	{
		int resultBonus = 0;
		
		var equips = EquipProxy.Instance.playerEquips;
		
		foreach(var equip in equips)
		{
			if(equip.Value.isEquiped){
				resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(equip.Value.equipmentBuffGDS.EQUIP_ID,1,PropertySourceConstants.EQUITMENT,PropertyConstants.STONE_INCOME, baseValue));
			}
		}
		return resultBonus;
	}
	
	#endregion
	#region 金矿资源加成
	public int getTotalOreBaseIncome()
	{
		List<BuildingVO> ores = Instance.City.Ores;	
		int result = 0;
		foreach(var ore in ores)
		{
			result = result + Convert.ToInt32(ore.effects[PropertyConstants.ORE_INCOME]);	
		}
		
		return result;
	}
	
	public int getOreScienceBonus()
	{	
		return getOreScienceBonus(getTotalOreBaseIncome());
	}
	
	public int getOreSkillBonus()
	{
		return getOreSkillBonus(getTotalOreBaseIncome());
	}
	
	public int getOreItemBonus()
	{
		return getOreItemBonus(getTotalOreBaseIncome());
	}
	
	public int getOreScienceBonus(int baseValue)
	{
		int resultBonus = 0;
		var researchs = ResearchProxy.Instance.getResourceResearchs();
		foreach(var research in researchs)
		{
			resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(research.Key),research.Value,PropertySourceConstants.RESEARCH,PropertyConstants.ORE_INCOME, baseValue));
		}
		
		return resultBonus;
	}
	
	public int getOreSkillBonus(int baseValue)
	{
		int resultBonus = 0;
		var skills = SkillProxy.Instance.getPlayerNormalSkills();
		foreach(var skill in skills)
		{
			resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(skill.Key),skill.Value,PropertySourceConstants.SKILL,PropertyConstants.ORE_INCOME, baseValue));
		}
		
		return resultBonus;
	}
	
	public int getOreItemBonus(int baseValue)
	{
		int resultBonus = 0;
		
		var buffs = BuffProxy.Instance.getAllPlayerBuffs();
		
		
		foreach(var buff in buffs)
		{
			if(buff.itemId > 0 && buff.status == 1){
				resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(buff.itemId,1,PropertySourceConstants.BUFF,PropertyConstants.ORE_INCOME,baseValue));
			}
		}
		return resultBonus;
	}
	
	public int getOreEquipBonus(int baseValue)
	{
		int resultBonus = 0;
		
		var equips = EquipProxy.Instance.playerEquips;
		
		foreach(var equip in equips)
		{
			if(equip.Value.isEquiped){
				resultBonus += Convert.ToInt32(PropertyProxy.Instance.getSourceAppointBuff(equip.Value.equipmentBuffGDS.EQUIP_ID,1,PropertySourceConstants.EQUITMENT,PropertyConstants.ORE_INCOME, baseValue));
			}
		}
		return resultBonus;
	}
	
	
	#endregion
	
	#region 城防加成
	//陷阱携带量
	public float getTotalTrapCapacity()
	{	
		return PropertyProxy.Instance.GetBuff1(PropertyConstants.TRAP_CAPACITY,0f) + BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.WALLS,PropertyConstants.TRAP_CAPACITY);
	}
	//每次制作陷阱的数量
	public float getBuildTrapNumber()
	{
		return BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.WALLS,PropertyConstants.TRAP_BUILD_NUMBER);		
	}
	//城防加成
	public float getTotalCityDefenseCapacity()
	{
		return PropertyProxy.Instance.GetBuff1(PropertyConstants.CITY_DEFENSE,0f) + BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.WALLS, PropertyConstants.CITY_DEFENSE);	
		
	}
	
	#endregion
	
	#region 基地经验加成与威望加成计算
	/// <summary>
	/// Adds up rewardXp over every building; getBuildingTotalPower does the same with rewardPower.
	/// </summary>
	public int getBuildingTotalExp()
	{
		List<BuildingVO> buildings = Instance.City.Buildings;	
		int result = 0;
		foreach(var building in buildings)
		{
			result = result + building.rewardXp;	
		}
		
		return result;
	}
	
	public int getBuildingTotalPower()
	{
		List<BuildingVO> buildings = Instance.City.Buildings;	
		int result = 0;
		foreach(var building in buildings)
		{
			result = result + building.rewardPower;	
		}
		
		return result;
	}
	
	#endregion
	
	#endregion
	
	
	#region watchTower
	/// <summary>
	/// The first state that is WARNING, REINFORCE_TROOPS or REINFORCE_RES picks the glow shown;
	/// with none of them, the hide notification carries NONE.
	/// </summary>
	public void UpdateCityState()
	{		
		bool needShowGlow = false;
		
		CityStatesConstants cityState = CityStatesConstants.NONE;
	
		foreach(Int32 state in City.states)
		{
			CityStatesConstants cityStateConstants = (CityStatesConstants)state;

			if(cityStateConstants == CityStatesConstants.WARNING ||cityStateConstants == CityStatesConstants.REINFORCE_TROOPS || cityStateConstants == CityStatesConstants.REINFORCE_RES)
			{
				cityState = cityStateConstants;
				needShowGlow = true;
				break;
			}
		}
		
		if(needShowGlow == true)
		{
			SendNotification(new CityStateNotification("show_watch_tower_glow",cityState));
		}
		else
		{
			SendNotification(new CityStateNotification("hide_watch_tower_glow",cityState));
		}
	}
	
	/// <summary>
	/// Resources.Load returns null for a missing path, so the default troop texture is loaded in
	/// its place.
	/// </summary>
	public Texture2D loadTroopIcoTexture(TroopVO troopVO)
	{
		Texture2D texture = Resources.Load<Texture2D>(troopVO.getTroopIcoPath());
		if(texture == null)
		{
			texture = Resources.Load<Texture2D>(DefaultTroopIco);
		}
		
		return texture;
	}
	
	public Texture2D loadTroopAvatarTexture(TroopVO troopVO)
	{
		Texture2D texture = Resources.Load<Texture2D>(troopVO.getTroopAvatarPath());
		if(texture == null)
		{
			texture = Resources.Load<Texture2D>(DefaultTroopAvatar);
		}
		
		return texture;
	}
	
	public Texture2D loadTroopIcoTexture(int type_id)
	{
		Texture2D texture = Resources.Load<Texture2D>(ResourceManager.getTroopIcoPath(type_id));
		if(texture == null)
		{
			texture = Resources.Load<Texture2D>(DefaultTroopIco);
		}
		
		return texture;
	}
	
	
	public string DefaultTroopIco{
		get{return "Textures/troop/ico/troop_ico_101";}
	}
	
	public string DefaultTroopAvatar{
		get{return "Textures/troop/avatar/troop_avatar_101";}
	}
	
	/// <summary>
	/// A resource is shown once the castle level reaches its UNLOCK_LEVEL from the gathering
	/// resource table.
	/// </summary>
	public bool IsResDisplay(ResourceConstants type)
	{
		int level = this.City.getCastleBuilding().level;
		
		int unlockLevel = GDSManager.Instance.gatheringResource[type].UNLOCK_LEVEL;

		return level >= unlockLevel;
	}
	
	public bool IsResDisplay(int cityLevel, ResourceConstants type)
	{
		int unlockLevel = GDSManager.Instance.gatheringResource[type].UNLOCK_LEVEL;

		return cityLevel >= unlockLevel;
	}
	
	
	public void UnLockSlot(int slotId)
	{
		NetProxy.Instance.UnLockSlot(slotId);
	}
	
	/// <summary>
	/// The free-builder button is captured only while it is active, then disabled during the
	/// instant-job request. The success callback removes the free entry for good, the error
	/// callback shows it again, and both turn the button back on.
	/// </summary>
	public void PressFreeJob(Worker worker)
	{		
		UIButton button = null;
		if(MainGame.Instance.chrome.rightLayout.freeBuildingWorker.gameObject.activeInHierarchy)
		{
			button = MainGame.Instance.chrome.rightLayout.freeBuildingWorker.GetComponent<UIButton>();
			
		}

		MainGame.Instance.city.cityUI.RemoveFree(worker.id);
		
		MainGame.Instance.chrome.RemoveFreeBuilderWorker(worker);
		   
		if(button != null)
		Utils.disabledButton(button);
		
		NetProxy.Instance.OnInstantJob(worker, worker.Lefttime, 0, 
			delegate(){MainGame.Instance.city.cityUI.RemoveFreeFinal(worker.id);
				if(button != null)
				Utils.enabledButton(button);},
			delegate(SELSAVIO.Net.ServerPacket.Error receive){MainGame.Instance.city.cityUI.ShowFreeFinal(worker.id);
				if(button != null)
				Utils.enabledButton(button);});
	}

	public void RemoveFreeJob(Worker worker)
	{		
		MainGame.Instance.city.cityUI.RemoveFreeFinal(worker.id);	
		
		MainGame.Instance.chrome.RemoveFreeBuilderWorker(worker);
		    
	}
	
	public bool isRemoveCollectContains(long id)
	{
		return MainGame.Instance.city.cityUI.isRemoveCollectContains(id);
	}
	
	public void RemoveHelpJobFinal(long workerID)
	{
		MainGame.Instance.city.cityUI.RemoveHelpFinal(workerID);
	}
	
	public void ShowHelpJobFinal(long workerID)
	{
		MainGame.Instance.city.cityUI.ShowHelpFinal(workerID);
	}
	
	public void RemoveHelpJob(long workerID)
	{
		MainGame.Instance.city.cityUI.RemoveHelp(workerID);
	}
	#region AF ANALYSIS	
	/// <summary>
	/// A per-player PlayerPrefs flag, 0 by default. SeedBuilding sets it to 1 after sending the
	/// castle-level-6 AppsFlyer event, so the event goes out only once for each player on a device.
	/// </summary>
	public int IsTrackCastleLevel6
	{
		get{return PlayerPrefs.GetInt("TrackCastleLevel6_"+PlayerProxy.Instance.playerId,0);}
		set{PlayerPrefs.SetInt("TrackCastleLevel6_"+PlayerProxy.Instance.playerId,value);}
	}
	#endregion
	#endregion
	
	#region  初始化数据
	/// <summary>
	/// Keyed by type_id; Dictionary.Add throws if two entries share a type_id. getAllTraps does the
	/// same for traps.
	/// </summary>
	public System.Collections.Generic.Dictionary<int,int> getAllTroops()
	{
		System.Collections.Generic.Dictionary<int,int> allTroops = new System.Collections.Generic.Dictionary<int,int>();
		
		foreach(var troop in Instance.City.troops)
		{
			allTroops.Add(troop.type_id,troop.count);
		}
		return allTroops;
	}
	
	public System.Collections.Generic.Dictionary<int,int> getAllTraps()
	{
		System.Collections.Generic.Dictionary<int,int> allTroops = new System.Collections.Generic.Dictionary<int,int>();
		
		foreach(var troop in Instance.City.traps)
		{
			allTroops.Add(troop.type_id,troop.count);
		}
		return allTroops;
	}
	
	public void SeedWorkers(List<ApiJobVO> jobs)
	{
		foreach(ApiJobVO job in jobs)
		{
			SeedWorker(job);
		}
	}
	
	/// <summary>
	/// Jobs of other players are ignored. A worker is matched by job id or created, and the job is
	/// then copied onto it. After that, its timer push notification and map-fog view point are
	/// registered.
	/// </summary>
	public void SeedWorker(ApiJobVO job , bool shouldNotification = false)
	{
		if (job == null || job.player_id != PlayerProxy.Instance.playerId) return;
		
		Worker worker = City.FindWorker( job.id);
		
		if (worker == null)
		{
			worker = new Worker();
			
			City.AddWorker(worker) ;
		}
		
		worker.Seed(job);
		
		PushNotificationProxy.Instance.AddWorkerTimerNotification(worker);
		
		MapFogProxy.Instance.SeedViewPoint(worker);
	}
	
	/// <summary>
	/// Keys are troop ids as strings. Each one updates or creates a TroopVO linked to the city, and
	/// "updateTroops" is sent for any non-null dictionary, even an empty one.
	/// </summary>
	public void SeedTroops(Dictionary<string,int> troops)
	{
		if(troops == null)
		{
			return;
		}

		foreach(var pair in troops)
		{
			TroopVO  troop  = City.FindTroopById(Convert.ToInt32(pair.Key));
			
			if (troop == null)
			{
				troop = new TroopVO();
				troop.city = City;
				
				City.AddTroops(troop) ;
			}
			
			troop.type_id = Convert.ToInt32(pair.Key);
			troop.count = pair.Value;
		}
		SendNotification(new DefaultNotication("updateTroops"));
	}

	/// <summary>
	/// Same upsert as SeedTroops, applied to traps and followed by "updateTraps".
	/// </summary>
	public void SeedTraps(Dictionary<string,int> traps)
	{
		if(traps == null)
		{
			return;
		}

		foreach(var pair in traps)
		{
			TroopVO  trap  = City.FindTrapById(Convert.ToInt32(pair.Key));
			
			if (trap == null)
			{
				trap = new TroopVO();
				trap.city = City;
				
				City.AddTraps(trap) ;
			}
			
			trap.type_id = Convert.ToInt32(pair.Key);
			trap.count = pair.Value;
		}
		SendNotification(new DefaultNotication("updateTraps"));
	}
	
	public void SeedBuildings(List<ApiBuildingVO> buildings)
	{

		if(buildings != null && buildings.Count > 0)
		{
			foreach(ApiBuildingVO building in buildings)
			{
				SeedBuilding(building);
			}
		}
	}
	
	/// <summary>
	/// A building not yet in the city is created, seeded, added and has its effects registered; a
	/// known building is re-seeded in place.
	/// </summary>
	public void SeedBuilding(ApiBuildingVO building)
	{		
		if (building == null) return;

		BuildingVO buildingVO  = City.FindBuildingById(building.building_id);
		
		
		if (buildingVO == null)
		{
			buildingVO = new BuildingVO(City);
			buildingVO.Seed(building);
			
			City.AddBuildings(buildingVO) ;
			
			PropertyProxy.Instance.addUpdateEffect(building.building_id, building.level, PropertySourceConstants.BUILDING);
		}else{
			buildingVO.Seed(building);
		}
		
		PushNotificationProxy.Instance.AddCollectResourceNotification();
			
		
		// Status -1 removes the building: its effects are withdrawn, it leaves the city, listeners
		// are told, and a destroyed toast names it.
		if (buildingVO.status == -1)
		{
			PropertyProxy.Instance.removeEffect(building.building_id, building.level, PropertySourceConstants.BUILDING);
			City.RemoveBuilding(buildingVO);
			SendNotification(new UpdateBuildingNotication(buildingVO)); 
			
			// Destroy
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.building.destory",new Dictionary<string, object>(){{"building_name",I18n.T ("building."+buildingVO.type_name+".name")}}), "common_tanhao", 0);
		}
		else if (buildingVO.IsLevelChange)
		{
			// On a level change, the effects are refreshed for the new level before listeners are
			// told.
			PropertyProxy.Instance.addUpdateEffect(building.building_id, building.level, PropertySourceConstants.BUILDING);
			
			SendNotification(new UpdateBuildingNotication(buildingVO)); 
			
			if(buildingVO.type_id==(int)BuildingConstants.CASTLE&&buildingVO.level==6){
				if(IsTrackCastleLevel6==0){
					AppsFlyer.trackLevelAchievedEvent( buildingVO.level.ToString(), PlayerProxy.Instance.CurrentExp.ToString());
					IsTrackCastleLevel6=1;
				}
			}
		}

		
	}
	
	/// <summary>
	/// The old cell is built from City's current coordinates, so this comparison must run before
	/// the fields below are overwritten.
	/// </summary>
	public void Seed(ReceiveInitCityVO obj)
	{
		if(obj == null)
		{
			return;
		}
		
		MapCellVO newCellInfo = new MapCellVO(obj.xCoord,obj.yCoord,GKGameVO.CurrentKid);
		MapCellVO oldCellInfo = new MapCellVO(this.City.xCoord,this.City.yCoord,GKGameVO.kid);
		
		// When the world position changed, the new cell is set to obj_type 2 and owned by the
		// player. The old cell is set to -1 with player 0, and both cells are sent in one
		// notification.
		if(newCellInfo.worldx != oldCellInfo.worldx || newCellInfo.worldy != oldCellInfo.worldy)
		{
			MapCellVO castleCellInfo = MapProxy.Instance.MapVO.GetCell(newCellInfo.worldx,newCellInfo.worldy);
			castleCellInfo.obj_type = 2;
			castleCellInfo.playerId = PlayerProxy.Instance.playerId;
			
			MapCellVO castleOldCellInfo = MapProxy.Instance.MapVO.GetCell(oldCellInfo.worldx,oldCellInfo.worldy);
			castleOldCellInfo.obj_type = -1;
			castleOldCellInfo.playerId = 0;
			SendNotification(new UpdateCityNotification(castleOldCellInfo,castleCellInfo));
		}
		else{
			UnityEngine.Debug.Log ("City Coord !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n");
		}
		
		this.City.id = obj.city_id;
		this.City.name = obj.name;
		this.City.xCoord = obj.xCoord;
		this.City.yCoord = obj.yCoord;
		this.City.level = obj.level;
		this.City.states = obj.states;
		this.City.lockSlots = obj.lock_slot;
		//defense
		updateCityDefence(obj);
		
		UpdateCityState();
	
		CastleFireProxy.Instance.SeedDurability(obj.durability, obj.durability_update);
	}
	
	public void SeedWall(ReceiveInitCityVO obj)
	{
		
		updateCityDefence(obj);
	
	}


	/// <summary>
	/// Shared by Seed and SeedWall: stores defence and its update time, then asks listeners to
	/// refresh.
	/// </summary>
	private void updateCityDefence(ReceiveInitCityVO obj)
	{
		this.City.defence = obj.defence;
		this.City.update_time = obj.update_time;
		
		SendNotification(new DefaultNotication("update_city_defense"));
	}
	
	/// <summary>
	/// A null payload leaves the current states unchanged.
	/// </summary>
	public void SeedCityStates(ApiCityState city_states)
	{
		if(city_states != null)
		{
			this.City.states = city_states.states;
			
			UpdateCityState();
		}
	}
	
	/// <summary>
	/// Comment text passes through the sensitive-word filter, and the numeric blacklist flag
	/// becomes a bool through Convert.ToBoolean.
	/// </summary>
	public void SeedAllianceCommentList(ApiAllianceCommentVo obj)
	{
		if (obj == null) return;
		
		List<AllianceComment> commentList = new List<AllianceComment>();
		
		foreach(AllianceCommentVO comment in obj.comment_list)
		{
			AllianceComment alliance_comment = new AllianceComment();
			
			alliance_comment.allianceid = comment.allianceid;
			alliance_comment.from_allianceid = comment.from_allianceid;
			alliance_comment.badge = comment.badge;
			alliance_comment.content = WordFilterSystem.Ins.replaceSensitive(comment.content);
			alliance_comment.playerid = comment.playerid;
			alliance_comment.from_alliance_tag= comment.from_alliance_tag;
			alliance_comment.playername = comment.playername;
			alliance_comment.sendtime = comment.sendtime;
			alliance_comment.IsInBlackList = Convert.ToBoolean(comment.inblacklist);
			alliance_comment.id = comment.id;

		commentList.Add(alliance_comment);			
		}
		
		SendNotification (new AllianceCommentNotification ("alliance_comment_list", commentList,obj.commentTotal));
	}
	
	public void SeedAllianceComment(AllianceCommentVO data)
	{
		AllianceComment alliance_comment = new AllianceComment();
		
		alliance_comment.allianceid = data.allianceid;
		alliance_comment.from_allianceid = data.from_allianceid;
		alliance_comment.badge = data.badge;
		alliance_comment.content = data.content;
		alliance_comment.playerid = data.playerid;
		alliance_comment.from_alliance_tag= data.from_alliance_tag;
		alliance_comment.playername = data.playername;
		alliance_comment.sendtime = data.sendtime;
		alliance_comment.IsInBlackList = Convert.ToBoolean(data.inblacklist);
		alliance_comment.id = data.id;
		
		SendNotification (new AllianceCommentNotification ("alliance_change_comment", alliance_comment));
	}
	
	public void SeedAllianceBlackList(ApiBlackListAlliance obj)
	{
		SendNotification (new BlackListNotification ("GET_ALLIANCE_BLACK_LIST", obj.player,obj.alliance));
	}
	
	/// <summary>
	/// A null list still sends the notification, carrying an empty list.
	/// </summary>
	public void SeedEmbassyReinforceList(ApiEmbassyReinforceList obj)
	{
		List<EmbassyReinforceVO> data = new List<EmbassyReinforceVO>();
		
		EmbassyReinforceVO info = null;
		
		if(obj.list != null)
		{	
		
			foreach(var item in obj.list)
			{
				info = new EmbassyReinforceVO();
				info.job_id = item.job_id;
				info.march_id = item.march_id;
				info.march_type = item.march_type;
				info.player_icon = item.player_icon;
				info.player_id = item.player_id;
				info.player_name = item.player_name;
				info.troops = item.troops;
				data.Add(info);
			}
			
		}
		
		SendNotification (new EmbassyNotification ("UPDATE_REINFORCE_LIST",data));	
	}

	#endregion
}
