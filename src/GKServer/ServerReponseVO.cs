/*
 * Declares ServerResponseVO, a general result that bundles many optional parts of game state: job,
 * alliance, resources, config, buildings, troops, scene objects, city, tasks, inventory and more.
 * It also declares smaller shapes for world map objects, tiles, watchtower alerts, embassy
 * capacity, city relocation, config changes, other players' profiles and defense refills. All
 * members are public fields with no logic, and reference fields start as null unless an
 * initializer gives another value. ServerResponseTileInfo extends ServerResponseUpdateSceneObj, so
 * a tile result carries the object's id, type, position, states, hp and owner together with its
 * march and gathering figures.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GKServer
{
    //登录返回对象
    public class ServerResponseVO : GKServerVO
    {
        public ApiJobVO job; // 任务数据
        /// <summary>
        /// An int flag rather than a bool.
        /// </summary>
        public int sfte_vip_active = 0;//-VIP是否激活 经常为1

        public AllianceInfoVO alliance;//联盟信息
        public ApiResourceVO player_resource;//资源信息
        public ApiPlayerConfig player_config;//玩家配置
        /// <summary>
        /// list holds many buildings and building holds one, so a response can carry either form.
        /// </summary>
        public List<ApiBuildingVO> list;//建筑数据集合
        public ApiBuildingVO building;
        /// <summary>
        /// troops, traps and hold_troops are string-keyed count maps, so a numeric id must be
        /// turned into text before lookup.
        /// </summary>
        public Dictionary<string, int> troops;//部队盒子
        public Dictionary<string, int> traps;//陷阱盒子
        // 世界物体列表
        public List<ApiSceneObj> scene_objs = null;

        public ApiWatchTowerNotify watchtower_notify_attack = null; // 侦查报警Action

        // 城市状态描述集合
        public ApiCityState city_states = null;

        // 仓库盒子
        public Dictionary<string, int> item = null;
        public ApiUpdateMessage update_message;
        public Dictionary<string, int> techs = null;
        public ApiBuffVO player_buff;
        public ReceiveInitCityVO city = null;
        public ApiMarchNotify being_marched_notify = null; // 协助防守

        // UI点亮通知集合   类型，小水滴，问号
        public List<string> ui_notify_all = null;
        /// <summary>
        /// ui_notify_all carries several notifications as strings and ui_notify_one carries a
        /// single one.
        /// </summary>
        public string ui_notify_one = null;

        public List<ApiTaskVO> mission_list = null;
        public ApiNotice notice = null;
        public Dictionary<string, int> hold_troops;
        public int mission_finish_id = 0; //任务完成返回的id
        public Dictionary<string, int> drop;
        public Dictionary<string, int> inventory;
        public List<ApiMapViewPoint> view_delta;
        public BanServerVO forbid_info;//玩家被封禁
        public List<Activity_LevelServerVo> achievement_list;//成就表
        /// <summary>
        /// The initializer sets this to "0" rather than null, so it has a value before anything is
        /// assigned.
        /// </summary>
        public string min_ver = "0";
        
    }

    public class ApiNotice
    {
        public string id;
        public int type;
        /// <summary>
        /// The args values are object, so each must be cast to its real type before use.
        /// </summary>
        public Dictionary<string, object> args;
    }


    //世界建筑返回对象
    public class ServerResponseMap : GKServerVO
    {
        public ApiSceneObj scene_obj; // 世界建筑对象数据
    }

    public class ServerResponseUpdateSceneObj : GKServerVO
    {
        public long obj_id = 0;
        public int obj_type = 0;
        public int x = 0;
        public int y = 0;
        /// <summary>
        /// states is a list of ints rather than a single state, and hp is an int.
        /// </summary>
        public List<int> states = null;
        public int hp = 0;
        public int player_id = 0;
        public string player_name = null;
    }

    public class ServerResponseTileInfo : ServerResponseUpdateSceneObj
    {
        public int total = 0; // 迁移总数
        public int load = 0; // 负重
        public int speed = 0; // 当前行军速度
        public int speed_base = 0; // 原始行军速度
        public int start_time = 0; // 开始时间
        public int end_time = 0; // 结束时间
        public Dictionary<string, int> troops = null; // 带出的兵
        public int attack_time = 0; // 行军波次间隔
        public int streak_level = 0; // 连杀阶数

        // 野怪状态相关数据
        public int res_amount; // 剩余采集量
        public int res_amount_got; // 已采集量
    }

    //野外据点访问中对象
    public class ServerResponseWatcherTowerObjVO : GKServerVO
    {
        public int attacker_id = 0;//攻击方id
        public string attacker_name = null;//攻击方昵称
        public int arrive_time = 0;//来到目标点的时间
        public int attack_type = 0;//行军类型
        public string attacker_alliance_tag = null;//进攻方联盟tag
    }
    /// <summary>
    /// This type declares no fields of its own, so it carries only what it inherits from
    /// GKServerVO.
    /// </summary>
    public class ServerResponseDeleteSceneObjVO : GKServerVO
    {
    }

    //大使馆容量
    public class ServerResponseEmbassyCapacityVO : GKServerVO
    {
        /// <summary>
        /// capacity and used_capacity arrive as two separate ints, along with the position and the
        /// long city_id of the embassy.
        /// </summary>
        public int capacity = 0;
        public int used_capacity = 0;
        public int x = 0;
        public int y = 0;
        public long city_id = 0;
    }

    //地图块区域
    public class ReceiveMapVO : GKServerVO
    {
        public List<ApiSceneObj> scene_objs = null; // 世界建筑对象数据
    }


    /// <summary>
    /// 重建主堡
    /// </summary>
    public class ReceiveRelocateCityVO : GKServerVO
    {
        /// <summary>
        /// A relocation returns the city, resources and item map together.
        /// </summary>
        public ReceiveInitCityVO city = null;
        public ApiResourceVO player_resource = null;    //玩家资源信息，操作后创建者必返
        public Dictionary<string, int> item = null;                //背包物品
    }

    /// <summary>
    /// 修改玩家配置
    /// </summary>
    public class ReceiveChangePlayerConfigVO : GKServerVO
    {
        public ApiPlayerConfig player_config = null;          //玩家配置信息，操作后创建者必返
        public ApiResourceVO player_resource = null;    //玩家资源信息，操作后创建者必返
        public Dictionary<string, int> item = null;                //背包物品
    }

    /// <summary>
    /// 瞭望塔数据返回
    /// </summary>
    public class ReceiveWatcherTowerVO : GKServerVO
    {
        /// <summary>
        /// Each entry is an ApiMarchInfo describing one march currently under way.
        /// </summary>
        public List<ApiMarchInfo> march_infos;//正在行军的数据
    }

    /// <summary>
    /// 访问其他玩家 详情页 返回数据
    /// </summary>
    public class ServerResponseOtherPlayerInfo : GKServerVO
    {
        public int player_id = 0;        //玩家ID
        public long alliance_id = 0;
        public string player_name = null;            //玩家名
        public int avatar = 0;                       //玩家图标
        public int level = 0;                        //玩家等级
        public int exp = 0;                 //当前经验
        public int stamina = 0;                       //阅历
        public int vip_level = 0;                     //玩家vip值
        public int gold = 0;                          //元宝
        public long power = 0;
        public int food = 0;                          //食物资源数
        public int wood = 0;                          //木头资源数
        public int stone = 0;                         //石头资源数
        public int ore = 0;                            //金属资源数
        public int hero_skill_point = 0;              //予言者技能点
        public int hero_monster_point = 0;            //暗影领主技能点
        public int player_hero_status = 0;            //英雄状态 0圣域 1死亡 2暗影
        public int monster_level = 0;                 //自然防御等级
        public int clan_point = 0;                    //家族点
        public int attacks_won = 0;                      //攻陷据点数
        public int attacks_lost = 0;                        //进攻失败次数    
        public int defenses_won = 0;                       //防守胜利次数
        public int defenses_lost = 0;                      //防守失败次数
        public int scout_count = 0;                        //刺探次数
        public int troops_killed = 0;                      //杀死部队数
        public int troops_lost = 0;                        //失去部队数
        public int troops_healed = 0;                      //治愈部队数
        public int traps_detroyed = 0;                     //摧毁陷阱数
        public int traps_lost = 0;                         //陷阱损失数
        public int monsters_killed = 0;                    //击杀野兽次数
        /// <summary>
        /// Equipment arrives as a string-keyed map of ints.
        /// </summary>
        public Dictionary<string, int> equip_player_list = null;  //玩家装备信息列表
    }

    /// <summary>
    /// 补充防御耐久
    /// </summary>
    public class ReceiveFillUpDurability : GKServerVO
    {
        /// <summary>
        /// Refilling durability and refilling defense return the same shape: the updated city and
        /// the item map.
        /// </summary>
        public ReceiveInitCityVO city = null;
        public Dictionary<string, int> item = null;
    }

    /// <summary>
    /// 补充防御
    /// </summary>
    public class ReceiveFillUpDefense : GKServerVO
    {
        public ReceiveInitCityVO city = null;
        public Dictionary<string, int> item = null;
    }
}
