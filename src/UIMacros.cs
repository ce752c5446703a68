/*
 * Game-wide constants for the UI: enums for activities, equipment, notices, buffs, buildings,
 * chat, costs, items, map objects, marches and merchants, plus delegate types for plain callbacks
 * and keyboard events. Several enums give two or more names to one value, so those names are
 * interchangeable in comparisons and ToString on such a value may yield either. Members carry
 * explicit numbers, so renumbering one changes what stored integers convert to. Enums with no
 * member equal to 0, such as ACTIVITY_TYPE or CityStatesConstants, still hold 0 as their default
 * value, which matches no name.
 */
using UnityEngine;

#region  UI Macros

public enum ACTIVITY_TYPE
{
    SOLO = 1, //单人活动
    ALLIANCE = 2, //联盟
    KINGDOM = 3, //王国
    PRE = 4, //预告

    /// <summary>
    /// Kept far above the 1–4 range, so range checks on the other types exclude it.
    /// </summary>
    OBSOLETE_PRE = 1000 //废弃预告类型
}

public enum ACTIVITY_DEMAND_TYPE
{
    KILL_TROOPS = 1, //击杀部队
    DESTORY_TRAPS = 2, //摧毁陷阱
    TRAIN_TROOPS = 3, //训练部队
    MAKE_TRAPS = 4, //生产陷阱
    TREAT_TROOPS = 5, //治疗部队
    REAEARCH_TECHNOLOGY = 6, //研究军备
    BUILD_AND_UPGRADE = 7, //建造和升级
    ACQUIRE_RESOURCE = 8, //获取资源
    USE_SPEED_ITEM = 9, //加速道具使用
    ATTACK_MONSTERS = 10, //攻击怪物
    KILL_MONSTERS = 11, //击杀怪物
    KING_WAR = 12, //王国攻城战
    MERCHANT = 13, //出购商人交易
    FREE_WISH= 14,//免费许愿
    GOLD_WISH = 15, //钻石许愿
    TIME_QUEST = 16, //每日时限任务
    ACTIVE_TIP = 17, //提示活跃度
    MORE_VIP = 18, // 购买更高的VIP等级
}

public enum BookMarkType
{
    /// <summary>
    /// ALL is -1, outside the 0–2 range of the real bookmark groups.
    /// </summary>
    ALL = -1,
    FAVORITE = 0,
    FRIEND = 1,
    ENEMIES = 2,
}

public enum FIRST_ATTR
{
    JOIN_ALLIANCE = 1,
    /// <summary>
    /// No member has the value 2.
    /// </summary>
    OPEN_ALLIANCE = 3,
}

public enum EquipTypeConstants
{
    WEAPONS = 1, /*兵器*/
    HELMETS = 2, /*头盔*/
    ARMORS = 3, /*衣服*/
    ARMOR_SET = 4, /*裤子*/
    FOOT_ARMOR = 5, /*护脚*/
    ACCESSORIES = 6, /*饰品*/

    /// <summary>
    /// Each TYPE_ name is an alias equal to the slot above it, 1 through 6.
    /// </summary>
    TYPE_WEAPON = WEAPONS,
    TYPE_HELMET = HELMETS,
    TYPE_ARMOR = ARMORS,
    TYPE_ARMORSET = ARMOR_SET,
    TYPE_FOOTARMOR = FOOT_ARMOR,
    TYPE_ACCESSORIESe = ACCESSORIES,
}




public enum EquipClassConstants
{
    MACE = 7101, /*兵器-骑士长槌*/
    HELMET = 7201, /*头盔-皮毛头盔*/
    ARMOR = 7301, /*上衣-链子甲上衣*/
    LEGGINGS = 7401, /*裤子-链子甲裤子*/
    BOOTS = 7501, /*护脚-皮毛护脚*/
    RING = 7601, /*饰品-革兰戒指*/
}

//场景类型
public enum LocationType
{
    /// <summary>
    /// No explicit values, so City is 0 and Field is 1.
    /// </summary>
    City,
    Field,
}

public enum NoticeTypeConstants
{
    /// <summary>
    /// Values sit in separate blocks: 1010101–1010108, 1020001–1020002, 2110101 and
    /// 3010101–3010105.
    /// </summary>
    ALLIANCE_INDEX = 1010101,
    ALLIANCE_HELP_INDEX = 1010102,
    ALLIANCE_SHOP_INDEX = 1010103,
    ALLIANCE_REINFORCE_INDEX = 1010104,
	ALLIANCE_COMMENT_INDEX = 1010105,
	ALLIANCE_MEMBER_INDEX = 1010106,
	ACTIVITY_NOTICE_INDEX = 1010107,
	ALLIANCE_GIFT_INDEX = 1010108,//联盟赠礼红点

    ALLIANCE_HELP_LIST_PAGE = 1020001,
    ALLIANCE_SHOP_LIST_PAGE = 1020002,
    ALLIANCE_KICK_MEMBER    = 2110101,//联盟剔除成员

    ALLIANCE_TIP_RALLY = 3010101,
    ALLIANCE_TIP_HELP = 3010102,
    ALLIANCE_TIP_MEMBER = 3010103,
	ALLIANCE_TIP_GIFT = 3010104,//联盟赠礼
	ALLIANCE_TIP_COMMENT = 3010105,//联盟日志


}

public enum NoticePositionConstants

{
    REFRESH = 10, //刷新红点
    TOASTER = 21, //吐司
    BORADCAST = 22, //广播
    ALERT = 23, //alert提示
    ALLIANCE_TIP = 30, //联盟通知
}

public enum BuffSubTypeConstants
{
    /// <summary>
    /// Most subtypes step by 100; ATTACK and DEFENSE share the 400 block as 401 and 402.
    /// </summary>
    PEACE_SHIELD = 101, /*和平盾*/
    GATHERER = 201, /*采集*/
    MARCH_SIZE = 301, /*行军队列*/
    ATTACK = 401, /*提高攻击*/
    DEFENSE = 402, /*提高防御*/
    UPKEEP_REDUCTION = 601, /*军队维护消耗*/
    ANTI_SCOUT = 701, /*反侦察*/
    FAKE_ARMY = 801, /*伪兵*/
    MONSTER_ATTACK = 901, /*对怪物的攻击*/
    HERO_XP = 1001, /*经验提升*/
    WOOD = 1101, /*木材提升*/
    FOOD = 1201, /*食物提升*/
    STONE = 1301, /*石头提升*/
    ORE = 1401, /*矿石提升*/
}

public enum ItemClassConstants
{
    MATERIAL = 5,
}

public enum BuildingConstants
{
    /// <summary>
    /// NONE and GROUND are negative, so they never collide with a real building, which starts at
    /// CASTLE 1.
    /// </summary>
    NONE = -2,
    GROUND = -1,
    CASTLE = 1,
    WALLS = 2,
    WALL = WALLS, // same building
    WATCHTOWER = 3,
    DEPOT = 4,
    BARRACKS = 5,
    STABLES = 6,
    RANGE = 7,
    CHARIOT = 8,
    MARKET = 9,
    EMBASSY = 10,
    BLACKSMITH = 11,
    FORGE = BLACKSMITH, // same building
    HALLOFWAR = 12,
    DRILLGROUNDS = 13,
    DRILING_GROUNDS = DRILLGROUNDS, // same building
    /// <summary>
    /// DRILLGROUNDS, DRILING_GROUNDS and LOGPOST all equal 13, so Enum.Parse of any of these names
    /// yields 13.
    /// </summary>
    LOGPOST = DRILLGROUNDS, // same building
    COLLEGE = 14,
    MONASTERY = COLLEGE, // same building
    HOSPITAL = 15,
    INFIRMARY = HOSPITAL, // same building
    FARM = 16,
    MENSA = FARM, // same building
    LOGGINGCAMP = 17,
    QUARRY = 18,
    MINE = 19,
    MILITARYTENT = 20
}

public enum BuildingState
{
    /// <summary>
    /// NORMAL is 0, so it is also the default value of this enum.
    /// </summary>
    NORMAL = 0,
    Idle = 1,
    Building = 2,
}

public enum BuildingSubType
{
    CREATE = 1,
    LEVELUP = 2,
    DESTROY = 3,
}

public enum CityStatesConstants
{
    /// <summary>
    /// No member equals 0; NONE is -1 and WARNING starts at 1.
    /// </summary>
    NONE = -1,
    WARNING = 1,
    BURNING = 2,
    PROTECT = 3,
    REINFORCE_TROOPS = 4,
    REINFORCE_RES = 5,
}

// Task type of alliance
public enum AllianceTaskType
{
    BASE_QUEST = 1,
    NORMAL_QUEST = 2,
    UNUSUAL_QUEST = 3,
    RARE_QUEST = 4,
    EXPERTS_QUEST = 5,
    MASTER_QUEST = 6,
    EPIC_QUEST = 7,
}

public enum CHAT_TYPE
{
    NONE = -1,
    SYSTEM = 0,
    KINGDOM = 1,
    ALLIANCE = 2,
    GROUP = 3,
    PLAYER = 4,
    ALLIANCE_DYNAMIC = 5, //联盟动态
    /// <summary>
    /// ALLIANCE_DYN is an alias for ALLIANCE_DYNAMIC (5).
    /// </summary>
    ALLIANCE_DYN = ALLIANCE_DYNAMIC,

    /// <summary>
    /// MAXCOUNT is one more than the highest channel value 5, which is the number of channels from
    /// SYSTEM (0) on.
    /// </summary>
    MAXCOUNT = 6,
}

public enum GLOBALTaskType
{
    ALLIANCE_QUEST = 1,
}

//消耗类型
public enum CostConstants
{
    /// <summary>
    /// Each heal cost is its plain cost plus 5; for example, COST_FOOD 1 pairs with COST_FOOD_HEAL
    /// 6.
    /// </summary>
    COST_NONE = -1,
    COST_TIME = 0,
    COST_FOOD = 1,
    COST_WOOD = 2,
    COST_STONE = 3,
    COST_ORE = 4,
    COST_TIME_HEAL = 5,
    COST_FOOD_HEAL = 6,
    COST_WOOD_HEAL = 7,
    COST_STONE_HEAL = 8,
    COST_ORE_HEAL = 9,
    COST_ITEM = 10,
}

public enum BLACK_LIST_CHANNEL
{
    /// <summary>
    /// NONE is 0, so it is the default value for both blacklist enums.
    /// </summary>
    NONE = 0,
    MESSAGE = 1,
    ALLIANCE = 2,
}

public enum BLACK_LIST_SUBCHANNEL
{
    NONE = 0,
    ALLIANCE_PLAYER = 1,
    ALLIANCE_ALL = 2,
}

public enum ItemTypeConstants
{
    /// <summary>
    /// Values are grouped by hundreds: plain resources in the 100s, WAR_ names in the 200s, BUFF_
    /// names in the 300s and the rest in the 400s.
    /// </summary>
    WOOD = 100, /*木头*/
    FOOD = 101, /*食物*/
    STONE = 102, /*石头*/
    ORE = 103, /*金属*/

    WAR_MOVE = 200, /*迁城令*/
    WAR_MAR_SPUP = 201, /*急行军令*/
    WAR_MAR_CALL_BACK = 202, /*召回令*/
    WAR_50_HP = 203, /*战士之血*/

    BUFF_DEF = 300, /*提高防御*/
    BUFF_COLLECT_ADD = 301, /*收集效率提升*/
    BUFF_MAR_TOP_ADD = 302, /*行军队列上限提升*/
    BUFF_ATT_ADD_20 = 303, /*提高攻击*/
    BUFF_DEF_ADD_20 = 304, /*提高防御*/
    BUFF_UPK_SUB = 305, /*军队维护减少*/
    BUFF_ANTI_INVE = 306, /*反侦察*/
    BUFF_CAMOUFLAGE = 307, /*伪兵*/
    BUFF_MON_ATT_BOOST = 308, /*对怪物的攻击*/
    BUFF_XP_BOUNUS = 309, /*经验提升*/

    UPSPEED_1H = 400,
    PLAYER_ACCOUNT = 401, /*金砖*/
    BUILD_MOVE = 402, /*迁城*/
}

public enum ItemConstants
{
    /// <summary>
    /// HOT is 0, so it is the default category.
    /// </summary>
    HOT = 0, /*热门道具*/
    RESOURCE = 1,
    WAR = 2,
    BUFF = 3,
    OTHER = 4,
}

public enum ITEM_DISPLAY_ATTR
{
    BACKPACK = 0,
}

public enum LoginChestType
{
    bronze = 1,
    silver = 2,
    gold = 3,
}

public enum MapTypeConstants
{
    /// <summary>
    /// NONE is -1; CASTLE, MARCH and MARCH_LINE below are aliases for CITY (2), RESIDE (10) and
    /// MARCHLINE (11), and RESOURCE continues at 12.
    /// </summary>
    NONE = -1, /*nothing*/
    PLAYER_VIEW = 1,
    CITY = 2,
    MONSTER = 3,
    FOOD = 4,
    WOOD = 5,
    STONE = 6,
    ORE = 7,
    GOLD = 8,

    MARCH_ROUTE = 9,
    RESIDE = 10,
    MARCHLINE = 11,

    CASTLE = CITY,
    MARCH = RESIDE,
    MARCH_LINE = MARCHLINE,
    RESOURCE = 12, /*a resource tile as a report target*/
    GVE = 13,
}

public enum MarchSubType
{
    ATTACK = 1,
    BACK = 2,
    REINFORCE = 3,
    TRANSPORT = 4,
    SPY = 5,
    GATHER = 6,
    RESIDE = 7,
    RALLY_STARTUP = 8,
    RALLY_JOIN = 9,
    RALLY_ATTACK_MASTER = 10, /*集结主攻部队*/
    REINFORCE_RESIDE = 11, /*驻扎*/
    RALLY_RESIDE = 12,
    RALLY_ATTACK_SLAVE = 13, /*集结副攻部队*/
    RALLY_ATTACK_DONE = 14, /*集结通缉令*/
    BUILD_FOG_TOWER=15
}

public enum MapResoruceState
{
    GATHERING_STATE = 1, /*正在采集中*/
}

public enum MapViewPointType //视点类型
{
    EXPLORE = 1, /*探索*/
    CASTLE = 2,
    TOWER = 3,
    TROOPS = 4,
}

public enum MessageViewTab
{
    /// <summary>
    /// NONE is -1, so the first real tab NEWS is 0 and matches the default value.
    /// </summary>
    NONE = -1,
    NEWS = 0,
    REPORTS = 1,
    MONSTER_REPORT = 2,
    MAILBOX = 3,
}

public enum MapMerchantStatus
{
    /// <summary>
    /// Implicit numbering gives OPEN 1 and CLOSE 2, and WAIT is an alias for PREPARE (0).
    /// </summary>
    PREPARE = 0,
    OPEN,
    CLOSE,
    WAIT = PREPARE,
}

public enum MapMerchantBuyType
{
    /// <summary>
    /// Implicit numbering continues from 0, so OVER_VALUE is 1 and COUNT_LIMIT is 2.
    /// </summary>
    COMMON = 0,
    OVER_VALUE,
    COUNT_LIMIT,
}

public enum MapMerchantCoinType
{
    ITEM = 1,
    GOLD = 2,
    RES = 3,
}

public enum INDICATOR_POS
{
    BUTTON = 1,
    CUSTOM = 2,
    LIST = 3,
    DIALOG = 4,
    SCREEN = 5,
}

/// <summary>
/// KeyboardWillShowEvent and KeyboardChangeEvent have the same signature but are separate delegate
/// types, so an instance of one cannot be assigned to the other without wrapping.
/// </summary>
public delegate void OnFunc();
public delegate void KeyboardWillShowEvent(float keyboardHeight);
public delegate void KeyboardWillHideEvent();
public delegate void KeyboardChangeEvent(float keyboardHeight);

public enum AllianceTipConstants
{
    RALLY = 1, /*集结*/
    HELP = 2, /*帮助*/
    MEMBER = 3, /*成员*/
	GIFT=4,/*赠礼*/
	COMMENTS=5,/*日志*/
}


#endregion
