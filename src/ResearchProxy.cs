/*
 * Tracks the player's learned research levels and the static research table, and answers questions
 * about locks, costs, names and power from them. Player levels live in six dictionaries, one per
 * research type. getResearchType reads the type from GDSManager.researchGDS and routes each per-id
 * query or update to the matching dictionary. SeedGdsResearchs fills _gdsResearchs from
 * GDSManager.researchLevelGDS and must run before the ResearchVO lookups used by names,
 * descriptions, states and power. SeedPlayerResearch also pushes level changes into PropertyProxy
 * as research effects and raises toaster and city-defense notifications.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKServer;
using WelveLia;

public class ResearchProxy : Proxy
{
    public new const string NAME = "ResearchProxy";

    /// <summary>
    /// Compared against the TYPE value that getResearchType returns. An id whose type is none of
    /// these is stored in no dictionary and reads as level 0.
    /// </summary>
    public const int RESEARCHTYPE_RESOURCE = 1;
    public const int RESEARCHTYPE_MILITARY = 2;
    public const int RESEARCHTYPE_CITYDEV = 3;
    public const int RESEARCHTYPE_CITYDEF = 4;
    public const int RESEARCHTYPE_ABILITIES = 5;
    public const int RESEARCHTYPE_FOG = 6;

    /// <summary>
    /// Results of researchState. NORMAL means the next level has no unmet requirement. LOCK means
    /// an unmet requirement blocks a research not yet learned (level 0). BLOCK means an unmet
    /// requirement blocks the next level of a research already learned.
    /// </summary>
    public const int RESEARCHSTATE_NORMAL = 0;
    public const int RESEARCHSTATE_LOCK = 1;
    public const int RESEARCHSTATE_BLOCK = 2;

    /**
	 * 所有科技
	 */
    private Dictionary<string, Dictionary<int, ResearchVO>> _gdsResearchs;
    /// <summary>
    /// Player levels keyed by research id string, one dictionary per type. The getters return these
    /// dictionaries themselves, so changes made through a returned reference change the proxy's
    /// state.
    /// </summary>
    private Dictionary<string, int> _resourceResearchs;
    private Dictionary<string, int> _militaryResearchs;
    private Dictionary<string, int> _citydevResearchs;
    private Dictionary<string, int> _citydefResearchs;
    private Dictionary<string, int> _abilitiesResearchs;
    private Dictionary<string, int> _fogResearchs;
    public ResearchProxy() : base(NAME)
    {
        _gdsResearchs = new Dictionary<string, Dictionary<int, ResearchVO>>();
        _resourceResearchs = new Dictionary<string, int>();
        _militaryResearchs = new Dictionary<string, int>();
        _citydevResearchs = new Dictionary<string, int>();
        _citydefResearchs = new Dictionary<string, int>();
        _abilitiesResearchs = new Dictionary<string, int>();
        _fogResearchs = new Dictionary<string, int>();
    }

    public override void OnRegister()
    {

    }
    public override void OnRemove()
    {

    }

    public static ResearchProxy Instance
    {
        get { return (Facade.Instance.RetrieveProxy(NAME) as ResearchProxy); }
    }

    /**
	 *=====================玩家科技 Begin ==============================
	 */
    /// <summary>
    /// Seeds the player researchs.
    /// </summary>
    /// <param name="researchs">Researchs.</param>
    public void SeedPlayerResearchs(Dictionary<string, int> researchs)
    {
        // A null or empty map wipes every type. A non-empty map only adds or overwrites the ids it
        // lists, so ids missing from it keep their old levels. "player_research_change" is sent in
        // both cases, after all updates.
        if (researchs == null || researchs.Count == 0)
        {
            _resourceResearchs.Clear();
            _militaryResearchs.Clear();
            _citydevResearchs.Clear();
            _citydefResearchs.Clear();
            _abilitiesResearchs.Clear();
            _fogResearchs.Clear();
        }
        else
        {
            foreach (string id in researchs.Keys)
            {
                SeedPlayerResearch(id, researchs[id]);
            }
        }        
        this.SendNotification(new DefaultNotication("player_research_change"));
    }

    /// <summary>
    /// Seeds the player research.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="level">Level.</param>
    public void SeedPlayerResearch(string id, int level)
    {
        // oldLevel stays 0 for an id not seen before. A new id at level 1 or higher therefore
        // counts as a change, while a new id at level 0 does not.
        int oldLevel = 0;
        int type = getResearchType(id);
        if (type == RESEARCHTYPE_RESOURCE)
        {
            if (_resourceResearchs.ContainsKey(id))
            {
                oldLevel = _resourceResearchs[id];
                _resourceResearchs[id] = level;
            }
            else
            {
                _resourceResearchs.Add(id, level);
            }
        }
        else if (type == RESEARCHTYPE_MILITARY)
        {
            if (_militaryResearchs.ContainsKey(id))
            {
                oldLevel = _militaryResearchs[id];
                _militaryResearchs[id] = level;
            }
            else
            {
                _militaryResearchs.Add(id, level);
            }
        }
        else if (type == RESEARCHTYPE_CITYDEV)
        {
            if (_citydevResearchs.ContainsKey(id))
            {
                oldLevel = _citydevResearchs[id];
                _citydevResearchs[id] = level;
            }
            else
            {
                _citydevResearchs.Add(id, level);
            }
        }
        else if (type == RESEARCHTYPE_CITYDEF)
        {
            if (_citydefResearchs.ContainsKey(id))
            {
                oldLevel = _citydefResearchs[id];
                _citydefResearchs[id] = level;
            }
            else
            {
                _citydefResearchs.Add(id, level);
            }
        }
        else if (type == RESEARCHTYPE_ABILITIES)
        {
            if (_abilitiesResearchs.ContainsKey(id))
            {
                oldLevel = _abilitiesResearchs[id];
                _abilitiesResearchs[id] = level;
            }
            else
            {
                _abilitiesResearchs.Add(id, level);
            }
        }
        else if (type == RESEARCHTYPE_FOG)
        {
            if (_fogResearchs.ContainsKey(id))
            {
                oldLevel = _fogResearchs[id];
                _fogResearchs[id] = level;
            }
            else
            {
                _fogResearchs.Add(id, level);
            }
        }
        // Only a real change touches effects and notifications. Example: an id stored at 3 and
        // seeded again with 3 does nothing; seeded with 4, it registers the level 4 effect, shows
        // the finish toaster and may announce a defense update. In a bulk seed, every new id above
        // level 0 also shows the toaster.
        if (oldLevel != level)
        {
            // Convert.ToInt32 requires the id to be numeric text.
            PropertyProxy.Instance.addUpdateEffect(Convert.ToInt32(id), level, PropertySourceConstants.RESEARCH);
            this.SendNotification(new ShowToasterNotification("show_research_finish_toaster", id));

            if (GDSManager.Instance.researchLevelGDS.ContainsKey(id))
            {
                // Reads the table row for the new level and checks whether its first effect is
                // city defense. The indexer expects that level to exist in the table.
                ResearchLevelGDS rlg = GDSManager.Instance.researchLevelGDS[id][level];
                if (PropertyProxy.Instance.GetProperyEnum(rlg.EFFECT_1) == PropertyConstants.CITY_DEFENSE)
                {
                    this.SendNotification(new DefaultNotication("update_city_defense"));
                }
            }
        }    
    }

    /**
	 * 玩家已学习的资源科技
	 */
    public Dictionary<string, int> getResourceResearchs()
    {
        return _resourceResearchs;
    }

    /**
	 * 是否玩家已学习的资源科技
	 */
    public bool isResourceResearch(string id)
    {
        return _resourceResearchs.ContainsKey(id);
    }

    /**
     * 玩家已学习的资源科技等级
     */
    public int getResourceResearchLevel(string id)
    {
        // An unlearned id reads as 0 instead of throwing. The level getters of the other types
        // behave the same way.
        if (_resourceResearchs.ContainsKey(id))
        {
            return _resourceResearchs[id];
        }
        return 0;
    }

    /**
	 * 玩家已学习的军事科技
	 */
    public Dictionary<string, int> getMilitaryResearchs()
    {
        return _militaryResearchs;
    }

    /**
	 * 是否玩家已学习的军事科技
	 */
    public bool isMilitaryResearch(string id)
    {
        return _militaryResearchs.ContainsKey(id);
    }

    /**
     * 玩家已学习的军事科技等级
     */
    public int getMilitaryResearchLevel(string id)
    {
        if (_militaryResearchs.ContainsKey(id))
        {
            return _militaryResearchs[id];
        }
        return 0;
    }

    /**
	 * 玩家已学习的城市发展科技
	 */
    public Dictionary<string, int> getCityDevResearchs()
    {
        return _citydevResearchs;
    }

    /**
	 * 是否玩家已学习的城市发展科技
	 */
    public bool isCityDevResearch(string id)
    {
        return _citydevResearchs.ContainsKey(id);
    }

    /**
     * 玩家已学习的城市发展科技等级
     */
    public int getCityDevResearchLevel(string id)
    {
        if (_citydevResearchs.ContainsKey(id))
        {
            return _citydevResearchs[id];
        }
        return 0;
    }

    /**
	 * 玩家已学习的城防科技
	 */
    public Dictionary<string, int> getCityDefResearchs()
    {
        return _citydefResearchs;
    }

    /**
	 * 是否玩家已学习的城防科技
	 */
    public bool isCityDefResearch(string id)
    {
        return _citydefResearchs.ContainsKey(id);
    }

    /**
     * 玩家已学习的城防科技等级
     */
    public int getCityDefResearchLevel(string id)
    {
        if (_citydefResearchs.ContainsKey(id))
        {
            return _citydefResearchs[id];
        }
        return 0;
    }

    /**
	 * 玩家已学习的能力提升科技
	 */
    public Dictionary<string, int> getAbilitiesResearchs()
    {
        return _abilitiesResearchs;
    }

    /**
	 * 是否玩家已学习的能力提升科技
	 */
    public bool isAbilitiesResearch(string id)
    {
        return _abilitiesResearchs.ContainsKey(id);
    }

    /**
     * 玩家已学习的能力提升科技等级
     */
    public int getAbilitiesResearchLevel(string id)
    {
        if (_abilitiesResearchs.ContainsKey(id))
        {
            return _abilitiesResearchs[id];
        }
        return 0;
    }
    /// <summary>
    /// 获取对应怪物等级的狩猎科技名称
    /// </summary>
    /// <param name="level">Level.</param>
    public string getResearchAbilitiesName(int level)
    {
        // Builds the id by appending the level to "510": level 3 gives "5103" and level 12 gives
        // "51012". Returns an empty string when that id is not in the loaded table.
        return Instance.getResearchName("510" + level.ToString());
    }

    /// <summary>
    /// Uses the same "510" plus level key as getResearchAbilitiesName. It only checks whether the
    /// player has an entry for that research, at any stored level, including 0.
    /// </summary>
    public bool checkMatchAttackMonster(int monster_level)
    {
        string key = "510" + monster_level.ToString();
        return _abilitiesResearchs.ContainsKey(key);
    }

    /**
	 * 玩家已学习的战争迷雾科技
	 */
    public Dictionary<string, int> getFogResearchs()
    {
        return _fogResearchs;
    }

    /**
	 * 是否玩家已学习的战争迷雾科技
	 */
    public bool isFogResearch(string id)
    {
        return _fogResearchs.ContainsKey(id);
    }

    /**
     * 玩家已学习的战争迷雾科技等级
     */
    public int getFogResearchLevel(string id)
    {
        if (_fogResearchs.ContainsKey(id))
        {
            return _fogResearchs[id];
        }
        return 0;
    }

    /// <summary>
    /// Dispatches by type to the matching per-type getter, and an unknown type reads as 0.
    /// getResearchType treats ids missing from researchGDS as resource researches, so those ids are
    /// looked up among the resource levels.
    /// </summary>
    public int getPlayerResearchLevel(string id)
    {
        int type = getResearchType(id);
        if (type == RESEARCHTYPE_RESOURCE)
        {
            return Instance.getResourceResearchLevel(id);
        }
        else if (type == RESEARCHTYPE_MILITARY)
        {
            return Instance.getMilitaryResearchLevel(id);
        }
        else if (type == RESEARCHTYPE_CITYDEV)
        {
            return Instance.getCityDevResearchLevel(id);
        }
        else if (type == RESEARCHTYPE_CITYDEF)
        {
            return Instance.getCityDefResearchLevel(id);
        }
        else if (type == RESEARCHTYPE_ABILITIES)
        {
            return Instance.getAbilitiesResearchLevel(id);
        }
        else if (type == RESEARCHTYPE_FOG)
        {
            return Instance.getFogResearchLevel(id);
        }
        return 0;
    }

    /// <summary>
    /// Returns the live dictionary for the type, or null for a type code outside 1 to 6.
    /// </summary>
    public Dictionary<string, int> getResearchsByType(int type)
    {
        if (type == RESEARCHTYPE_RESOURCE)
        {
            return Instance.getResourceResearchs();
        }
        else if (type == RESEARCHTYPE_MILITARY)
        {
            return Instance.getMilitaryResearchs();
        }
        else if (type == RESEARCHTYPE_CITYDEV)
        {
            return Instance.getCityDevResearchs();
        }
        else if (type == RESEARCHTYPE_CITYDEF)
        {
            return Instance.getCityDefResearchs();
        }
        else if (type == RESEARCHTYPE_ABILITIES)
        {
            return Instance.getAbilitiesResearchs();
        }
        else if (type == RESEARCHTYPE_FOG)
        {
            return Instance.getFogResearchs();
        }
        else
        {
            return null;
        }
    }

    /**
	 * 是否玩家已学习的科技
	 */
    public bool isPlayerResearch(string id)
    {
        // Uses the same routing as getPlayerResearchLevel. True means the id has an entry, even
        // one at level 0.
        int type = getResearchType(id);
        if (type == RESEARCHTYPE_RESOURCE)
        {
            return Instance.isResourceResearch(id);
        }
        else if (type == RESEARCHTYPE_MILITARY)
        {
            return Instance.isMilitaryResearch(id);
        }
        else if (type == RESEARCHTYPE_CITYDEV)
        {
            return Instance.isCityDevResearch(id);
        }
        else if (type == RESEARCHTYPE_CITYDEF)
        {
            return Instance.isCityDefResearch(id);
        }
        else if (type == RESEARCHTYPE_ABILITIES)
        {
            return Instance.isAbilitiesResearch(id);
        }
        else if (type == RESEARCHTYPE_FOG)
        {
            return Instance.isFogResearch(id);
        }
        return false;
    }
    /**
	 *=====================玩家科技 End ==============================
	 */

    /**
	 *=====================加载研究所数据 Begin ==============================
	 */
    public void SeedGdsResearchs()
    {
        // Builds one ResearchVO per id and level of the level table. Dictionary.Add throws if an
        // id is already present, so this succeeds only once on a given proxy unless _gdsResearchs
        // is emptied first.
        Dictionary<string, Dictionary<int, ResearchLevelGDS>> research = GDSManager.Instance.researchLevelGDS;
        Dictionary<int, ResearchVO> levels = null;
        
        foreach (KeyValuePair<string, Dictionary<int, ResearchLevelGDS>> nextid in research)
        {
            levels = new Dictionary<int, ResearchVO>();
            foreach (KeyValuePair<int, ResearchLevelGDS> nextLevel in nextid.Value)
            {
                ResearchVO researchVO = new ResearchVO(nextid.Key, nextLevel.Key);
                levels.Add(nextLevel.Key, researchVO);
            }
            _gdsResearchs.Add(nextid.Key, levels);
        }
    }

    public Dictionary<string, Dictionary<int, ResearchVO>> getAllResearchGds()
    {
        return _gdsResearchs;
    }

    public ResearchVO getResearchVO(string id, int level)
    {
        // A level of 0 is looked up as level 1. An unknown id gives null. A known id with a level
        // missing from its table throws from the inner indexer.
        if (level == 0)
        {
            level = 1;
        }
        if (_gdsResearchs.ContainsKey(id))
        {
            return _gdsResearchs[id][level];
        }
        return null;
    }

    public int researchState(string id, int level)
    {
        int state = RESEARCHSTATE_NORMAL;
        // Only a research below its max level has a next level to check. At the max, or for an id
        // missing from researchGDS (max 0), the state is NORMAL. All four requirement checks run
        // against level + 1, and any failing one sets the state. Example: level 0 with an unmet
        // building requirement gives LOCK, and level 2 with an unmet science requirement gives
        // BLOCK.
        if (level < Instance.getResearchMaxLevel(id))
        {
            ResearchVO researchVO = Instance.getResearchVO(id, level + 1);
            if (isBuildingLock(researchVO))
            {
                state = level == 0 ? RESEARCHSTATE_LOCK : RESEARCHSTATE_BLOCK;
            }
            if (isScience1Lock(researchVO))
            {
                state = level == 0 ? RESEARCHSTATE_LOCK : RESEARCHSTATE_BLOCK;
            }
            if (isScience2Lock(researchVO))
            {
                state = level == 0 ? RESEARCHSTATE_LOCK : RESEARCHSTATE_BLOCK;
            }
            if (isScience3Lock(researchVO))
            {
                state = level == 0 ? RESEARCHSTATE_LOCK : RESEARCHSTATE_BLOCK;
            }
        }
        return state;
    }

    public bool isBuildingLock(ResearchVO researchVO)
    {
        // A requirement of 0 means there is no building requirement. Otherwise only the college's
        // level is compared, whatever building id is given. With no college the level counts as 0,
        // so any positive required level locks.
        int reqBuilding1 = researchVO.reqBuilding1;
        if (reqBuilding1 != 0)
        {
            BuildingVO college = CityProxy.Instance.City.FindCollegeBuilding();
            int reqBuilding1Lv = college == null ? 0 : college.level;
            int nextLv = researchVO.reqBuilding1LV;
            return reqBuilding1Lv < nextLv;
        }
        return false;
    }

    public bool isScience1Lock(ResearchVO researchVO)
    {
        // A requirement counts only when both the science id and its required level are non-zero.
        // The player's level of that science comes from getPlayerResearchLevel, so an unlearned
        // prerequisite reads as 0. Example: required level 2 with the player at 1 is locked. The
        // Science2 and Science3 checks repeat this with their own fields.
        int reqScience1 = researchVO.reqScience1;
        if (reqScience1 != 0)
        {
            int nextLv = researchVO.reqScience1LV;
            if (nextLv > 0)
            {
                int reqScience1Lv = Instance.getPlayerResearchLevel(reqScience1.ToString());
                return reqScience1Lv < nextLv;
            }
        }
        return false;
    }

    public bool isScience2Lock(ResearchVO researchVO)
    {
        int reqScience2 = researchVO.reqScience2;
        if (reqScience2 != 0)
        {
            int nextLv = researchVO.reqScience2LV;
            if (nextLv > 0)
            {
                int reqScience2Lv = Instance.getPlayerResearchLevel(reqScience2.ToString());
                return reqScience2Lv < nextLv;
            }
        }
        return false;
    }

    public bool isScience3Lock(ResearchVO researchVO)
    {
        int reqScience3 = researchVO.reqScience3;
        if (reqScience3 != 0)
        {
            int nextLv = researchVO.reqScience3LV;
            if (nextLv > 0)
            {
                int reqScience3Lv = Instance.getPlayerResearchLevel(reqScience3.ToString());
                return reqScience3Lv < nextLv;
            }
        }
        return false;
    }

    public bool isEnoughResource(ResearchVO nextResearchVO)
    {
        // Each of the four resources must be at least its cost; one short resource makes the whole
        // check false.
        return PlayerProxy.Instance.Food >= nextResearchVO.costFood 
            && PlayerProxy.Instance.Wood >= nextResearchVO.costWood
            && PlayerProxy.Instance.Stone >= nextResearchVO.costStone
            && PlayerProxy.Instance.Ore >= nextResearchVO.costOre;
    }

    public int getResearchType(string id)
    {
        // An id missing from researchGDS is treated as a resource research rather than rejected.
        if (GDSManager.Instance.researchGDS.ContainsKey(id))
        {
            return GDSManager.Instance.researchGDS[id].TYPE;
        }
        return RESEARCHTYPE_RESOURCE;
    }

    public string getResearchDesc(string id)
    {
        if (_gdsResearchs.ContainsKey(id))
        {
            // The description, like the name below, is read from the level 1 row, so it is the
            // same for every level.
            return _gdsResearchs[id][1].desc;
        }
        return "None";
    }

    public int getResearchMaxLevel(string id)
    {
        if (GDSManager.Instance.researchGDS.ContainsKey(id))
        {
            return GDSManager.Instance.researchGDS[id].MAX_LEVEL;
        }
        return 0;
    }

    public string getResearchName(string id)
    {
        if (_gdsResearchs.ContainsKey(id))
        {
            return _gdsResearchs[id][1].name;
        }
        return string.Empty;
    }

    public Texture2D loadIcoTexture(ResearchVO research)
    {
        if(research == null)
        {
            return null;
        }
        // Falls back to the default icon when the research's own texture cannot be loaded from
        // Resources.
        Texture2D texture = Resources.Load<Texture2D>(research.getIcoPath());
        if (texture == null)
        {
            texture = Resources.Load<Texture2D>(getDefaultIcoPath);
        }
        return texture;
    }

    /**
	 *=====================加载研究所数据 End ==============================
	 */
    public string getDefaultIcoPath
    {
        get { return "Textures/research/ico/research_ico_1001"; }
    }

    /// <summary>
    /// Adds up rewardPower of the ResearchVO at each learned id's current level across all six
    /// types. A stored level 0 is read as level 1 by getResearchVO.
    /// </summary>
    public int researchPower()
    {
        int power = 0;
        ResearchVO researchVO;
        foreach (string id in _resourceResearchs.Keys)
        {
            researchVO = getResearchVO(id, _resourceResearchs[id]);
            power += researchVO.rewardPower;
        }
        foreach (string id in _militaryResearchs.Keys)
        {
            researchVO = getResearchVO(id, _militaryResearchs[id]);
            power += researchVO.rewardPower;
        }
        foreach (string id in _citydevResearchs.Keys)
        {
            researchVO = getResearchVO(id, _citydevResearchs[id]);
            power += researchVO.rewardPower;
        }
        foreach (string id in _citydefResearchs.Keys)
        {
            researchVO = getResearchVO(id, _citydefResearchs[id]);
            power += researchVO.rewardPower;
        }
        foreach (string id in _abilitiesResearchs.Keys)
        {
            researchVO = getResearchVO(id, _abilitiesResearchs[id]);
            power += researchVO.rewardPower;
        }
        foreach (string id in _fogResearchs.Keys)
        {
            researchVO = getResearchVO(id, _fogResearchs[id]);
            power += researchVO.rewardPower;
        }
        return power;
    }

    public float getResearchValue(string id)
    {
        // Returns the first effect value at the player's current level, or 0 when the research is
        // not learned or its type is unknown.
        float value = 0; 
        int type = getResearchType(id);
        if (type == RESEARCHTYPE_RESOURCE)
        {
            int level = Instance.getResourceResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_MILITARY)
        {
            int level = Instance.getMilitaryResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_CITYDEV)
        {
            int level = Instance.getCityDevResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_CITYDEF)
        {
            int level = Instance.getCityDefResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_ABILITIES)
        {
            int level = Instance.getAbilitiesResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        else if (type == RESEARCHTYPE_FOG)
        {
            int level = Instance.getFogResearchLevel(id);
            if (level > 0)
            {
                ResearchVO researchVO = getResearchVO(id, level);
                value = researchVO.reqEffect1Value;
            }
        }
        return value;
    }
}
