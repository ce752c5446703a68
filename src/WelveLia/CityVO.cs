/*
 * Holds one city's state: troops, traps, workers and buildings. Farm, logging camp, quarry, mine
 * and hospital buildings are also kept in per-type lists, so resource checks and wounded capacity
 * scan only the relevant buildings. AddBuildings and RemoveBuilding keep the master list and these
 * typed lists in step, and adding a castle also passes its level to CastleFireProxy and records
 * CastleID. Lookups search the lists in order and return the first match or null. Power, capacity,
 * repair time and instant-cost values are computed on each call from the lists combined with
 * property, player, item, store and server-time data.
 */
using System.Collections.Generic;
using System;
using GKServer;
using UnityEngine;

namespace WelveLia
{
    //城市数据结构
    public class CityVO : WelveLiaVO
    {
        public long id;       //模型id

        public string name;

        public int xCoord;    //城市坐标

        public int yCoord;

        public int level;

        public int defence;

        public int citySlot = 14;

        //城市兵
        public List<TroopVO> troops = new List<TroopVO>();

        //城市陷阱
        public List<TroopVO> traps = new List<TroopVO>();

        //建筑
        private List<BuildingVO> buildings = new List<BuildingVO>();

        //特建
        private List<BuildingVO> specialBuidings = new List<BuildingVO>();

        //农田
        private List<BuildingVO> farms = new List<BuildingVO>();

        //林场
        private List<BuildingVO> woods = new List<BuildingVO>();

        //采石场
        private List<BuildingVO> stones = new List<BuildingVO>();

        //金矿
        private List<BuildingVO> ores = new List<BuildingVO>();

        //医院
        private List<BuildingVO> hospitals = new List<BuildingVO>();

        //workervo:从服务器获取的 (包括繁荣度， 体力， 人力里面出去返回的)
        public List<Worker> workers = new List<Worker>();

        //最后更新时间(服务器时间，秒）
        public int update_time;

        //category：3City
        public List<int> states;

        //负数为时间。。。
        public Dictionary<string, int> lockSlots;

        //是否正在修城墙
        public bool isRepairWall;

        /// <summary>
        /// Set only by AddBuildings when a castle is added, so it stays 0 until then; if several
        /// castles are added, the last one wins. RemoveBuilding does not clear it.
        /// </summary>
        public long CastleID { get; set; }

        /// <summary>
        /// Returns the live list, not a copy; adding to it directly skips the typed lists that
        /// AddBuildings fills.
        /// </summary>
        public List<BuildingVO> Buildings
        {
            get { return buildings; }
        }

        public List<BuildingVO> SpecialBuildings
        {
            get { return specialBuidings; }
        }

        /// <summary>
        /// Every building goes into the master list; the five resource and hospital types also go
        /// into their own list, and any other type, castle included, lives only in the master list.
        /// There is no duplicate check: adding the same instance twice lists it twice, and each
        /// RemoveBuilding call removes only one occurrence.
        /// </summary>
        public void AddBuildings(BuildingVO cityBuild)
        {
            buildings.Add(cityBuild);
            switch ((BuildingConstants)cityBuild.type_id)
            {
                case BuildingConstants.FARM:
                    farms.Add(cityBuild);
                    break;
                case BuildingConstants.LOGGINGCAMP:
                    woods.Add(cityBuild);
                    break;
                case BuildingConstants.QUARRY:
                    stones.Add(cityBuild);
                    break;
                case BuildingConstants.MINE:
                    ores.Add(cityBuild);
                    break;
                case BuildingConstants.HOSPITAL:
                    hospitals.Add(cityBuild);
                    break;
                case BuildingConstants.CASTLE:
                    // Runs on every castle add, so the castle's current level is passed to
                    // CastleFireProxy each time a castle is added again.
                    CastleFireProxy.Instance.SeedCastleLevel(cityBuild.level);
                    CastleID = cityBuild.id;
                    break;
            }
        }

        /// <summary>
        /// Removes the building from its typed list first and then from the master list. Each
        /// Contains guard makes removing an absent building a no-op. Removal uses List.Remove,
        /// which takes out the first equal entry.
        /// </summary>
        public void RemoveBuilding(BuildingVO cityBuild)
        {
            switch ((BuildingConstants)cityBuild.type_id)
            {
                case BuildingConstants.FARM:
                    if (farms.Contains(cityBuild))
                    {
                        farms.Remove(cityBuild);
                    }
                    break;
                case BuildingConstants.LOGGINGCAMP:
                    if (woods.Contains(cityBuild))
                    {
                        woods.Remove(cityBuild);
                    }
                    break;
                case BuildingConstants.QUARRY:
                    if (stones.Contains(cityBuild))
                    {
                        stones.Remove(cityBuild);
                    }
                    break;
                case BuildingConstants.MINE:
                    if (ores.Contains(cityBuild))
                    {
                        ores.Remove(cityBuild);
                    }
                    break;
                case BuildingConstants.HOSPITAL:
                    if (hospitals.Contains(cityBuild))
                    {
                        hospitals.Remove(cityBuild);
                    }
                    break;
            }
            // The master list is handled for every type, so buildings without a typed list, such
            // as a castle, are still removed here.
            if (buildings.Contains(cityBuild))
            {
                buildings.Remove(cityBuild);
            }
        }

        public void AddTroops(TroopVO troop)
        {
            troops.Add(troop);
        }

        public void AddTraps(TroopVO trap)
        {
            traps.Add(trap);
        }

        public void AddWorker(Worker worker)
        {
            workers.Add(worker);
        }

        /// <summary>
        /// Returns the first worker with this id, or null.
        /// </summary>
        public Worker FindWorker(long workId)
        {
            return workers.Find(w => w.id == workId);
        }

        public BuildingVO FindBuildingById(long building_id)
        {
            return buildings.Find(build => build.id == building_id);
        }

        /// <summary>
        /// Returns only whether any building of the type exists, not the building itself.
        /// </summary>
        public bool FindBuildingByType(int typeId)
        {
            return buildings.FindIndex(build => build.type_id == typeId) >= 0;
        }

        /// <summary>
        /// FindAll always builds a new list, which is empty when nothing matches, so callers may
        /// change it without touching the city's list.
        /// </summary>
        public List<BuildingVO> FindBuildingsByType(int typeId)
        {
            return buildings.FindAll(build => build.type_id == typeId);
        }

        public BuildingVO FindBuildingBySlot(int slotId)
        {
            return buildings.Find(building => building.slot == slotId);
        }

        /// <summary>
        /// Takes the first building of the type in insertion order, or null when there is none.
        /// </summary>
        public BuildingVO FindBuildingVOByType(int typeId)
        {
            List<BuildingVO> build = FindBuildingsByType(typeId);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        /// <summary>
        /// The search starts at level 0 and uses a strict greater-than. This makes the first
        /// building at the top level win ties: levels 3, 5, 5 return the first level-5 building.
        /// When every building of the type is at level 0 or below, the result is null even though
        /// such buildings exist.
        /// </summary>
        public BuildingVO FindHighLevelBuildingByType(int typeId)
        {
            List<BuildingVO> list = FindBuildingsByType(typeId);
            if (list != null && list.Count > 0)
            {
                int level = 0;
                BuildingVO high = null;
                foreach (BuildingVO b in list)
                {
                    if (b.level > level)
                    {
                        high = b;
                        level = b.level;
                    }
                }
                return high;
            }
            return null;
        }

        /// <summary>
        /// This and the following Find and get helpers each return the first building of one fixed
        /// type in insertion order, or null.
        /// </summary>
        public BuildingVO FindHospitalBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.HOSPITAL);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindDrillGroundsBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.DRILING_GROUNDS);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindCollegeBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.COLLEGE);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO getWallsBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.WALL);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO getCastleBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.CASTLE);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindHallofwarBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.HALLOFWAR);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindEmbassyBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.EMBASSY);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindBarracksBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.BARRACKS);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindRangeBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.RANGE);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindStablesBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.STABLES);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindChariotBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.CHARIOT);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        public BuildingVO FindBlackSmithBuilding()
        {
            List<BuildingVO> build = FindBuildingsByType((int)BuildingConstants.BLACKSMITH);
            if (build != null && build.Count > 0)
            {
                return build[0];
            }
            return null;
        }

        /// <summary>
        /// A worker must match both type and status, and the first such worker is returned.
        /// </summary>
        public Worker FindWorkerByType(WorkerType type, WorkerStatus status)
        {
            return workers.Find(w => w.type == type && w.status == status);
        }

        /// <summary>
        /// Returns the first BUSY worker of the type, but only when its Lefttime is above 0. Only
        /// that first match is checked: if it has no time left, the result is null even when a
        /// later busy worker of the same type still has time.
        /// </summary>
        public Worker IsWorkersBusy(WorkerType workerType)
        {
            Worker worker = FindWorkerByType(workerType, WorkerStatus.BUSY);
            if (worker != null && worker.Lefttime > 0)
            {
                return worker;
            }
            return null;
        }

        /// <summary>
        /// Matches on troop type_id, not on a per-instance id.
        /// </summary>
        public TroopVO FindTroopById(int typeid)
        {
            return troops.Find(t => t.type_id == typeid);
        }

        /// <summary>
        /// 得到城墙陷阱
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public TroopVO FindTrapById(int typeid)
        {
            return traps.Find(t => t.type_id == typeid);
        }

        /// <summary>
        /// Requires drill grounds whose effects contain MARCH_CAPACITY, because Find returns null
        /// when there are none and the effect is read without a check. The raw effect value is
        /// passed through PropertyProxy.GetProperty1 and cast to int.
        /// </summary>
        public int MaxMarchCapacity
        {
            get
            {
                var build = buildings.Find(b => b.type_id == (int)BuildingConstants.DRILING_GROUNDS);
                var value = build.effects[PropertyConstants.MARCH_CAPACITY];
                return (int)PropertyProxy.Instance.GetProperty1(PropertyConstants.MARCH_CAPACITY, value);
            }
        }

        /// <summary>
        /// Counts every worker in the list regardless of type or status.
        /// </summary>
        public int Workers
        {
            get
            {
                return workers.Count;
            }
        }

        public void ForWorkers(Action<Worker> action)
        {
            workers.ForEach(action);
        }

        public void RemoveWorker(Worker worker)
        {
            workers.Remove(worker);
        }

        /// <summary>
        /// Removes every worker that matches the predicate.
        /// </summary>
        public void RemoveWorkers(Predicate<Worker> action)
        {
            workers.RemoveAll(action);
        }

        /// <summary>
        /// Returns a new list holding only troops with count above 0. It is sorted by level from
        /// high to low, then by unitGDS.TYPE from low to high. Example: (L2,T3), (L3,T1), (L2,T1)
        /// gives L3T1, L2T1, L2T3. List.Sort is not stable, so fully equal entries may come out in
        /// any order.
        /// </summary>
        public List<TroopVO> FindPlayerTroops()
        {
            var list = troops.FindAll(t => t.count > 0);
            list.Sort((t1, t2) =>
            {
                if (t1.Level > t2.Level) return -1;
                if (t1.Level < t2.Level) return 1;
                if (t1.unitGDS.TYPE > t2.unitGDS.TYPE) return 1;
                if (t1.unitGDS.TYPE < t2.unitGDS.TYPE) return -1;
                return 0;
            });
            return list;
        }

        /// <summary>
        /// Like FindPlayerTraps, but traps are sorted by level alone, high to low.
        /// </summary>
        public List<TroopVO> FIndPalyerTraps()
        {
            var list = traps.FindAll(t => t.count > 0);
            list.Sort((t1, t2) =>
            {
                if (t1.Level > t2.Level) return -1;
                if (t1.Level < t2.Level) return 1;
                return 0;
            });
            return list;
        }

        /// <summary>
        /// Each resource check runs CheckResources on its own typed list, so only buildings added
        /// through AddBuildings are seen.
        /// </summary>
        public List<long> CheckFoods()
        {
            return CheckResources(farms);
        }

        public List<long> CheckWoods()
        {
            return CheckResources(woods);
        }

        public List<long> CheckStores()
        {
            return CheckResources(stones);
        }

        public List<long> CheckOres()
        {
            return CheckResources(ores);
        }

        /// <summary>
        /// Produce is called on every building in the list before NeedShowProduce is read, so every
        /// building is updated even when its id is not returned. An empty list gives an empty
        /// result.
        /// </summary>
        private List<long> CheckResources(List<BuildingVO> builds)
        {
            var result = new List<long>();
            foreach (BuildingVO b in builds)
            {
                b.Produce();
                if (b.NeedShowProduce)
                {
                    result.Add(b.id);
                }
            }
            return result;
        }

        /// <summary>
        /// Sums rewardPower over the master list, so every building type counts.
        /// </summary>
        public int buildingPower()
        {
            var power = 0;
            foreach (BuildingVO build in Buildings)
            {
                power += build.rewardPower;
            }
            return power;
        }

        /// <summary>
        /// Home troops add Power times count. Troops on busy outside workers with a march are then
        /// added too. Those workers come from CityProxy, not from this city's workers list.
        /// </summary>
        public int troopPower()
        {
            var power = 0;
            foreach (TroopVO troop in troops)
            {
                power += troop.Power * troop.count;
            }
            List<Worker> _workers = CityProxy.Instance.GetOutsideWorkers();
            foreach (Worker w in _workers)
            {
                if (w.isBusy && w.marchWorker != null && w.marchWorker.troops != null)
                {
                    foreach (KeyValuePair<string, int> kv in w.marchWorker.troops)
                    {
                        // A temporary TroopVO is built only so its Power can be read from type_id.
                        // Keys must parse as integers, or Convert.ToInt32 throws. Example: march
                        // {"101":10} with Power 4 adds 40.
                        TroopVO troop = new TroopVO();
                        troop.type_id = Convert.ToInt32(kv.Key);
                        power += troop.Power * kv.Value;
                    }
                }
            }
            return power;
        }

        public int trapPower()
        {
            var power = 0;
            foreach (TroopVO trap in traps)
            {
                // Each trap type adds Power times count, so a type with count 0 adds nothing.
                power += trap.Power * trap.count;
            }
            return power;
        }

        //城内伤兵容量
        public int woundedCapacity()
        {
            // Only hospitals in the typed list count. Those without a HOSPITAL_VOLUME effect are
            // skipped, and each volume is adjusted through PropertyProxy before it is added.
            var count = 0;
            foreach (BuildingVO hospital in hospitals)
            {
                if (hospital.effects.ContainsKey(PropertyConstants.HOSPITAL_VOLUME))
                {
                    count += (int)PropertyProxy.Instance.GetProperty1(PropertyConstants.HOSPITAL_VOLUME, hospital.effects[PropertyConstants.HOSPITAL_VOLUME]);
                }
            }
            return count;
        }

        /// <summary>
        /// 升级建筑的消费宝石数
        /// </summary>
        /// <param name="nextBuilding"></param>
        /// <returns></returns>
        public int instantBuildingCostGold(BuildingVO nextBuilding)
        {
            // Returns 0 once level is above maxLevel. Otherwise it prices what is missing: each
            // resource shortfall, the adjusted build time and any missing items, all in gold.
            if (nextBuilding.level <= nextBuilding.maxLevel)
            {

                // The shortfall is clamped at 0, so resources already on hand cost nothing.
                // Example: costFood 1000 with Food 400 gives 600 converted to gold, while Food
                // 1500 gives 0.
                var foodNow = nextBuilding.costFood - PlayerProxy.Instance.Food;
                foodNow = Math.Max(foodNow, 0);
                float goldFood = Utils.res2Gold("Food", foodNow);

                var woodNow = nextBuilding.costWood - PlayerProxy.Instance.Wood;
                woodNow = Math.Max(woodNow, 0);
                float goldWood = Utils.res2Gold("Wood", woodNow);

                var stoneNow = nextBuilding.costStone - PlayerProxy.Instance.Stone;
                stoneNow = Math.Max(stoneNow, 0);
                float goldStone = Utils.res2Gold("Stone", stoneNow);

                var oreNow = nextBuilding.costOre - PlayerProxy.Instance.Ore;
                oreNow = Math.Max(oreNow, 0);
                float goldOre = Utils.res2Gold("Ore", oreNow);

                // Build time is first adjusted by the BUILDING_SPEED property, then converted to
                // gold and discounted. It is the only part that gets the discount.
                float time = PropertyProxy.Instance.GetProperty1(PropertyConstants.BUILDING_SPEED, nextBuilding.buildTime);
                float goldTime = Utils.getDiscountGold(Utils.res2Gold("Time", Convert.ToInt32(time)));

                float itemNeed = 0;
                if (nextBuilding.needItemID > 0)
                {
                    int needItemCount = nextBuilding.cost[CostConstants.COST_ITEM];
                    int itemNow = ItemProxy.Instance.getPlayerItemCount(nextBuilding.needItemID);
                    // Only the missing count is bought. Example: need 3, own 1, so 2 times the
                    // store price is added. Owning enough adds nothing.
                    if (needItemCount > 0 && itemNow < needItemCount)
                    {
                        itemNeed = StoreProxy.Instance.getStorePrice(nextBuilding.needItemID) * (needItemCount - itemNow);
                    }
                }

                // All parts are added as floats and floored once at the end, so fractions are
                // combined before rounding down.
                return Utils.floorToInt(goldFood + goldWood + goldStone + goldOre + goldTime + itemNeed);
            }
            return 0;
        }

        public int getRepairWallLeftTime()
        {
            // Clamped at 0, so a finished repair reports 0 instead of a negative value. Example:
            // end 4600 with server time 4000 gives 600, and server time 5000 gives 0.
            return Mathf.Max(0, getRepairEndTime() - Settings.ServerTime);
        }

        public int getRepairEndTime()
        {
            // The end time is update_time plus the int value of gameconfig entry 102002, so that
            // entry is read in the same unit as update_time.
            return (update_time + Convert.ToInt32(GDSManager.Instance.gameconfigGDS[102002]));
        }

        /// <summary>
        /// These properties return the live typed lists, not copies.
        /// </summary>
        public List<BuildingVO> Farms
        {
            get { return farms; }
        }

        public List<BuildingVO> Woods
        {
            get { return woods; }
        }

        public List<BuildingVO> Stones
        {
            get { return stones; }
        }

        public List<BuildingVO> Ores
        {
            get { return ores; }
        }

        public List<BuildingVO> Hospitals
        {
            get { return hospitals; }
        }

    }
}
