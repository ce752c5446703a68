/*
 * Declares the shapes that received data is read into: classes made only of public fields, plus
 * one copy method on the buff shape. A few shared shapes hold resources, player settings,
 * buildings, jobs and buffs, and most reply classes just nest them, so a change to a shared shape
 * reaches every reply that embeds it. Field names follow the payload's lowercase-underscore style.
 * Fields without initializers start as null or zero, so any nested part, list or dictionary that
 * is never assigned reads as null.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace GKServer
{

    /// <summary>
    /// 空实体
    /// </summary>
    public class EmptyClassVo : GKServerVO
    {

    }

    #region 包体结构
    /// <summary>
    /// Holds the six resource amounts and an id, all int. Several reply shapes below nest it as
    /// player_resource.
    /// </summary>
    public class ApiResourceVO : GKServerVO
    {
        public int id;
        public int food;
        public int wood;
        public int stone;
        public int ore;
        public int silver;
        public int gold;
    }

    /// <summary>
    /// player_config
    /// </summary>
    public class ApiPlayerConfig : GKServerVO
    {
        /// <summary>
        /// Player settings that several replies nest as player_config. ReceiveInitPlayerVO repeats
        /// many of these fields flat, so a field added here may need a twin there.
        /// </summary>
        public int id;
        public string name;
        public int avatar;
        public int exp;
        public int level;
        /// <summary>
        /// Unlike the other numeric fields here, power is a long, so copying it into an int needs
        /// an explicit cast and loses any value above int.MaxValue.
        /// </summary>
        public long power;			//战斗力
        public int stamina;
        public int stamina_update;
        public int view_point;
        public int last_view_update_time;
        public int vip_level;
        public int vip_exp;
        public int vip_continu_day;
        public int monster_level;
        public int hero_skill_point;		//英雄技能点
        public int hero_monster_point;	//怪物技能点
        public long alliance_id;
        public int alliance_pos;
        public int clan_point;
        public int fte_step;
        public int status;
        /// <summary>
        /// Without an initializer this list stays null until it is assigned, so check it before
        /// reading. The same holds for every list and dictionary field in this file.
        /// </summary>
        public List<int> states;    // 新手保护+眩晕

        public int equip_max_slot;// 最大锻造槽数
    }

    /// <summary>
    /// Building record that several replies below nest as building. building_id is a long, while
    /// type_id and level are int.
    /// </summary>
    public class ApiBuildingVO : GKServerVO
    {
        public long building_id;
        public int type_id;
        public int level;
        public int slot;
        public int collect_time;
        public int last_collect_count;
        public int status;
    }

    /// <summary>
    /// One timed job. Worker.Seed copies every field except life_time into a Worker and turns
    /// content into a typed part.
    /// </summary>
    public class ApiJobVO : GKServerVO
    {

        public int player_id;
        public long id;
        public int type;
        public int sub_type;
        public int start_time;
        public int life_time;
        public int end_time;
        public int for_help;
        public int max_help_count;
        public int help_count;
        public int status;
        /// <summary>
        /// Loosely typed job details whose shape depends on type. Worker.Parse writes this
        /// dictionary back to JSON and reads it into the class chosen by type, for example
        /// TroopWorker for troop and trap jobs.
        /// </summary>
        public Dictionary<string, object> content;

    }

    public class ApiBuffVO : GKServerVO
    {
        public int type;
        public int sub_type;
        public long buff_id;
        public int start_time;
        public int end_time;
        public int status;

        /// <summary>
        /// Builds a new buff and copies the six fields one by one. All of them are value types, so
        /// the copy shares nothing with the original. A field added to the class must also be added
        /// here, or the copy leaves it at its default.
        /// </summary>
        public ApiBuffVO clone()
        {
            ApiBuffVO api = new ApiBuffVO();
            api.type = this.type;
            api.sub_type = this.sub_type;
            api.buff_id = this.buff_id;
            api.start_time = this.start_time;
            api.end_time = this.end_time;
            api.status = this.status;
            return api;
        }
    }

    /// <summary>
    /// 士兵
    /// </summary>
    public class ApiPlayerTroops : GKServerVO
    {
        /// <summary>
        /// JSON object keys are always strings, so troop type ids arrive as string keys here and in
        /// every troops or traps dictionary below. To match them against an int type_id, parse or
        /// format one side.
        /// </summary>
        public Dictionary<string, int> troops;

        public Dictionary<string, int> traps;
    }

    /// <summary>
    /// Describes one object on the map. Unlike most shapes here it doesn't derive from GKServerVO,
    /// so a method that accepts only GKServerVO won't take it.
    /// </summary>
    public class ApiSceneObj
    {
        public int obj_type;
        public long obj_id;
        public int obj_typeid;
        public int x;
        public int y;
        public string name;

        public List<int> states;

        // 这个字段只有在请求一个城市的数据的时候有值.
        public long alliance_id;
        public string alliance_name;
        // 这个字段只有在请求一个城市的数据的时候有值.
        public string alliance_tag;          // 联盟旗帜
        // 这个字段只有在请求一个城市的数据的时候有值.
        public string alliance_icon;         // 联盟logo

        public int target_objtypeid;
        public int target_player_id;
        public string target_player_name;
        public long target_alliance_id;
        public string target_alliance_name;
        public string target_alliance_tag;          // 联盟旗帜
        public string target_alliance_icon;         // 联盟logo
        public int player_id;
        public string player_name;
        public int start_time;
        public int end_time;
        public int start_x;
        public int start_y;
        public int corner_x;
        public int corner_y;
        public int end_x;
        public int end_y;
        public float speed_x;
        public float speed_y;
        public int speed_t;
        public Dictionary<string, int> troops;
        public int hp;
        public int player_avatar;
        public int status;

        public int buy_radius;
        public int coc_id;

        /// <summary>
        /// Unlike the fields above, these start at -1. A value that is never assigned reads as -1
        /// rather than 0, so a real zero can still be told apart.
        /// </summary>
        public int level = -1;
        public int gen_id;
        public long job_id = -1;
        public int last_march_type = -1;
        public int march_type = -1;
        public int target_objtype = -1;
        public long target_objid = -1;
        public int city_level = -1;
    }


    /// <summary>
    /// 城市主建筑  瞭望塔 预警
    /// </summary>
    public class ApiWatchTowerNotify
    {

        public string attack_phase;
        public int attacker_id;
        public string attacker_name;
        public int arrive_time;
        public int attack_type;
        //#atk_phase:8, atk_id:8, atk_name:34, arrive_time:8, atk_type:8
    }

    /// <summary>
    /// Pairs a city id with its state list. The list follows the same null rule as
    /// ApiPlayerConfig.states.
    /// </summary>
    public class ApiCityState
    {
        public long city_id;
        public List<int> states;
    }

    /// <summary>
    /// Bundles a march job with troop counts, resources and player settings. Like ApiSceneObj, it
    /// doesn't derive from GKServerVO.
    /// </summary>
    public class ReceiveMarchJob
    {
        public ApiJobVO job;
        public Dictionary<string, int> troops;
        public ApiResourceVO player_resource;
        public ApiPlayerConfig player_config;
    }

    /// <summary>
    /// 玩家详细
    /// </summary>
    public class ApiPlayerInfoVO : GKServerVO
    {
        //基本
        public int id;
        /// <summary>
        /// Detailed player profile. power, kills, vip and loyalty are strings while the power
        /// breakdown below is numeric, so parse those four before any arithmetic or comparison.
        /// </summary>
        public string name;
        public int level;
        public long alliance_id;
        public int totalEXP;
        public int currentEXP;
        public int totalStamina;
        public int currentStamina;
        public int avatar;
        /// <summary>
        /// Each equipment slot comes as an id field and a level field side by side.
        /// </summary>
        public int weaponID;
        public int weaponLevel;
        public int TOPID;
        public int TOPLevel;
        public int shoesID;
        public int shoesLevel;
        public int helmitID;
        public int helmitLevel;
        public int pantsID;
        public int pantsLevel;
        public int ACCID;
        public int ACCLevel;
        public string power;
        public string kills;
        public string vip;
        public string loyalty;


        //战力
        public long TotalPower;
        /// <summary>
        /// TotalPower is a long but the parts below are int, so cast to long before summing them or
        /// the int addition can overflow.
        /// </summary>
        public int LordPower;
        public int TroopPower;
        public int BuildingPower;
        public int SciencePower;
        public int TrapPower;

        public int EquipmentPower;//装备

        //统计
        /// <summary>
        /// 击败其他玩家据点 以进攻方胜利为标准
        /// </summary>
        public int battles_won;
        /// <summary>
        /// 进攻失败次数
        /// </summary>
        public int battles_lost;
        /// <summary>
        /// 进攻胜利次数
        /// </summary>
        public int attacks_won;
        /// <summary>
        /// 进攻失败次数
        /// </summary>
        public int attacks_lost;
        /// <summary>
        /// 被其他玩家击败据点以防守方胜利为标准
        /// </summary>
        public int defenses_won;
        /// <summary>
        /// 防守失败次数
        /// </summary>
        public int defenses_lost;

        public int victory_rate;
        public int scout_count;
        public int troops_killed;
        public int troops_lost;
        public int traps_detroyed;
        public int traps_lost;
        public int troops_healed;
        public int monsters_killed;

        public Dictionary<string, int> equip_player_list;


    }

    #endregion

    #region 登陆部分
    /// <summary>
    ///  Startup
    ///  Get Line server address
    /// </summary>
    [System.Serializable]
    public class ReceiveVerifyLineServerVO : GKServerVO
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public int succ;
        /// <summary>
        /// GameServer ip
        /// </summary>
        public string ip;
        /// <summary>
        /// GameServer port
        /// </summary>
        public int port;
        /// <summary>
        /// 玩家id
        /// </summary>
        public int userid;
        /// Startup
        /// <summary>
        /// UUID
        /// </summary>
        public string org_mobile_id;
        /// <summary>
        /// 所在的服id
        /// </summary>
        public int current_world;
        /// <summary>
        /// 发送给GameServer的verifyToken
        /// </summary>
        public string token;

        /// <summary>
        /// GDS 下载地址
        /// </summary>
        public string gds_url;

        /// <summary>
        /// 资源地址
        /// </summary>
        public string bundle_url;

        /// <summary>
        /// 升级包下载地址
        /// </summary>
        public string upgrade_url;

        /// <summary>
        /// 服务器维护 倒计时 秒 10066
        /// </summary>
        public int maintaince_time;

    }

    /// <summary>
    /// 验证GameServer返回包结构
    /// </summary>
    [System.Serializable]
    public class ReceiveVerifyGameServerVO : GKServerVO
    {
        /// <summary>
        /// -101: verify超时下LineServer重新登录
        /// </summary>
        public int code;
        /// <summary>
        /// 服务器时间
        /// </summary>
        public int server_time;
    }

    /// <summary>
    /// 检查是否创建玩家
    /// </summary>
    [System.Serializable]
    public class ReceiveCheckPlayerVO : GKServerVO
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public int succ;
    }

    /// <summary>
    /// 开始场景
    /// </summary>
    [System.Serializable]
    public class ReceiveStartGameVO : GKServerVO
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public int succ;
        public int forbid_endtime;

    }

    /// <summary>
    /// 初始化玩家
    /// </summary>
    [System.Serializable]
    public class ReceiveInitPlayerVO : GKServerVO
    {
        /// <summary>
        /// 玩家id
        /// </summary>
        public int player_id;
        /// <summary>
        /// 玩家名字
        /// </summary>
        public string player_name;
        /// <summary>
        /// Startup snapshot that flattens fields kept in separate shapes elsewhere: the resource
        /// amounts of ApiResourceVO, most settings of ApiPlayerConfig and many counters of
        /// ApiPlayerInfoVO. A field added to one of those shapes may need a twin here.
        /// </summary>
        public int avatar;
        /// <summary>
        /// 玩家等级
        /// </summary>
        public int level;
        /// <summary>
        /// 玩家经验
        /// </summary>
        public int exp;
        /// <summary>
        /// 玩家体力
        /// </summary>
        public int stamina;
        /// <summary>
        /// 玩家体力上次更新时间
        /// </summary>
        public int stamina_update;
        /// <summary>
        /// 玩家vip等级
        /// </summary>
        public int vip_level;
        public int vip_exp;
        public int vip_continu_day;
        /// <summary>
        /// 视野值
        /// </summary>
        public int view_point;
        /// <summary>
        /// 玩家视野上次更新时间
        /// </summary>
        public int last_view_update_time;
        /// <summary>
        /// 玩家金币
        /// </summary>
        public int gold;
        /// <summary>
        /// 玩家银币
        /// </summary>
        public int silver;
        /// <summary>
        /// 玩家战力
        /// </summary>
        public long power;
        /// <summary>
        /// 粮食
        /// </summary>
        public int food;
        /// <summary>
        /// 木材
        /// </summary>
        public int wood;
        /// <summary>
        /// 石头
        /// </summary>
        public int stone;
        /// <summary>
        /// 矿石
        /// </summary>
        public int ore;
        /// <summary>
        /// 联盟id
        /// </summary>
        public long alliance_id;
        /// <summary>
        /// 联盟职位
        /// </summary>
        public int alliance_pos;
        /// <summary>
        /// 联盟贡献度
        /// </summary>
        public int clan_point;
        public int hero_skill_point;
        public int hero_monster_point;
        public int player_hero_status;      // 英雄状态
        public int monster_level;           // 任务怪物自适应等级(25步及以后的才是) 
        public int fte_step;                // 新手引导步骤
        public int attacks_won;
        public int attacks_lost;
        public int defenses_won;
        public int defenses_lost;
        public int scout_count;
        public int troops_killed;
        public int troops_lost;
        public int troops_healed;
        public int traps_detroyed;
        public int traps_lost;
        public int monsters_killed;

        public List<int> states;    // 新手保护[101] + 眩晕[102] 

        public int equip_max_slot;//装备位

        /// <summary>
        /// 屏蔽聊天时间
        /// </summary>
        public int forbid_chat_endtime;
        /// <summary>
        /// Starts as an empty string rather than null, so it is non-null even when nothing assigns
        /// it.
        /// </summary>
        public string bundle_version_cachebreaker = string.Empty;
    }



    /// <summary>
    /// 初始化地图 city
    /// </summary>
    [System.Serializable]
    public class ReceiveInitCityVO : GKServerVO
    {
        /// <summary>
        /// City record that the instant construct and instant job replies also nest as city.
        /// </summary>
        public long city_id;
        public string name;
        public int xCoord;
        public int yCoord;
        public int level;
        /// <summary>
        /// 防御力
        /// </summary>
        public int defence;
        /// <summary>
        /// 耐久更新
        /// </summary>
        public int update_time;
        public List<int> states;
        /// <summary>
        /// 围墙耐久值
        /// </summary>
        public int durability;
        /// <summary>
        /// 围墙最后计算时间
        /// </summary>
        public int durability_update;

        // 城市锁定栏 学者研究建筑数量增加时锁定2格，0:解锁 
        public Dictionary<string, int> lock_slot;//锁定槽数量

    }
    /// <summary>
    /// 初始化地图 部落
    /// </summary>
    [System.Serializable]
    public class ReceiveInitBuildingVO : GKServerVO
    {
        /// <summary>
        /// succ is an int, not a bool, as in the other shapes that carry it.
        /// </summary>
        public int succ;
        public List<ApiBuildingVO> list;
    }

    [System.Serializable]
    public class ReceiveInitJobVO : GKServerVO
    {
        /// <summary>
        /// ReceiveInitJobVO and ReceiveInitJobListVO have the same single field, so one body fits
        /// either class.
        /// </summary>
        public List<ApiJobVO> list;
    }

    // Josn结构 api_job_list
    [System.Serializable]
    public class ReceiveInitJobListVO : GKServerVO
    {
        public List<ApiJobVO> list;
    }


    // 12001(28001) 返回
    [System.Serializable]
    public class ReceiveBuildingConstructVO : GKServerVO
    {
        // 建好的建筑数据，电影结束前是1级，电影结束后状态进入16。
        public ApiBuildingVO building;

        public ApiResourceVO player_resource;

        // 开始建造后，会生成一个建造任务job，其中开始时间与结束时间记录时过早，建造结束时需要用12009指令进行更新。
        public ApiJobVO job;

        public ApiPlayerConfig player_config;
        public Dictionary<string, int> inventory;

    }

    // 12002(28002) 返回
    [System.Serializable]
    public class ReceiveBuildingInstantConstructVO : GKServerVO
    {
        /// <summary>
        /// Instant construction carries no job, unlike ReceiveBuildingConstructVO, but adds the
        /// city record.
        /// </summary>
        public ApiBuildingVO building;
        public ApiResourceVO player_resource;
        public ApiPlayerConfig player_config;
        public ReceiveInitCityVO city;

        public Dictionary<string, int> inventory;
    }

    // 12003(28003) 返回
    [System.Serializable]
    public class ReceiveBuildingLevelupVO : GKServerVO
    {
        /// <summary>
        /// These three shapes share the same four fields. protoId keeps its initializer value when
        /// nothing assigns it, and each class starts with a different value.
        /// </summary>
        public int succ;
        public int ApiResourceVO;
        public int userId;
        public int protoId = 13012;
    }

    // 12005(28005) 返回
    [System.Serializable]
    public class ReceiveBuildingDestructVO : GKServerVO
    {
        public int succ;
        public int ApiResourceVO;
        public int userId;
        public int protoId = 13013;

    }

    // 13003 返回
    [System.Serializable]
    public class ReceiveBuildingListVO : GKServerVO
    {
        public int succ;
        public int ApiResourceVO;
        public int userId;
        public int protoId = 13003;
    }

    // str_building, int_res
    public class ReceiveResourceCollectVO
    {

        /// <summary>
        /// Holds the building and resources. Like ApiSceneObj it doesn't derive from GKServerVO,
        /// and it has no Serializable attribute.
        /// </summary>
        public ApiBuildingVO building;
        public ApiResourceVO player_resource;
    }

    // 12006(28006) 返回
    [System.Serializable]
    public class ReceiveInstantJobVO
    {
        // 建好的建筑数据，电影结束前是1级，电影结束后状态进入16。
        public ApiBuildingVO building;

        /// <summary>
        /// Holds every part an instant finish may change: job, building, resources, settings, city
        /// and techs. Parts left unassigned stay null, so check each one before use.
        /// </summary>
        public ApiJobVO job;

        public ApiResourceVO player_resource;
        public ApiPlayerConfig player_config;
        public ReceiveInitCityVO city;
        public Dictionary<string, int> techs;
    }

    // 12011(28011) 返回
    [System.Serializable]
    public class ReceiveTrainVO : GKServerVO
    {
        public ApiResourceVO player_resource;	//玩家资源
        public ApiJobVO job;			//job数据
    }

    // //12012(28012) 返回
    [System.Serializable]
    public class ReceiveTrainCollectVO : GKServerVO
    {
        public ApiJobVO job;//job数据
        public Dictionary<string, int> troops;//孵出的兵 加上原有的兵的总值 直接覆盖替换本地
        /// <summary>
        /// Trap totals come separately from troops, keyed the same way.
        /// </summary>
        public Dictionary<string, int> traps;
        public ApiPlayerConfig player_config;
    }

    // 12013(28013) 返回
    [System.Serializable]
    public class ReceiveTrainCancelVO : GKServerVO
    {
        public ApiResourceVO player_resource;//玩家资源
        public ApiPlayerConfig player_config;//矿池容量
        public ApiJobVO job;//训练任务最新数据
    }


    // 12014 返回
    [System.Serializable]
    public class ReceiveInstantTrainVO : GKServerVO
    {
        public ApiResourceVO player_resource;//玩家资源
        public ApiPlayerConfig player_config;//矿池容量
        public Dictionary<string, int> troops;//孵出的兵 加上原有的兵的总值 直接覆盖替换本地
        public Dictionary<string, int> traps;
    }



    [System.Serializable]
    public class ReceiveHospitalTroopVO : GKServerVO
    {
        /// <summary>
        /// Two per-type troop counts. The heal replies below repeat both field names, and the
        /// collect reply keeps only cure_troops.
        /// </summary>
        public Dictionary<string, int> hold_troops;
        public Dictionary<string, int> cure_troops;
    }


    [System.Serializable]
    public class ReceiveHealTroopVO : GKServerVO
    {
        public ApiJobVO job;
        public Dictionary<string, int> hold_troops;
        public Dictionary<string, int> cure_troops;
        public ApiResourceVO player_resource;
    }

    [System.Serializable]
    public class ReceiveInstantHealTroopVO : GKServerVO
    {
        public Dictionary<string, int> hold_troops;
        public Dictionary<string, int> cure_troops;
        public ApiResourceVO player_resource;
        public Dictionary<string, int> troops;
        public ApiPlayerConfig player_config;
    }

    [System.Serializable]
    public class ReceiveHospitalCollectVO : GKServerVO
    {
        public ApiJobVO job;
        public Dictionary<string, int> troops;
        public Dictionary<string, int> cure_troops;
        public ApiPlayerConfig player_config;

    }

    /// <summary>
    /// Dismissing in the city carries troops, traps, resources and settings, while the wounded
    /// variant below carries only hold_troops.
    /// </summary>
    [System.Serializable]
    public class ReceiveDismissTroopInCityVO : GKServerVO
    {
        public Dictionary<string, int> troops;

        public Dictionary<string, int> traps;
        public ApiResourceVO player_resource;

        public ApiPlayerConfig player_config;

    }
    [System.Serializable]
    public class ReceiveDismissTroopWoundedVO : GKServerVO
    {
        public Dictionary<string, int> hold_troops;
    }

    // 15002指令(15004) 返回
    [System.Serializable]
    public class ReceiveMarchSpeedupByItems : GKServerVO
    {

        /// <summary>
        /// 加速后的job结果
        /// </summary>
        public ApiJobVO job;

        /// <summary>
        /// The recall reply below has the same fields as this speedup reply, minus building.
        /// </summary>
        public ApiBuildingVO building;

        /// <summary>
        /// 玩家资源数据更新
        /// </summary>
        public ApiResourceVO player_resource;

        /// <summary>
        /// 消耗的道具
        /// </summary>
        public Dictionary<string, int> item;

    }

    // 15003指令(15005) 返回
    [System.Serializable]
    public class ReceiveMarchRecallByItems : GKServerVO
    {
        public ApiJobVO job;//加速后的job结果
        public ApiResourceVO player_resource;//玩家资源数据更新
        public Dictionary<string, int> item;//消耗的道具

    }


    [System.Serializable]
    public class ApiItemVO : GKServerVO
    {
        /// <summary>
        /// Item and monster ids are strings here, unlike the numeric ids of buildings and jobs.
        /// </summary>
        public string id;
        public int count;
    }

    [System.Serializable]
    public class ApiMonsterVO : GKServerVO
    {
        public string id;
        public int level;
    }

    // 17001指令(19001) 返回buyStoreItem
    [System.Serializable]
    public class ReceiveInitItemVO : GKServerVO
    {
        public Dictionary<string, int> inventory;
    }

    // 17002指令(19002) 返回
    [System.Serializable]
    public class ReceiveBuyItemVO : GKServerVO
    {

        public Dictionary<string, int> item;
        public ApiResourceVO player_resource;
    }

    // 17003指令(19001) 返回
    [System.Serializable]
    public class ReceiveUseItemVO : GKServerVO
    {
        /// <summary>
        /// The fullest shape in this file: using an item can carry resources, a buff, items,
        /// settings, wish data, rewards and inventory. Each part left unassigned stays null.
        /// </summary>
        public ApiResourceVO player_resource;     // 玩家资源数据更新
        public ApiBuffVO player_buff;
        public Dictionary<string, int> item;//物品更新
        public ApiPlayerConfig player_config;
        public WishTreeVO player_wish;
        public ApiReceiveRewardsVO rewards;
        public Dictionary<string, int> inventory;
    }

    [System.Serializable]
    public class ReceiveInitBuffVO : GKServerVO
    {
        /// <summary>
        /// Buffs arrive as a list of ApiBuffVO. ApiBuffVO.clone gives an independent copy when an
        /// entry must change without touching the received one.
        /// </summary>
        public List<ApiBuffVO> buff_list;
    }


    #endregion

}
