/*
 * Holds typed rows of game data tables as classes with public fields, plus two class attributes
 * that each carry a single string. A few row classes turn brace-delimited text cells such as
 * "{{1,2},{3,4}}" into jagged arrays: a private ParseCSVArray swaps every brace for a square
 * bracket, and JsonFx's JsonReader then reads the result as JSON. Other rows build dictionaries of
 * costs, rewards, effects or requirements, keeping only entries whose key or amount is positive.
 * GameConfigGDS exposes key constants and static properties that look up values in
 * GDSManager.Instance.gameconfigGDS each time they are read, and return a fixed default when the
 * key is absent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

    /// <summary>
    /// Class-only attribute that keeps one string, set once in the constructor and exposed
    /// read-only through BuildingType; by .NET defaults a class can carry it once and subclasses
    /// inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BuildingTypeAttribute: Attribute
    {
        private string _buildingType;
        public BuildingTypeAttribute (string type) 
        {
            _buildingType = type;
        }
        public string BuildingType{ get { return _buildingType; } }
    }
    /// <summary>
    /// Same shape as BuildingTypeAttribute: a class-only attribute that stores the constructor
    /// string and exposes it read-only as ContentID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ContentIDAttribute: Attribute
    {
        private string _contentID;
        public ContentIDAttribute (string contentID) 
        {
            _contentID = contentID;
        }
        public string ContentID{ get { return _contentID; } }
    }

    /// <summary>
    /// One reward row with up to thirty item cells, each a brace-delimited nested integer array;
    /// ParseItems gathers the filled ones.
    /// </summary>
    public class ActivityRewardGDS
    {
        public int REWARD_ID;
        public int OPEN_TYPE_PROBABILITY;
        public string ITEM_1;
        public string ITEM_2;
        public string ITEM_3;
        public string ITEM_4;
        public string ITEM_5;
        public string ITEM_6;
        public string ITEM_7;
        public string ITEM_8;
        public string ITEM_9;
        public string ITEM_10;
        public string ITEM_11;
        public string ITEM_12;
        public string ITEM_13;
        public string ITEM_14;
        public string ITEM_15;
        public string ITEM_16;
        public string ITEM_17;
        public string ITEM_18;
        public string ITEM_19;
        public string ITEM_20;
        public string ITEM_21;
        public string ITEM_22;
        public string ITEM_23;
        public string ITEM_24;
        public string ITEM_25;
        public string ITEM_26;
        public string ITEM_27;
        public string ITEM_28;
        public string ITEM_29;
        public string ITEM_30;
        /// <summary>
        /// Turns "{{1,2},{3,4}}" into "[[1,2],[3,4]]" so JsonReader can read it; every brace is
        /// replaced, even inside quoted text, and a null src throws before any replace runs.
        /// </summary>
        private string ParseCSVArray(string src)
        {
            string csv_array_string = src.Replace('{','[');
            return csv_array_string.Replace('}', ']');
        }
        /// <summary>
        /// Fills a fresh list on every call, walking ITEM_1 to ITEM_30 in order; empty cells are
        /// skipped, so a list index is not a slot number. With ITEM_1 "{{1,2}}", ITEM_2 empty and
        /// ITEM_3 "{{3,4}}", list holds two entries and list[1] comes from ITEM_3.
        /// </summary>
        public void ParseItems(out List<int[][]> list)
		{
			list = new List<int[][]>();
            ParseItem(ITEM_1, ref list);
            ParseItem(ITEM_2, ref list);
            ParseItem(ITEM_3, ref list);
            ParseItem(ITEM_4, ref list);
            ParseItem(ITEM_5, ref list);
            ParseItem(ITEM_6, ref list);
            ParseItem(ITEM_7, ref list);
            ParseItem(ITEM_8, ref list);
            ParseItem(ITEM_9, ref list);
            ParseItem(ITEM_10, ref list);
            ParseItem(ITEM_11, ref list);
            ParseItem(ITEM_12, ref list);
            ParseItem(ITEM_13, ref list);
            ParseItem(ITEM_14, ref list);
            ParseItem(ITEM_15, ref list);
            ParseItem(ITEM_16, ref list);
            ParseItem(ITEM_17, ref list);
            ParseItem(ITEM_18, ref list);
            ParseItem(ITEM_19, ref list);
            ParseItem(ITEM_20, ref list);
            ParseItem(ITEM_21, ref list);
            ParseItem(ITEM_22, ref list);
            ParseItem(ITEM_23, ref list);
            ParseItem(ITEM_24, ref list);
            ParseItem(ITEM_25, ref list);
            ParseItem(ITEM_26, ref list);
            ParseItem(ITEM_27, ref list);
            ParseItem(ITEM_28, ref list);
            ParseItem(ITEM_29, ref list);
            ParseItem(ITEM_30, ref list);
        }
        /// <summary>
        /// The caller's list must be non-null because entries are appended to it; a null or empty
        /// Item adds nothing, while text that is not valid array JSON after the brace swap makes
        /// the JsonFx read fail.
        /// </summary>
        public void ParseItem(string Item, ref List<int[][]> list)
        {
            if (!string.IsNullOrEmpty(Item))
                list.Add(JsonReader.Deserialize<int[][]>(ParseCSVArray(Item)));
        }
    }
	public class AdviserGDS 
    {
		public int ID;
        public int LEVEL_BEGIN;
        public int LEVEL_OVER;
        public int TYPE;
        public int PRIORITY;
        public int TIME;
        public string KEY;
    }
    /// <summary>
    /// Holds fifty raw level cells, LEVEL_1 to LEVEL_50, as unparsed strings; this class has no
    /// parse method, so callers read the cells themselves.
    /// </summary>
    public class AllianceGiftGDS : WelveLiaVO
    {
        public int ID;
        public int OPEN_TYPE_PROBABILITY;

        public string LEVEL_1;
        public string LEVEL_2;
        public string LEVEL_3;
        public string LEVEL_4;
        public string LEVEL_5;
        public string LEVEL_6;
        public string LEVEL_7;
        public string LEVEL_8;
        public string LEVEL_9;
        public string LEVEL_10;
        public string LEVEL_11;
        public string LEVEL_12;
        public string LEVEL_13;
        public string LEVEL_14;
        public string LEVEL_15;
        public string LEVEL_16;
        public string LEVEL_17;
        public string LEVEL_18;
        public string LEVEL_19;
        public string LEVEL_20;
        public string LEVEL_21;
        public string LEVEL_22;
        public string LEVEL_23;
        public string LEVEL_24;
        public string LEVEL_25;
        public string LEVEL_26;
        public string LEVEL_27;
        public string LEVEL_28;
        public string LEVEL_29;
        public string LEVEL_30;
        public string LEVEL_31;
        public string LEVEL_32;
        public string LEVEL_33;
        public string LEVEL_34;
        public string LEVEL_35;
        public string LEVEL_36;
        public string LEVEL_37;
        public string LEVEL_38;
        public string LEVEL_39;
        public string LEVEL_40;
        public string LEVEL_41;
        public string LEVEL_42;
        public string LEVEL_43;
        public string LEVEL_44;
        public string LEVEL_45;
        public string LEVEL_46;
        public string LEVEL_47;
        public string LEVEL_48;
        public string LEVEL_49;
        public string LEVEL_50;
    }
    public class AllianceGiftLevelGDS : WelveLiaVO
    {
        public int ALLIANCE_GIFTLV;
        public int START_POINT;
        public int END_POINT;
    }
    public class AllianceStoreGDS : WelveLiaVO
    {
        public int ID;
        public int ORDER;
        public int LOYALTY_PRICE;
        public int FUNDS_PRICE;
        public int CATALOG_TAB;
    }
    /// <summary>
    /// ALLIANCE_GIFT is the only text cell here; the reward amounts and the single
    /// ITEM_ID/ITEM_COUNT pair are plain integers.
    /// </summary>
    public class AllianceTaskGDS : WelveLiaVO
    {
        public int ALLIANCE_QUEST_ID;
        public int PROBABLITY;
        public int PROBABLITY_RISE;
        public int PROBABLITY_PAY_RISE;
        public int PROBABLITY_MAX;
        public int QUEST_LEVEL;
        public int LIMITHELP;
        public int TYPE;
        public int TIME_MIN;
        public int TIME_MAX;
        public int ALLIANCE_LOYALTY;
        public int ALLIANCE_FUND;
        public int REWARD_FOOD;
        public int REWARD_WOOD;
        public int REWARD_STONE;
        public int REWARD_ORE;
        public int ITEM_ID;
        public int ITEM_COUNT;
        public string ALLIANCE_GIFT;

        /// <summary>
        /// Same brace-to-bracket swap as in the other rows, turning "{{1,2}}" into "[[1,2]]".
        /// </summary>
        private string ParseCSVArray(string src)
        {
            string csv_array_string = src.Replace('{', '[');
            return csv_array_string.Replace('}', ']');
        }
        /// <summary>
        /// ALLIANCE_GIFT must be non-null, since no empty check comes before the swap; each inner
        /// array is one row of the gift cell.
        /// </summary>
        public void ParseGift(out int[][] arr)
        {
            arr = JsonReader.Deserialize<int[][]>(ParseCSVArray(ALLIANCE_GIFT));
        }
    }
    /// <summary>
    /// Holds one direct effect pair, EFFECT_1 and EFFECT_1_VALUE, next to the raw EFFECTS text;
    /// nothing in this class parses EFFECTS.
    /// </summary>
    public class BuffGDS: WelveLiaVO
    {
        public int ID;
        public string NAME;
        public int TYPE;
        public int SUBTYPE;
        public int LIFETIME;
        public int EFFECT_1;
        public int EFFECT_1_VALUE;
        public string EFFECTS;
    }

    public class BuildingGDS
    {
        public int ID;
        public string TYPE;
        public int LOCATION;
        public int ORDER;
        public int MAX_AMOUNT;
        public int MAX_LEVEL;
    }

    /// <summary>
    /// One building level row. The Parse methods below turn its flat cost, requirement, reward and
    /// effect columns into collections and skip any column that is zero or negative.
    /// </summary>
    public class BuildingLevelGDS
    {
        public int    ID;
        public string     TYPE;
        public int    LEVEL;
        public int    INSTANT_BUILD;
        public int    INSTANT;

        public int    REQ_BUILDING1;
        public int    REQ_BUILDING1_LV;
        public int    REQ_BUILDING2;
        public int    REQ_BUILDING2_LV;

        public int EFFECT_1;
        public int EFFECT_1_VALUE;
        public int EFFECT_2;
        public int EFFECT_2_VALUE;
        public int EFFECT_3;
        public int EFFECT_3_VALUE;
        public int EFFECT_4;
        public int EFFECT_4_VALUE;

        public string EFFECTS;

        public int    REWARD_XP;
        public int    REWARD_POWER;
        
        public int    COST_TIME;
        public int    COST_FOOD;
        public int    COST_WOOD;
        public int    COST_STONE;
        public int    COST_ORE;

        public int    COST_ITEM;
        public int    COST_ITEM_CNT;

        public string UNLOCK;

        /// <summary>
        /// Returns a new dictionary each call holding only the positive costs. With COST_TIME 60,
        /// COST_WOOD 0 and COST_ORE 200 it holds COST_TIME 60 and COST_ORE 200.
        /// </summary>
        public void ParseCost(out Dictionary<CostConstants, int> _cost)
        {
            _cost = new Dictionary<CostConstants, int>();
            // The item cost needs both an id and a count; only the count is stored under
            // CostConstants.COST_ITEM, so the item id stays in COST_ITEM for callers that need it.
            if(COST_ITEM > 0 && COST_ITEM_CNT > 0)
            {
                _cost[CostConstants.COST_ITEM] = COST_ITEM_CNT;
            }
            if(COST_TIME > 0)
            {
                _cost[CostConstants.COST_TIME] = COST_TIME;
            }
            if(COST_WOOD > 0)
            {
                _cost[CostConstants.COST_WOOD] = COST_WOOD;
            }
            if(COST_FOOD > 0)
            {
                _cost[CostConstants.COST_FOOD] = COST_FOOD;
            }
            if(COST_STONE > 0)
            {
                _cost[CostConstants.COST_STONE] = COST_STONE;
            }
            if(COST_ORE > 0)
            {
                _cost[CostConstants.COST_ORE] = COST_ORE;
            }
        }

        /// <summary>
        /// Builds a new RequireVO and adds up to two building-level pairs; a pair is added only
        /// when both its id and its level are above zero.
        /// </summary>
        public void ParseRequire(out WelveLia.RequireVO _require)
        {
            _require = new WelveLia.RequireVO();
            if(REQ_BUILDING1 > 0 && REQ_BUILDING1_LV > 0)
            {
                _require.buildings[REQ_BUILDING1] = REQ_BUILDING1_LV;
            }
            if(REQ_BUILDING2 > 0 && REQ_BUILDING2_LV > 0)
            {
                _require.buildings[REQ_BUILDING2] = REQ_BUILDING2_LV;
            }
        }

        /// <summary>
        /// A new dictionary each call; XP and power appear only when positive, so an empty result
        /// means the level gives neither.
        /// </summary>
        public void ParseReward(out Dictionary<RewardConstatns,int> _reward)
        {
            _reward = new Dictionary<RewardConstatns, int>();
            if(REWARD_XP > 0)
            {
                _reward[RewardConstatns.REWARD_XP] = REWARD_XP;
            }
            if(REWARD_POWER > 0)
            {
                _reward[RewardConstatns.REWARD_POWER] = REWARD_POWER;
            }
        }

        /// <summary>
        /// Each EFFECT_n column is an id cast straight to PropertyConstants. Only the id is
        /// checked, so a zero or negative value is kept. A repeated id keeps the later value:
        /// EFFECT_1 5 with value 10 and EFFECT_3 5 with value 20 gives {5: 20}.
        /// </summary>
        public void ParseEffect(out Dictionary<PropertyConstants,int> _effects)
        {
            _effects = new Dictionary<PropertyConstants, int>();
            if(EFFECT_1 > 0)
            {
                _effects[(PropertyConstants)EFFECT_1] = EFFECT_1_VALUE;
            }
            if(EFFECT_2 > 0)
            {
                _effects[(PropertyConstants)EFFECT_2] = EFFECT_2_VALUE;
            }
            if(EFFECT_3 > 0)
            {
                _effects[(PropertyConstants)EFFECT_3] = EFFECT_3_VALUE;
            }
            if(EFFECT_4 > 0)
            {
                _effects[(PropertyConstants)EFFECT_4] = EFFECT_4_VALUE;
            }
        }
    }
    
    
    public class CastleFireGDS : WelveLiaVO
    {
        public int CASTLE_LV;
        public int FIRE_TIME;
        public int DURABILITY;
        public int FIRE_DUR_VALUE;
        public int AUTOADD_DUR;
    }
    /// <summary>
    /// EQUIP_MATERIAL is a brace-delimited nested integer cell that ParseMaterial reads; the other
    /// columns are used as they are.
    /// </summary>
    public class EquipClassGDS
    {
        public int EQUIP_CLASS;
        public int EQUIP_TYPE;
        public int EQUIP_LV;
        public string EQUIP_NAME;
        public int EQUIP_TIME;
        public int EQUIP_SLIVER;
        public string EQUIP_MATERIAL;

        private string ParseCSVArray(string src)
        {
            string csv_array_string = src.Replace('{', '[');
            return csv_array_string.Replace('}', ']');
        }
        /// <summary>
        /// EQUIP_MATERIAL must be non-null; "{{7,2}}" becomes one inner array {7,2}.
        /// </summary>
        public void ParseMaterial(out int[][] arr)
        {
            arr = JsonReader.Deserialize<int[][]>(ParseCSVArray(EQUIP_MATERIAL));
        }
    }
    /// <summary>
    /// Two text cells are parsed on demand: EQUIP_BUFF as floats and EQUIP_DECOMPOSE as integers,
    /// both through the same brace swap.
    /// </summary>
    public class EquipGDS
    {
        public int EQUIP_ID;
        public int EQUIP_CLASS;
        public int EQUIP_QUALITY;
        public string ICON_NAME;
        public string ICON_BG;
        public string EQUIP_BUFF;
        public string REWARD_TYPE;
        public string EQUIP_DECOMPOSE;
        public int REWARD_POWER;

        private string ParseCSVArray(string src)
        {
            string csv_array_string = src.Replace('{', '[');
            return csv_array_string.Replace('}', ']');
        }
        /// <summary>
        /// Read as float so buff values may be fractional; "{{1,0.5}}" gives one row {1.0, 0.5}.
        /// </summary>
        public void ParseMaterialBuff(out float[][] arr)
        {
            arr = JsonReader.Deserialize<float[][]>(ParseCSVArray(EQUIP_BUFF));
        }
        /// <summary>
        /// EQUIP_DECOMPOSE must be non-null and hold only integers; a fractional number would not
        /// fit int[][].
        /// </summary>
        public void ParseDecompose(out int[][] arr)
        {
            arr = JsonReader.Deserialize<int[][]>(ParseCSVArray(EQUIP_DECOMPOSE));
        }
    }
    /// <summary>
    /// The integer constants are keys into GDSManager.Instance.gameconfigGDS; each static property
    /// below reads one key at every get, so it reflects the table's contents at the moment it is
    /// read.
    /// </summary>
    public class GameConfigGDS
    {

        /// <summary>
        /// This key is a string, unlike the integer keys below, so it cannot be used with the
        /// integer ContainsKey lookups that the properties make.
        /// </summary>
        public const string GAME_CURRENT_VERSION = "game_current_version";
        public const int GAME_MIN_VERSION = 101002;
        public const int GAME_MAX_VERSION = 101003;
        public const int ALLIANCE_JOIN_GOLD = 101004;
        public const int BASE_MARCH_SPEED = 101005;
        public const int SPY_MARCH_SPEED_MULTIPLER = 101006;
        public const int TRINING_VOLUME = 101008;
        public const int STAMINA_RECOVERY = 101009;
        public const int REFRESH_MISSION_QUEST = 101010;
        public const int RESOURCEHELP_MARCH_SPEED_MULTIPLIER = 101011;	
        public const int CITYDEFENSE_REPAIR = 102001;   //城防消耗每点的成本
        public const int CITYDEFENSE_TIME = 102002;     //城防功能冷却时间
        public const int EXPLORE_POINTS_MAX = 103001;
        public const int EXPLORE_POINTS_RECOVERY_PER_SECOUND = 103002;
        public const int EXPLORE_POINTS_COST_PER_TILE = 103003;
        public const int ALLIANCE_MEMBERS_MAX = 104007; 
        public const int WISHTREE_LIMIT_LEVEL = 104009;
        public const int LEADER_BORDER_LIMIT_LEVEL = 104010;
        public const int RATING_POPUP_COUNTER = 104011;
        public const int RESTART_GAME_TIME = 104012; 
        public const int OPEN_HELPER_LEVEL = 104013;
		public const int SHOW_BROAD_CAST_SECOND = 106001;
		public const int STORE_DOWNLOAD_URL = 101001;
		public const int STORE_DOWNLOAD_URL_GOOGLEPLAY = 101002;     
		public const int ADVISER_TIME = 106005;
        public const int WISHTREE_FTE_LEVEL = 107001;
        public const int VIP_FTE_LEVEL = 107002;
        public const int MARKET_FTE_LEVEL = 107003;
        public const int EMBASSY_FTE_LEVEL = 107004;
        public const int BLACKSMITH_FTE_LEVEL = 107005;
        public const int HALLOFWAR_FTE_LEVEL = 107006;
        public const int LEADERBOARD_FTE_LEVEL = 107007;
        public const int BOOKMARK_MAX = 101013;
        
        /// <summary>
        /// Instance fields for one config row: ID, KEY and the raw CONTENT text.
        /// </summary>
        public int ID;
        public string KEY;
        public string CONTENT;
        /// <summary>
        /// Returns 4 when the key is absent. When it is present the stored value goes through
        /// Convert.ToInt32, so text that is not an integer throws instead of falling back.
        /// </summary>
        public static int wishtree_fte_level
        {
            get
            {
                // ContainsKey is checked first because reading a missing key through the indexer
                // would throw KeyNotFoundException.
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(WISHTREE_FTE_LEVEL))
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[WISHTREE_FTE_LEVEL]);
                }
                return 4;
            }
        }


        /// <summary>
        /// Same lookup and fallback of 4 as wishtree_fte_level, for VIP_FTE_LEVEL.
        /// </summary>
        public static int vip_fte_level
        {
            get
            {
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(VIP_FTE_LEVEL))
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[VIP_FTE_LEVEL]);
                }
                return 4;
            }
        }


        /// <summary>
        /// Same lookup and fallback of 4, for MARKET_FTE_LEVEL.
        /// </summary>
        public static int market_fte_level
        {
            get
            {
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(MARKET_FTE_LEVEL))
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[MARKET_FTE_LEVEL]);
                }
                return 4;
            }
        }

        /// <summary>
        /// Same lookup and fallback of 4, for EMBASSY_FTE_LEVEL.
        /// </summary>
        public static int embassy_fte_level
        {
            get
            {
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(EMBASSY_FTE_LEVEL))
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[EMBASSY_FTE_LEVEL]);
                }
                return 4;
            }
        }

        /// <summary>
        /// Same lookup and fallback of 4, for BLACKSMITH_FTE_LEVEL.
        /// </summary>
        public static int blacksmith_fte_level
        {
            get
            {
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(BLACKSMITH_FTE_LEVEL))
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[BLACKSMITH_FTE_LEVEL]);
                }
                return 4;
            }
        }

        /// <summary>
        /// Same lookup and fallback of 4, for HALLOFWAR_FTE_LEVEL.
        /// </summary>
        public static int hallofwar_fte_level
        {
            get
            {
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(HALLOFWAR_FTE_LEVEL))
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[HALLOFWAR_FTE_LEVEL]);
                }
                return 4;
            }
        }

        /// <summary>
        /// Same lookup and fallback of 4, for LEADERBOARD_FTE_LEVEL.
        /// </summary>
        public static int leaderboard_fte_level
        {
            get
            {
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(LEADERBOARD_FTE_LEVEL))
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[LEADERBOARD_FTE_LEVEL]);
                }
                return 4;
            }
        }

        /// <summary>
        /// Same lookup pattern as the properties above, but with a fallback of 100 when
        /// BOOKMARK_MAX is absent.
        /// </summary>
        public static int bookmark_max
        {
            get
            {
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(BOOKMARK_MAX))
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[BOOKMARK_MAX]);
                }
                return 100;
            }
        }
    }
    public class HeroAttackStreakGDS
    {
        public int ATTACK_STREAK_LEVEL;
        public int ATTACK_BONUS_RATE;
    }
    
    /// <summary>
    /// One hero level row; the four REWARD_n columns pair with VALUEn by number, and no method here
    /// combines them.
    /// </summary>
    public class HeroGDS
    {
        public int    LEVEL;
        public int    XP_REQUIRED;
        public int    POWER_GAIN;
        public int    STAMINA_MAX;
        public int    ATTACK_DAMAGE;
        public int    CRITICAL_CHANCE;
        public int    CRITICAL_MULTIPLIER;
        public int    MARCH_SPEED;
        public int    SKILL_POINT;
        public int    MONSTER_SKILL_POINT;

        public int    REWARD_1;
        public int    VALUE1;

        public int    REWARD_2;
        public int    VALUE2;

        public int    REWARD_3;
        public int    VALUE3;

        public int    REWARD_4;
        public int    VALUE4;

    }
	/// <summary>
	/// IAP_REWARD and ALLIANCE_GIFT are brace-delimited nested integer cells; ParseGift joins them
	/// into one array.
	/// </summary>
	public class IapGDS : WelveLiaVO
    {
        public int IAP_ID;
        public string IAP_NAME;
        public int IAP_TYPE;
        public int IAP_FOLLOW;
        public string START_TIME;
        public string END_TIME;
        public string IAP_DEMAND;
        public int IAP_GOLD;
        public string IAP_REWARD;
        public string ALLIANCE_GIFT;
        public int IAP_VALUE;
        public int IAP_LIMIT;

        public int IAP_CLASS;
        public int OP_TYPE;
        public int IAP_REFRESH_TIME;
        public string IAP_PIC_P;
        public string IAP_PIC_E;

        private string ParseCSVArray(string src)
        {
            string csv_array_string = src.Replace('{', '[');
            return csv_array_string.Replace('}', ']');
        }
        /// <summary>
        /// Both cells must be non-null, since neither is checked before parsing. The result lists
        /// the IAP_REWARD rows first and the ALLIANCE_GIFT rows after, even though the gift is read
        /// first. With a reward of "{{1,2,3}}" and a gift of "{{4,5,6},{7,8,9}}", size is 3 and
        /// arr[0] is {1,2,3}.
        /// </summary>
        public void ParseGift(out int[][] arr)
        {
            int[][] arr2 = JsonReader.Deserialize<int[][]>(ParseCSVArray(ALLIANCE_GIFT));
            int[][] arr1 = JsonReader.Deserialize<int[][]>(ParseCSVArray(IAP_REWARD));
            int size = arr2.Length + arr1.Length;
            arr = new int[size][];
            // Array.Copy copies the inner array references, so arr shares its rows with the
            // freshly parsed arrays rather than duplicating them.
            Array.Copy(arr1, 0, arr, 0, arr1.Length);
            Array.Copy(arr2, 0, arr, arr1.Length, arr2.Length);
        }
    }
    
    /// <summary>
    /// The three price columns are strings here, unlike the integer prices in StoreGDS, so callers
    /// parse them themselves.
    /// </summary>
    public class ItemGDS
    {
        public int     ID;
        public int     TYPE;
        public int     VALUE;
        public string     NAME;
        public string     ORG_PRICE;
        public string     STORE_PRICE;
        public string     ALLIANCE_PRICE;
        public int     UNLOCK_LEVEL;
        public int     USEABLE;
        public int     MULTIPLE_USE;
        public string     LINK_FROM;
        public int     LINK_NUM;
        public int     HIDE_PACK;
        public string     ICON_NAME;
        public string     ICON_BG;
    }
    
    public class LocalizationGDS
    {
        public string S_KEY;
        public string S_CONTENT;
    }
    public class MaterialGDS
    {
        public int MATERIAL_ID;
        public int MATERIAL_TYPE;
        public int MATERIAL_QUALITY;
        public int MATERIAL_WEIGHT;
        public int COMPOSE_TO_ID;
    }    
    /// <summary>
    /// A merchant row whose REWARD_ID and STORE_PRICE are text while OLD_PRICE is an integer; no
    /// parsing is done in this class.
    /// </summary>
    public class MerchantGDS
    {
        public int         PID;
        public int         ID;
        public int    TYPE;
        public int    TAB;
        public int    ORDER;
        public int    EXCHANGE_TYPE;
        public string REWARD_ID;
        public int    OLD_PRICE;
        public string     STORE_PRICE;
        public int    LIMIT;
        public int    START_DATE_VIEW;
        public int    START_DATE_SALE;
        public int    PIC;
    }
    
    /// <summary>
    /// BUILD_COST is the only cell parsed here; ITEM_DROP, RANDOM_DROP, the drop-number cells and
    /// ALLIANCE_GIFT stay raw strings.
    /// </summary>
    public class MonsterGDS
    {
        public int         ID;
        public int    TYPE;
        public int    LEVEL;
        public int    AVATAR;
        public string NAME;
        public int    HP_MAX;
        public int    LIFE_TIME;
        public int    DEFENSE;
        public int    STAMINA_COST;
        public int    HP_PERCENT_H;
        public int    HP_PERCENT_L;
        public int    EXP_H;
        public int    EXP_L;

        public string BUILD_COST;

        public string ITEM_DROP;

        public string RANDOM_DROP;
        public string H_NUM_DROP1;
        public string L_NUM_DROP1;
        public int    H_PER_DROP1;
        public int    L_PER_DROP1;
        
        public int    MATERIAL_ID;
        public int    MATERIAL_NUM;
        public int    MATERIAL_RANDOM;

        public string      ALLIANCE_GIFT;
        public int      BUY_RADIUS;
        private string ParseCSVArray(string src)
        {
            string csv_array_string = src.Replace('{', '[');
            return csv_array_string.Replace('}', ']');
        }
        /// <summary>
        /// BUILD_COST must be non-null. Each inner array is read as [rewardType, costKey, amount],
        /// and only rows of resource type are kept.
        /// </summary>
        public void ParseCost(out Dictionary<CostConstants,int> _cost)
        {
            int[][] arr = JsonReader.Deserialize<int[][]>(ParseCSVArray(BUILD_COST));
            _cost = new Dictionary<CostConstants, int>();
            foreach(int[] arr2 in arr)
            {
                // A row shorter than three elements throws IndexOutOfRangeException here or at the
                // Add below; the first element is cast to the enum without a range check.
                RewardTypeConstants type = (RewardTypeConstants)arr2[0];
                if(type != RewardTypeConstants.RESOURCE)
                    continue;

                // Add, unlike the indexer, throws ArgumentException when a second resource row has
                // the same cost key. A row with cost key 3 and amount 500 gives
                // _cost[(CostConstants)3] = 500.
                _cost.Add((CostConstants)arr2[1],arr2[2]);
            }
        }
    }
    

    public class ResearchGDS
    {
        public int ID;
        public int TYPE;
        public string NAME;
        public int MAX_LEVEL;
    }    
    /// <summary>
    /// EFFECT_1_VALUE is a float here, while BuildingLevelGDS uses int, so the two rows' effects
    /// don't share a dictionary type; the REQ_ columns are not parsed in this class.
    /// </summary>
    public class ResearchLevelGDS
    {
        public int ID;
        public int TYPE;
        public string NAME;
        public int LEVEL;
        public int INSTANT_BUILD;
        public int COST_TIME;
        public int COST_FOOD;
        public int COST_WOOD;
        public int COST_STONE;
        public int COST_ORE;
        public int REQ_BUILDING1;
        public int REQ_BUILDING1_LV;
        public int REQ_SCIENCE1;
        public int REQ_SCIENCE1_LV;
        public int REQ_SCIENCE2;
        public int REQ_SCIENCE2_LV;
        public int REQ_SCIENCE3;
        public int REQ_SCIENCE3_LV;
        public int REWARD_XP;
        public int REWARD_POWER;
        public int EFFECT_1;
        public float EFFECT_1_VALUE;
        public string EFFECTS;
        public string UNLOCK;

        /// <summary>
        /// Same rule as BuildingLevelGDS.ParseCost, minus the item cost: a new dictionary holding
        /// only the positive time and resource costs.
        /// </summary>
        public void ParseCost(out Dictionary<CostConstants,int> _cost)
        {
            _cost = new Dictionary<CostConstants, int>();
            if(COST_TIME > 0)
            {
                _cost[CostConstants.COST_TIME] = COST_TIME;
            }
            if(COST_WOOD > 0)
            {
                _cost[CostConstants.COST_WOOD] = COST_WOOD;
            }
            if(COST_FOOD > 0)
            {
                _cost[CostConstants.COST_FOOD] = COST_FOOD;
            }
            if(COST_STONE > 0)
            {
                _cost[CostConstants.COST_STONE] = COST_STONE;
            }
            if(COST_ORE > 0)
            {
                _cost[CostConstants.COST_ORE] = COST_ORE;
            }
        }
    }
    
    public class ResourcesGDS
    {
        public int ID;
        public string NAME;
        public int UNLOCK_LEVEL;
        public int WEIGHT;
        public int BASE_HOURLY_GETHERING_SPEED;
    }
    
    public class ResourcesLevelGDS
    {
        public int ID;
        public string TYPE;
        public int LEVEL;
        public int AMOUNT;
        public int DROP_ID;
    }
    public class ScoutCostGDS 
    {
        public int LEVEL;
        public int FOOD;
    }
    public class SkillGDS
    {
        public int ID;
        public int TYPE;
        public string NAME;
        public int MAX_LEVEL;
    }    
    /// <summary>
    /// One skill level row with up to two skill prerequisites and one direct effect, next to raw
    /// EFFECTS and UNLOCK text; nothing here parses them.
    /// </summary>
    public class SkillLevelGDS
    {
        public int ID;
        public int TYPE;
        public string NAME;
        public int LEVEL;
        public int SKILL_TYPE;
        public int REQ_SKILL1;
        public int REQ_SKILL_LV1;
        public int REQ_SKILL2;
        public int REQ_REQ_SKILL2_LV;
        public int EFFECT_1;
        public float EFFECT_1_VALUE;
        public string EFFECTS;
        public string UNLOCK;
    }
    /// <summary>
    /// A store row whose prices are plain integers, so unlike ItemGDS no text parsing is needed.
    /// </summary>
    public class StoreGDS
    {
        public int         TAB;
        public int         ID;
        public int         ORDER;
        public int         ORG_PRICE;
        public int         STORE_PRICE;
        public int         HOT_NUM;
    }
    
    /// <summary>
    /// A mission row whose rewards are flat columns, including four ITEM_IDn/ITEM_COUNTn pairs
    /// matched by number; this class holds no parsing logic.
    /// </summary>
    public class TaskGDS : WelveLiaVO
    {
        public int    MISSION_ID;
        public int    ON_OFF;
        public int    START_LV;
        public int    END_LV;
        public int    CLASSIFICATION;
        public int    CLASSIFICATION_FIRST;
        public int    MISSION_TYPE;
        public int    MISSION_NEXT;
        public int    TYPE_TARGET;
        public int    COUNT;
        public int    CYCLE;
        public int    MISSION_TIME;
        public string SCRIPT;
        public string MISSION_NAME;
        public int    MISSION_LV;
        public int    REWARD_EXP;
        public int    REWARD_FOOD;
        public int    REWARD_WOOD;
        public int    REWARD_STONE;
        public int    REWARD_ORE;
        public int    REWARD_SILVER;
        public int    REWARD_GOLD;
        public int    REWARD_CLAN;
        public int    ITEM_ID1;
        public int    ITEM_COUNT1;
        public int    ITEM_ID2;
        public int    ITEM_COUNT2;
        public int    ITEM_ID3;
        public int    ITEM_COUNT3;
        public int    ITEM_ID4;
        public int    ITEM_COUNT4;
    }
    
    /// <summary>
    /// The string constants are fixed labels. NAME is free text, and nothing in this class ties it
    /// to them.
    /// </summary>
    public class TimeResGoldGDS: WelveLiaVO
    {
        public const string WOOD = "Wood";
        public const string FOOD = "Food";
        public const string STONE = "Stone";
        public const string ORE = "Ore";
        public const string SILVER = "Silver";
        public const string GOLD = "Gold";
        public const string TIME = "Time";
        
        public int      ID;
        public string   NAME;
        public int      COUNT;
        public float    BEGOLD;
    }
    /// <summary>
    /// The simplest row here, an ID and a message string.
    /// </summary>
    public class TipsGDS
    {
        public int ID;
        public string Msg;
    }
