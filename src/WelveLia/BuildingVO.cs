/*
 * Models one building in a city. Seed copies a server record in, and type_id and level drive
 * config rows that GDSManager loads lazily; cost, require, reward and effects are parsed from the
 * level row on first use and dropped when the level changes. CheckRequirements tests whether the
 * next level can be started against the city's workers, its buildings and the player's resources.
 * For the four producing types, Produce, Output and Capacity estimate what has built up since the
 * last collection, and the display flags read that estimate. Produce must run before the
 * produce-based checks, because it is the only place that sets totalCapacity.
 */
using System;
using System.Collections.Generic;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;

namespace WelveLia
{
    /// <summary>
    /// 建筑的载体
    /// </summary>
    public class BuildingVO : WelveLiaVO
    {
        /// <summary>
        /// The owning city, used to count buildings of a type and to check whether its building
        /// worker is busy.
        /// </summary>
        public CityVO city;
        public int collect_time;            //上次收取资源时刻
        public int last_collect_count;      //上次收取后剩余数量

        private int _type_id;
        private int _level;
        /// <summary>
        /// The level row is cached for the current type and level; the levelgds getter fills it on
        /// first read and the level setter clears it.
        /// </summary>
        private BuildingLevelGDS _levelgds;
        private BuildingGDS _typegds;

        /// <summary>
        /// Each parsed cache stays null until its property is first read, and the level setter
        /// clears all four together with _levelgds.
        /// </summary>
        private Dictionary<CostConstants, int> _cost;
        private RequireVO _require;
        private Dictionary<RewardConstatns, int> _reward;
        private Dictionary<PropertyConstants, int> _effects;
        private BuildingState _state;

        /// <summary>
        /// 建造检查时的结果
        /// </summary>
        public int currentCheckStatus;

        //可收集资源
        private float currentProduceNum;
        /// <summary>
        /// Only Produce sets this capacity snapshot. minCollectNum, RearchMaxCapacity and
        /// resourcePercent read the snapshot rather than the live Capacity.
        /// </summary>
        private float totalCapacity;
        /// <summary>
        /// ShowCollectResource sets this flag, while HideCollectResource and CollectResource clear
        /// it; while it is set, NeedShowProduce stays false.
        /// </summary>
        private bool haveCollectResource;
        private const int MIN_COLLECT_NUM = 10;
        public bool IsInfoStatus;//用于显示建筑操作按钮
        public BuildingVO(CityVO city)
        {
            this.city = city;
        }

        /// <summary>
        /// Values are assigned through the properties, so type_id and level drop stale caches, and
        /// the level assignment also updates IsLevelChange for this refresh.
        /// </summary>
        public void Seed(ApiBuildingVO building)
        {
            id = building.building_id;
            type_id = building.type_id;
            level = building.level;
            slot = building.slot;
            status = building.status;
            collect_time = building.collect_time;
            last_collect_count = building.last_collect_count;
        }
        public long id
        {
            get;
            set;
        }

        /// <summary>
        /// 建筑类型的代号
        /// </summary>
        public int type_id
        {
            get
            {
                return _type_id;
            }
            set
            {
                // Only a real change drops the cached type row, so reseeding the same type keeps
                // it; the level row and parsed caches are not cleared here.
                if (_type_id != value)
                {
                    _type_id = value;
                    _typegds = null;
                }
            }
        }
        /// <summary>
        /// 建筑等级
        /// </summary>
        public int level
        {
            get
            {
                return _level;
            }
            set
            {
                // A new level invalidates the level row and every value parsed from it.
                // IsLevelChange records whether the latest assignment changed anything, so setting
                // the same level again turns it back to false.
                if (_level != value)
                {
                    _level = value;

                    _levelgds = null;
                    _cost = null;
                    _require = null;
                    _reward = null;
                    _effects = null;

                    IsLevelChange = true;
                }
                else
                {
                    IsLevelChange = false;
                }
            }
        }

        /// <summary>
        /// 资源建筑需要大量变化的信息，用此做标记
        /// </summary>
        public bool IsLevelChange
        {
            get; private set;
        }

        /// <summary>
        /// 【禁止在Prefab中使用，Time显示等级必须和Prefab等级保持一致】获取修正后的建筑等级，建筑升到30后就不能再升了(服务器的数据可能没有更新)
        /// </summary>
        public int clampLevel
        {
            get
            {
                // A level of 0 reads as 1, and 35 reads as 30.
                return Mathf.Clamp(_level, 1, 30);
            }
        }
        /// <summary>
        /// 城内可建造建筑地基的插槽号
        /// </summary>
        public int slot
        {
            get;
            set;
        }
        /// <summary>
        /// 建筑状态，在建或正常
        /// </summary>
        public int status
        {
            get;
            set;
        }

        public string picPath
        {
            get
            {
                var path = string.Empty;
                var buildType = (BuildingConstants)type_id;

                // The watchtower uses its level-1 image. Walls append a texture index that
                // ResourceManager derives from the level, and every other type uses its "_ui"
                // image.
                if (buildType == BuildingConstants.WATCHTOWER)
                {
                    path = "Textures/Building/" + type_name + "/" + type_name + "_1";
                }
                else if (buildType == BuildingConstants.WALLS)
                {
                    path = "Textures/Building/" + type_name + "/" + type_name + "_ui_" + ResourceManager.Instance.GetCityBuildingTextureIndexByLevel(level);
                }
                else
                {
                    path = "Textures/Building/" + type_name + "/" + type_name + "_ui";
                }

                return path;
            }
        }
        private BuildingLevelGDS levelgds
        {
            get
            {
                // The row is loaded once per type and level; after the level setter resets it to
                // null, the next read fetches the row for the new level.
                if (_levelgds == null)
                {
                    _levelgds = GDSManager.Instance.GetBuildingLevelGDS(type_id, level);
                }
                return _levelgds;
            }
        }
        private BuildingGDS typegds
        {
            get
            {
                if (_typegds == null)
                {
                    _typegds = GDSManager.Instance.GetBuildingGDS(type_id);
                }
                return _typegds;
            }
        }

        public Dictionary<CostConstants, int> cost
        {
            get
            {
                if (_cost == null)
                {
                    // Parsing fills the cache through the out argument, so the row is parsed once
                    // per level however many cost getters run.
                    levelgds.ParseCost(out _cost);
                }
                return _cost;
            }
        }

        public RequireVO require
        {
            get
            {
                if (_require == null)
                {
                    levelgds.ParseRequire(out _require);
                }

                return _require;
            }
        }

        public Dictionary<RewardConstatns, int> reward
        {
            get
            {
                if (_reward == null)
                {
                    levelgds.ParseReward(out _reward);
                }
                return _reward;
            }
        }

        public Dictionary<PropertyConstants, int> effects
        {
            get
            {
                if (_effects == null)
                {
                    levelgds.ParseEffect(out _effects);
                }
                return _effects;
            }
        }

        public string type_name
        {
            get
            {
                // The lower-cased TYPE from the type row names both the texture folder and the
                // I18n keys: a TYPE of X gives keys building.x.name, building.x.desc and
                // building.x.tips.
                return typegds.TYPE.ToLower();
            }
        }
        public string Desc
        {
            get
            {
                return I18n.T("building." + type_name + ".desc", null);
            }
        }
        public string Tips
        {
            get
            {
                return I18n.T("building." + type_name + ".tips", null);
            }
        }
        public string Name
        {
            get
            {
                return I18n.T("building." + type_name + ".name", null);
            }
        }
        public int count
        {
            get
            {
                return city.FindBuildingsByType(_type_id).Count;
            }
        }
        public int order
        {
            get
            {
                return typegds.ORDER;
            }
        }
        public int maxCount
        {
            get
            {
                return typegds.MAX_AMOUNT;
            }
        }
        public int maxLevel
        {
            get
            {
                return typegds.MAX_LEVEL;
            }
        }
        public int instantCost
        {
            get
            {
                return levelgds.INSTANT_BUILD;
            }
        }
        public int buildTime
        {
            get
            {
                // A cost kind absent from the level row reads as 0, as in the other cost getters
                // below.
                return cost.ContainsKey(CostConstants.COST_TIME) ? cost[CostConstants.COST_TIME] : 0;
            }
        }
        public int costFood
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_FOOD) ? cost[CostConstants.COST_FOOD] : 0;
            }
        }
        public int costWood
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_WOOD) ? cost[CostConstants.COST_WOOD] : 0;
            }
        }
        public int costStone
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_STONE) ? cost[CostConstants.COST_STONE] : 0;
            }
        }
        public int costOre
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_ORE) ? cost[CostConstants.COST_ORE] : 0;
            }
        }

        public int needItemID
        {
            get
            {
                // The item id comes from the level row's COST_ITEM column through the _levelgds
                // field. Evaluating cost first fills that field via levelgds whenever the cost has
                // to be parsed.
                return cost.ContainsKey(CostConstants.COST_ITEM) ? _levelgds.COST_ITEM : 0;
            }
        }

        public LocationType Location
        {
            get
            {
                return LocationType.City;
            }
        }

        /// <summary>
        /// 建筑是否在被建造
        /// </summary>
        public BuildingState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// 建筑是否允许被建造(升级)
        /// </summary>
        public bool CanBuild { get; set; }

        /// <summary>
        /// 显示不能被建造原因的打字机字符串
        /// </summary>
        public string BuildTip { get; set; }

        /// <summary>
        /// 检查建筑建造需求
        /// </summary>
        public bool CheckRequirements()
        {
            // A non-null result from IsWorkersBusy means the building worker is occupied, and that
            // alone blocks the build.
            var isBuilderBusy = city.IsWorkersBusy(WorkerType.BUILDING) != null;
            var isCanLevelUp = this.level < maxLevel;
            var isEnoughBuildingRequire = false;
            var isEnoughResource = false;

            if (isCanLevelUp)
            {
                // A throwaway copy at level + 1 supplies the next level's requirements and cost
                // without clearing this building's cached values for its current level.
                var tempBuilding = new BuildingVO(city);
                tempBuilding.id = id;
                tempBuilding.slot = slot;
                tempBuilding.type_id = type_id;
                tempBuilding.level = this.level + 1;
                // Each entry maps a required building type to a minimum level. The check fails as
                // soon as the city has no building of that type, or none at or above that level,
                // and the flag is set to true on failure.
                foreach (var item in tempBuilding.require.buildings)
                {//判定建筑等级
                    int buildingType = item.Key;
                    int buildingLevel = item.Value;

                    List<BuildingVO> buildings = city.FindBuildingsByType(buildingType);
                    if (buildings == null)
                    {
                        isEnoughBuildingRequire = true;
                        break;
                    }
                    buildings = buildings.FindAll(b => b.level >= buildingLevel);
                    if (buildings == null || buildings.Count == 0)
                    {
                        isEnoughBuildingRequire = true;
                        break;
                    }
                }


                foreach (var item in tempBuilding.cost)
                {
                    // Item costs count as met here, and so does any kind the switch does not list,
                    // such as build time, because bEnough stays true for it. Only food, wood,
                    // stone and ore are compared with the player's stock.
                    if (item.Key == CostConstants.COST_ITEM) continue;
                    CostConstants cost = item.Key;
                    int num = item.Value;

                    bool bEnough = true;
                    switch (cost)
                    {
                        case CostConstants.COST_FOOD:
                            {
                                // A cost of zero or less always passes without asking PlayerProxy.
                                bEnough = num <= 0 ? true : PlayerProxy.Instance.IsEnoughRes(ResourceConstants.FOOD, num);
                                break;
                            }
                        case CostConstants.COST_WOOD:
                            {
                                bEnough = num <= 0 ? true : PlayerProxy.Instance.IsEnoughRes(ResourceConstants.WOOD, num);
                                break;
                            }
                        case CostConstants.COST_STONE:
                            {
                                bEnough = num <= 0 ? true : PlayerProxy.Instance.IsEnoughRes(ResourceConstants.STONE, num);
                                break;
                            }
                        case CostConstants.COST_ORE:
                            {
                                bEnough = num <= 0 ? true : PlayerProxy.Instance.IsEnoughRes(ResourceConstants.ORE, num);
                                break;
                            }
                    }
                    // The first short resource sets the flag to true and stops the loop; as with
                    // the building flag, true here means the check failed.
                    if (!bEnough)
                    {
                        isEnoughResource = true;
                        break;
                    }
                }

            }
            // Returns true only when the worker is free, the level is below maxLevel and neither
            // failure flag was raised. At maxLevel, both loops are skipped.
            return !(isBuilderBusy || !isCanLevelUp || isEnoughBuildingRequire || isEnoughResource);
        }

        public void Produce()
        {
            // A building never collected from is treated as collected one server-time unit ago, so
            // the elapsed time below becomes 1.
            if (collect_time <= 0)
            {
                collect_time = Settings.ServerTime - 1;
            }
            // The sum is not capped at capacity; RearchMaxCapacity compares it with the snapshot.
            // For example, with Output 7200, last_collect_count 50 and 1800 elapsed,
            // currentProduceNum becomes 50 + 7200 / 3600 × 1800 = 3650.
            var timeDis = Settings.ServerTime - collect_time;
            //计算出现在生产的数量
            currentProduceNum = (last_collect_count + Output * 1f / 3600 * timeDis);
            totalCapacity = Capacity;
        }

        public int CollectTime
        {
            get
            {
                // Gives the server time at which the store fills: the remaining room divided by
                // Output / 3600 per time unit, rounded up. With Capacity 1000, last_collect_count
                // 100 and Output 3600, the rate is 1 per unit, so the result is collect_time +
                // 900.
                return collect_time + Mathf.CeilToInt((Capacity - last_collect_count) / ((Output * 1f) / 3600));
            }
        }

        public float Output//生产速度
        {
            get
            {
                var speed = 0f;
                // Only farms, logging camps, quarries and mines produce, and any other type gives
                // 0. The level's effects must hold the matching income key, whose value goes with
                // the property type to PropertyProxy.GetProperty1, and that result is the rate.
                switch ((BuildingConstants)type_id)
                {
                    case BuildingConstants.FARM:
                        speed = PropertyProxy.Instance.GetProperty1(PropertyConstants.FOOD_INCOME, effects[PropertyConstants.FOOD_INCOME]);
                        break;
                    case BuildingConstants.LOGGINGCAMP:
                        speed = PropertyProxy.Instance.GetProperty1(PropertyConstants.WOOD_INCOME, effects[PropertyConstants.WOOD_INCOME]);
                        break;
                    case BuildingConstants.QUARRY:
                        speed = PropertyProxy.Instance.GetProperty1(PropertyConstants.STONE_INCOME, effects[PropertyConstants.STONE_INCOME]);
                        break;
                    case BuildingConstants.MINE:
                        speed = PropertyProxy.Instance.GetProperty1(PropertyConstants.ORE_INCOME, effects[PropertyConstants.ORE_INCOME]);
                        break;
                }
                return speed;
            }
        }
        public float Capacity//生产容量
        {
            get
            {
                var capacity = 0f;
                // The type is chosen the same way as in Output but with the capacity keys, so
                // non-producing types report 0.
                switch ((BuildingConstants)type_id)
                {
                    case BuildingConstants.FARM:
                        capacity = PropertyProxy.Instance.GetProperty1(PropertyConstants.FOOD_CAPACITY, effects[PropertyConstants.FOOD_CAPACITY]);
                        break;
                    case BuildingConstants.LOGGINGCAMP:
                        capacity = PropertyProxy.Instance.GetProperty1(PropertyConstants.WOOD_CAPACITY, effects[PropertyConstants.WOOD_CAPACITY]);
                        break;
                    case BuildingConstants.QUARRY:
                        capacity = PropertyProxy.Instance.GetProperty1(PropertyConstants.STONE_CAPACITY, effects[PropertyConstants.STONE_CAPACITY]);
                        break;
                    case BuildingConstants.MINE:
                        capacity = PropertyProxy.Instance.GetProperty1(PropertyConstants.ORE_CAPACITY, effects[PropertyConstants.ORE_CAPACITY]);
                        break;
                }
                return capacity;
            }
        }

        public void CollectResource()
        {
            // Collecting resets only the local estimate and the indicator; collect_time and
            // last_collect_count keep their seeded values until the next Seed.
            currentProduceNum = 0f;
            haveCollectResource = false;
        }

        public void ShowCollectResource()
        {
            haveCollectResource = true;
        }

        public void HideCollectResource()
        {
            haveCollectResource = false;
        }

        //最小收取数量
        private int minCollectNum()
        {
            // Ten percent of the capacity snapshot, rounded up: a capacity of 1005 gives 101.
            return Mathf.CeilToInt(totalCapacity * 0.1f);
        }

        /// <summary>
        /// 是否需要显示生产信息
        /// </summary>
        public bool NeedShowProduce
        {
            get
            {
                // The produce display appears once more than a tenth of capacity has built up and
                // no collect indicator is showing.
                if (currentProduceNum > minCollectNum() && !haveCollectResource)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 是否所有资源生产完成
        /// </summary>
        public bool RearchMaxCapacity
        {
            get
            {
                // The comparison uses the snapshot taken by Produce, so Produce must run first for
                // a current answer.
                return currentProduceNum >= totalCapacity;
            }
        }
        /// <summary>
        /// 获取资源生产进度
        /// </summary>
        public float resourcePercent
        {
            get
            {
                // The fraction can exceed 1 because currentProduceNum is not capped: 3650 of 5000
                // gives 0.73.
                return currentProduceNum / totalCapacity;
            }
        }

        public int rewardXp
        {
            get
            {
                return levelgds.REWARD_XP;
            }
        }

        public int rewardPower
        {
            get
            {
                return levelgds.REWARD_POWER;
            }
        }

        public string ico
        {
            get
            {
                // The level-1 image of the type is always used here, while picPath varies for
                // walls and other types.
                return "Textures/Building/" + type_name + "/" + type_name + "_1";
            }
        }
    }
}
