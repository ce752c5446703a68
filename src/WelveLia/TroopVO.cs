/*
 * Describes one troop type owned by a player, with its static stats read from the units table row
 * whose ID equals type_id. That row is found once and kept. The cost, requirement, reward and
 * advantage tables are parsed from it on first read and kept too. Train capacity and load go
 * through PropertyProxy, and the owning building is found through buildMap and the city.
 */
using System.Collections.Generic;
using GKServer;
using SELSAVIO.I18N;
namespace WelveLia
{
    public class TroopVO : WelveLiaVO
    {
        public int player_id;
        public int type_id;


        /// <summary>
        /// 所在的城市信息
        /// </summary>
        public CityVO city;

        private UnitsGDS _unitGDS;

        /// <summary>
        /// Maps the row's TYPE through buildMap to a building type and returns the city's first
        /// building of that type; for TYPE 3 that is the first STABLES. A TYPE missing from
        /// buildMap throws KeyNotFoundException, and a city with no such building throws on the [0]
        /// index. city must be set.
        /// </summary>
        public BuildingVO building
        {
            get
            {
                return city.FindBuildingsByType((int)buildMap[unitGDS.TYPE])[0];
            }
        }

        public TroopTypeConstants TroopType
        {
            get
            {
                // Casts TYPE straight to the enum, so a TYPE with no enum member still yields a
                // value, just an unnamed one.
                return (TroopTypeConstants)unitGDS.TYPE;
            }

        }
        /// <summary>
        /// Set type_id before the first read: the row found then is kept, and a later change to
        /// type_id doesn't refresh it. If no row matches, the cache stays null and the search runs
        /// again on the next read.
        /// </summary>
        public UnitsGDS unitGDS
        {
            get
            {
                if (_unitGDS == null)
                {
                    _unitGDS = GDSManager.Instance.unitsGDS.Find(u => u.ID == type_id);
                }

                return _unitGDS;
            }

        }

        /// <summary>
        /// 快捷训练数量
        /// </summary>
        public int MaxTrainNum
        {
            get
            {
                // Building effects are queried for the military tent's training volume property,
                // then passed through the property calculation.
                float effect = BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.MILITARYTENT, PropertyConstants.TRAINING_VOLUME);
                // The cast truncates toward zero, so 12.9 becomes 12.
                return (int)PropertyProxy.Instance.GetProperty1(PropertyConstants.TRAINING_VOLUME, effect);
            }
        }

        public int status;

        /// <summary>
        /// 可用的士兵
        /// </summary>
        public int count;


        /// <summary>
        /// 总士兵(可用 + 受伤)
        /// </summary>
        public int totalCount;


        /// <summary>
        /// 推荐出征士兵数
        /// </summary>
        public int recommendMarchCount;


        /// <summary>
        /// 快捷训练时间
        public int TrainTime
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// 攻击
        /// </summary>
        public float Attack
        {
            get
            {
                return unitGDS.ATTACK;
            }

        }

        /// <summary>
        /// 速度
        /// </summary>
        public float Speed
        {
            get
            {
                return unitGDS.SPEED;
            }

        }

        /// <summary>
        /// 防御
        /// </summary>
        public float Defsense
        {
            get
            {
                return unitGDS.DEFENSE;
            }

        }

        /// <summary>
        /// 负载
        /// </summary>
        public float Load
        {
            get
            {
                // The base load from the row goes through the same property calculation as
                // MaxTrainNum, so the result can differ from the raw LOAD.
                return PropertyProxy.Instance.GetProperty1(PropertyConstants.TROOP_LOAD, unitGDS.LOAD);
            }

        }

        /// <summary>
        /// 生命值
        /// </summary>
        public int HP
        {
            get
            {
                return unitGDS.HP;
            }

        }

        /// <summary>
        /// 消耗
        public float Upkeep
        {
            get
            {
                return unitGDS.UPKEEP;
            }

        }

        /// <summary>
        /// 射程
        public int Range
        {
            get
            {
                return unitGDS.RANGE;
            }

        }

        ///  战力
        public int Power
        {
            get
            {
                return unitGDS.REWARD_POWER;
            }

        }

        public bool CanTrain
        {
            get;
            set;
        }

        public string TrainTip
        {
            get;
            set;
        }


        /// <summary>
        /// 升级 所需实时秒数
        /// </summary>
        public int instantTrain
        {
            get
            {
                return unitGDS.INSTANT_TRAIN;
            }

        }

        /// <summary>
        /// 训练等级
        /// </summary>
        public int Level
        {
            get
            {
                return unitGDS.LEVEL;
            }

        }


        private Dictionary<CostConstants, int> _cost;
        /// <summary>
        /// //cost: wood#300;stone#200;food#500;ore#200;silver#120
        /// </summary>
        public Dictionary<CostConstants, int> cost
        {
            get
            {
                // The parsed table is kept after the first read. If the parse leaves it null, it
                // is repeated on the next read. reward and advantage below follow the same
                // pattern.
                if (_cost == null)
                {
                    unitGDS.ParseCost(out _cost);
                }

                return _cost;
            }

        }


        private RequireVO _require;
        /// <summary>
        /// require: hall#level#1
        /// </summary>
        public RequireVO require
        {
            get
            {
                if (_require == null)
                {
                    unitGDS.ParseRequire(out _require);
                }

                return _require;
            }

        }


        private Dictionary<RewardConstatns, int> _reward;
        /// <summary>
        /// 击杀经验
        /// </summary>
        public Dictionary<RewardConstatns, int> reward
        {
            get
            {
                if (_reward == null)
                {
                    unitGDS.ParseReward(out _reward);
                }

                return _reward;
            }

        }


        public Dictionary<TroopAdvantageType, List<int>> _advantage;
        /// <summary>
        /// 兵种相克
        /// </summary>
        public Dictionary<TroopAdvantageType, List<int>> advantage
        {
            get
            {
                if (_advantage == null)
                {
                    unitGDS.ParseAdvantage(out _advantage);
                }

                return _advantage;
            }
        }


        /// <summary>
        /// 名称
        /// </summary>
        public string name
        {
            get
            {
                // Builds the lookup key from type_id, so type_id 101 asks for "troops.101.name".
                // desc below uses the same pattern with ".desc".
                return I18n.T("troops." + type_id + ".name");
            }
        }

        /// <summary>
        /// 描述
        public string desc
        {
            get
            {
                return I18n.T("troops." + type_id + ".desc");
            }
        }


        public string getTroopIcoPath()
        {
            return ResourceManager.getTroopIcoPath(type_id);
        }

        public string getTroopAvatarPath()
        {
            return ResourceManager.getTroopAvatarPath(type_id);
        }

        /// <summary>
        /// 兵种归属建筑
        /// </summary>
        public static Dictionary<int, BuildingConstants> buildMap = new Dictionary<int, BuildingConstants> {
        
        {1, BuildingConstants.BARRACKS},//兵
        {2, BuildingConstants.RANGE},//弓
        {3, BuildingConstants.STABLES},//骑
        {4, BuildingConstants.CHARIOT},//战车
        {10, BuildingConstants.WALLS},//陷阱
        
        };
    }
}
