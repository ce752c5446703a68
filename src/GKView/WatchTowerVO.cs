/*
 * Holds what the watch tower shows about an incoming march: attacker identity, target, timing,
 * troops, carried resources and, for a rally, the other joining players. Seed(ApiMarchInfo) fills
 * every field and builds the rally list and per-player troop sums.
 * Seed(ServerResponseWatcherTowerObjVO) fills only five fields. The display properties then work
 * out icons, names, remaining time and progress on each get, reading Settings.ServerTime.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using GKServer;

namespace GKView
{
    public class WatchTowerVO : GKViewVO
    {
        public int attacker_id;
        public string attacker_name;
        public int attacker_avatar;
        public int attack_type;
        public string attacker_alliance_tag;
        public int target_objtype;
        public long target_objid;
        public int start_x;
        public int start_y;
        public int start_time;
        public int arrive_time;
        public int troops_power;
        public int player_level;
        public Dictionary<string, int> troops;
        public List<int> troops_bonus;
        public int wood;
        public int food;
        public int stone;
        public int ore;
        /// <summary>
        /// After Seed(ApiMarchInfo) the other_ lists are aligned by index, with index 0 holding the
        /// attacker.
        /// </summary>
        public List<int> other_player_ids;
        public List<string> other_player_names;
        public List<int> other_player_avatars;
        public List<Dictionary<string, int>> other_troops;
        public List<WatchTowerRallyPlayerVO> rally_playerlist;
        public List<int> other_troopsPower;

        public WatchTowerVO()
        {
        }

        /// <summary>
        /// Copies only the attacker id, name, arrival time, attack type and alliance tag. The lists
        /// stay null, so troopsTotalPower and the troop list methods need the other Seed.
        /// </summary>
        public void Seed(ServerResponseWatcherTowerObjVO watchTower)
        {
            this.attacker_id = watchTower.attacker_id;
            this.attacker_name = watchTower.attacker_name;
            this.arrive_time = watchTower.arrive_time;
            this.attack_type = watchTower.attack_type;
            this.attacker_alliance_tag = watchTower.attacker_alliance_tag;
        }

        public void Seed(ApiMarchInfo marchInfo)
        {
            this.attacker_id = marchInfo.player_id;
            this.attacker_name = marchInfo.player_name;
            this.attacker_avatar = marchInfo.player_avatar;
            this.attack_type = marchInfo.march_type;
            this.attacker_alliance_tag = marchInfo.alliance_tag;
            this.target_objtype = marchInfo.target_objtype;
            this.target_objid = marchInfo.target_objid;
            this.start_x =marchInfo.start_x;
            this.start_y = marchInfo.start_y;
            this.start_time = marchInfo.start_time;
            this.arrive_time = marchInfo.end_time;
            this.troops_power = marchInfo.troops_power;
            this.player_level = marchInfo.player_level;
            // List and dictionary fields are assigned by reference, so the inserts below change
            // the same lists that marchInfo holds. Seeding twice from one marchInfo adds the
            // attacker twice.
            this.troops = marchInfo.troops;
            this.troops_bonus = marchInfo.troops_bonus;
            this.wood = marchInfo.wood;
            this.food = marchInfo.food;
            this.stone = marchInfo.stone;
            this.ore = marchInfo.ore;
            this.other_player_ids = marchInfo.other_player_ids;
            this.other_player_names = marchInfo.other_player_names;
            this.other_player_avatars = marchInfo.other_player_avatars;
            this.other_troops = marchInfo.other_troops;

            // Puts the attacker at index 0 of all four parallel lists. The lists must be the same
            // length, because the loop indexes names and avatars by the id count.
            other_player_ids.Insert(0, attacker_id);
            other_player_avatars.Insert(0, attacker_avatar);
            other_troops.Insert(0, troops);
            other_player_names.Insert(0, attacker_name);
            rally_playerlist = new List<WatchTowerRallyPlayerVO>();
            for (int i = 0; i < other_player_ids.Count; i++)
            {
                // Every entry gets the attacker's alliance tag: tag ABC and name X give (ABC)X.
                // The entry's tag holds its list index.
                rally_playerlist.Add(new WatchTowerRallyPlayerVO()
                {
                    avatar = other_player_avatars[i],
                    isSelect = false,
                    name = string.IsNullOrEmpty(attacker_alliance_tag) ? other_player_names[i] : "(" + attacker_alliance_tag + ")" + other_player_names[i],
                    tag = i,
                });
            }
            // Index 0 exists because of the insert above, and the attacker starts selected.
            rally_playerlist[0].isSelect = true;

            // Sums raw unit counts per player, not weighted power: {"101":200,"102":50} gives 250.
            other_troopsPower = new List<int>();
            foreach(var troops in other_troops)
            {
                int power = 0;
                foreach (var kv in troops)
                {
                    power += kv.Value;
                }
                other_troopsPower.Add(power);
            }
        }

        public string attacker_ico
        {
            get
            {
                return PlayerProxy.Instance.getIcoPath(this.attacker_avatar);
            }
        }

        public string lorder_name
        {
            get
            {
                // A null or empty tag gives the bare name; otherwise the tag is put in front in
                // parentheses, as in the rally list names.
                if (string.IsNullOrEmpty(attacker_alliance_tag))
                {
                    return attacker_name;
                }
                return "(" + attacker_alliance_tag + ")" + attacker_name;
            }
        }

        public MarchSubType march_type
        {
            get
            {
                // A plain cast, so a value with no MarchSubType member gives an unnamed enum value
                // rather than an error.
                return (MarchSubType)(attack_type);
            }
        }

        public string attacker_target_type
        {
            get
            {
                // Returns the enum member name, or the number's digits if no member matches.
                return ((MapTypeConstants)target_objtype).ToString();
            }
        }

        public string targetIco
        {
            get
            {
                // Base folder that the non-city cases append to; any target type not listed
                // returns just this folder path.
                string castleIcoPath = "Textures/Map/";
                switch ((MapTypeConstants)target_objtype)
                {
                    case MapTypeConstants.CITY:
                        // Picks the castle texture from the local city's castle level, not from
                        // anything in the march data.
                        castleIcoPath = ResourceManager.Instance.GetMapCastleTextureByLevel(CityProxy.Instance.City.getCastleBuilding().level);
                        break;
                    case MapTypeConstants.RESIDE:
                        castleIcoPath += "map_reside/map_reside";
                        break;
                    case MapTypeConstants.WOOD:
                        castleIcoPath += "map_wood/map_wood";
                        break;
                    case MapTypeConstants.FOOD:
                        castleIcoPath += "map_food/map_food";
                        break;
                    case MapTypeConstants.STONE:
                        castleIcoPath += "map_stone/map_stone";
                        break;
                    case MapTypeConstants.ORE:
                        castleIcoPath += "map_ore/map_ore";
                        break;
                    case MapTypeConstants.GOLD:
                        castleIcoPath += "map_gold/map_gold";
                        break;
                }
                return castleIcoPath;
            }
        }

        public int arrive_lefttime
        {
            get
            {
                // Not clamped: this goes negative once ServerTime passes arrive_time.
                int road_time = arrive_time - Settings.ServerTime;
                return road_time;
            }
        }

        public float arrive_progress
        {
            get
            {
                // Start 100, arrive 160 and ServerTime 130 give 30/60 = 0.5. The result is not
                // clamped, so it can fall below 0 or rise above 1. The 1f forces float division,
                // so equal start and arrive times give infinity or NaN rather than an exception.
                int road_allTime = this.arrive_time - this.start_time;
                return (Settings.ServerTime - this.start_time) * 1f / road_allTime;
            }
        }

        /// <summary>
        /// These aliases expose the start position and player level under display names.
        /// </summary>
        public int attacter_x
        {
            get
            {
                return this.start_x;
            }
        }

        public int attacter_y
        {
            get
            {
                return this.start_y;
            }
        }

        public int attacker_level
        {
            get
            {
                return this.player_level;
            }
        }

        public int troopsTotalPower
        {
            get
            {
                // Throws if Seed(ApiMarchInfo) has not built other_troopsPower.
                int power = 0;
                foreach(var p in other_troopsPower)
                {
                    power += p;
                }
                return power;
            }
        }


        public List<string> troopTypes { get; set; }//带兵类型

        public List<MapTabVO> getAttackTroops()
        {
            // After Seed(ApiMarchInfo), index 0 is the attacker.
            return getMapTabListByOtherTroops(0);
        }

        public List<MapTabVO> getMapTabListByOtherTroops(int index = 0)
        {
            List<MapTabVO> tabvoList = new List<MapTabVO>();

            // Troop keys must parse as ints, and each type id must exist in unitsGDS for its level
            // lookup.
            foreach (KeyValuePair<string, int> kv in other_troops[index])
            {
                int type_id = int.Parse(kv.Key);
                tabvoList.Add(new MapTabVO
                {
                    ico = ResourceManager.getTroopIcoPath(type_id),
                    name = I18n.T("troops." + type_id + ".name"),
                    num = kv.Value,
                    level = GDSManager.Instance.unitsGDS.Find((u) => { return u.ID == type_id; }).LEVEL
                });
            }
            return tabvoList;
        }

        /// <summary>
        /// Merges every rally player's troops into one entry per unit type, keyed by icon path.
        /// Attacker {101:200} and ally {101:50, 102:30} give 101 at 250 and 102 at 30.
        /// </summary>
        public List<MapTabVO> getAllRallyTroops()
        {
            List<MapTabVO> tabvoList = new List<MapTabVO>();

            foreach(var troops in other_troops)
            {
                foreach (KeyValuePair<string, int> kv in troops)
                {
                    int type_id = int.Parse(kv.Key);

                    // A linear search per troop entry, matching on icon path. Name and level come
                    // from the first time a type is seen.
                    MapTabVO vo = tabvoList.Find((f)=>{return f.ico == ResourceManager.getTroopIcoPath(type_id);});
                    if(vo != null)
                    {
                        vo.num += kv.Value;
                    }
                    else
                    {                        
                        tabvoList.Add(new MapTabVO
                        {
                            ico = ResourceManager.getTroopIcoPath(type_id),
                            name = I18n.T("troops." + type_id + ".name"),
                            num = kv.Value,
                            level = GDSManager.Instance.unitsGDS.Find((u) => { return u.ID == type_id; }).LEVEL
                        });
                    }
                   
                }
            }

            return tabvoList;
        }

        public List<string> attackerResearch { get; set; }
    }
}
