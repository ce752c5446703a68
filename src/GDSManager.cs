/*
 * Loads the game's data tables (CSV) into typed lists and lookup dictionaries, then answers
 * lookups over them. Load stores a completion callback, makes sure the cache directory exists and
 * creates one shared CSVMap parser. It then checks for tables that need downloading: each download
 * is written to the cache, and when the pending count reaches zero the coroutine system's polling
 * loader starts with the stored callback. If nothing is pending, the loader starts at once.
 * LoadGDS parses one table by name, and each Init method first sets the shared parser's columns
 * for its row type, so table parses must not overlap. GetGDS chooses between parsing cached text
 * and loading from the configured path.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.Loader;
using UnityEngine;
using SELSAVIO.Net;
using System.Linq;
using WelveLia;

/// <summary>
/// Proxy registered with the facade under NAME. The public tables stay null until their table has
/// been parsed through LoadGDS.
/// </summary>
public class GDSManager:Proxy{

    public const string NAME = "GDSManager";
    /// <summary>
    /// Shared parser created by Load. Every Init method calls defineColumns on it right before
    /// reading, so its column layout always belongs to the most recent table.
    /// </summary>
    private CSVMap csv;

    public List<BuildingGDS> buildingGDS = null;
    public List<BuildingLevelGDS> buildingLevelGDS = null;
    public List<UnitsGDS> unitsGDS=null;

    public List<LocalizationGDS> i18nGDS = null;
    public List<StoreGDS> storeGDS = null;

    public Dictionary<int, ItemGDS> itemGDS = null;
    public List<ScoutCostGDS> scoutCostList = null;
    public List<BuffGDS> buffGDS = null;
    public List<ResourcesGDS> resourceGDS = null;
    public List<ResourcesLevelGDS> resourceLevelGDS = null;
    /// <summary>
    /// Filled only by InitResourceGDS, from resource rows with IDs 1 to 6.
    /// </summary>
    public Dictionary<ResourceConstants, ResourcesGDS> gatheringResource = null;

    public List<HeroGDS> heroGDS = null;
    public Dictionary<int,MonsterGDS> monsterGDS = null;
    public Dictionary<string, SkillGDS> skillGDS = null;
    /// <summary>
    /// Outer key is the skill ID as a string and inner key is the level, built by grouping
    /// consecutive level rows.
    /// </summary>
    public Dictionary<string, Dictionary<int, SkillLevelGDS>> skillLevelGDS = null;
    public Dictionary<string, ResearchGDS> researchGDS = null;
    public Dictionary<string, Dictionary<int, ResearchLevelGDS>> researchLevelGDS = null;

    public Dictionary<int, CastleFireGDS> castleFireGDS = null;

    public List<TimeResGoldGDS> timeResGoldGDS = null;
    public List<HeroAttackStreakGDS> heroAttackStreakGDS = null;
    public List<WishingTreeGDS> wishingGDS = null;
    public List<TaskGDS> taskGDS = null;
    public List<AllianceStoreGDS> allianceStoreGDS = null;
    public List<VIPServiceGDS> vipServiceGDS = null;
    public List<VIPLoginPointGDS> vipLoginPointGDS = null;
    public List<AllianceTaskGDS> allianceTaskGDS = null;
    public List<ActivityRewardGDS> activityRewardGDS;

    public List<IapGDS> iapGDS;
    public List<AllianceGiftLevelGDS> allianceGiftLevelGDS = null;
    public List<ViewConfigGDS> viewPointsGDS;
    public List<AllianceGiftGDS> allianceGiftGDS = null;
    /// <summary>
    /// Config ID mapped to the raw CONTENT text. Callers parse the text themselves.
    /// </summary>
    public Dictionary<int,string> gameconfigGDS = null;
    public List<EquipClassGDS> equipmentGDS = null;
    public List<EquipGDS> equipmentBuffGDS = null;
    public List<MerchantGDS> merchantGDS = null;
    public List<AdviserGDS> adviserGDS = null;
    public Dictionary<int,MaterialGDS> equipmentMaterialGDS = null;

    public GDSManager() : base(NAME)
    {
    }

    public override void OnRegister ()
    {
        base.OnRegister ();
    }

    public override void OnRemove ()
    {
        base.OnRemove ();
    }

    /// <summary>
    /// Set by Load and handed to the polling loader by StartLoadAllGDS. It stays null if loading
    /// starts before Load has run.
    /// </summary>
    private System.Action m_ComplateCallBack;

    /// <summary>
    /// Must run before any LoadGDS call, because it creates the parser that every Init method uses.
    /// Calling it again replaces both the callback and the parser.
    /// </summary>
    public void Load(System.Action callback)
    {
        m_ComplateCallBack = callback;

        FileSystem.CreateCacheDir(FileSystem.sub_root_gds);

        csv = new CSVMap();

        // The bool result of the check is not used here.
        CheckUpgradeGDS();
    }

    /// <summary>
    /// Maps a table name to its parser. Some tables also move StartUpProxy's LoadingStep forward
    /// after parsing, so the startup progress follows whatever order callers load tables in. A name
    /// that matches neither a case nor the language table is ignored.
    /// </summary>
    public void LoadGDS(string fileName)
    {
        switch (fileName)
        {
            case "GDS_buffs": InitBuffGDS(); break;
            case "GDS_building_levels":
                {
                    InitBuildingLevelGDS();
                    StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS_BUILDING_LEVEL;
                    break;
                }
            case "GDS_buildings": InitBuildingGDS(); break;
            case "GDS_castle_fire": InitCastleFireGDS(); break;
            case "GDS_hero": InitHeroGDS(); break;
            case "GDS_hero_attack_streak": InitHeroAttackStreakGDS(); break;
            case "GDS_items": InitItemGDS(); break;
            case "GDS_monster":InitMonsterGDS(); break;
            case "GDS_research":
                InitResearchGDS();
                break;
            case "GDS_research_levels":
                {
                    InitResearchLevelGDS();
                    StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS_REAEARCH_LEVEL;
                    break;
                }
            case "GDS_resource_levels": InitResourceLevelGDS(); break;
            case "GDS_resources": InitResourceGDS(); break;
            case "GDS_scoutCost": InitScoutCostGDS(); break;
            case "GDS_skill":InitSkillGDS(); break;
            case "GDS_skill_levels":
                {
                    InitSkillLevelGDS();
                    StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS_SKILL_LEVEL;
                    break;
                }
            case "GDS_store": InitStoreGDS(); break;
            case "GDS_time_reso_begold": InitTimeResGoldGDS(); break;
            case "GDS_units_levels": InitUnitsLevels(); break;
            case "GDS_wishtree": InitWishingTreeGDS(); break;
            case "GDS_mission":
                {
                    InitTaskGDS();
                    StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS_MISSION;
                    break;
                }
            case "GDS_alliance_store": InitAllianceStoreGDS(); break;
            case "GDS_vip_service": InitVIPServiceGDS(); break;
            case "GDS_vip_cwlogin_point": InitVIPLoginPointGDS(); break;
            case "GDS_alliance_mission":
                {
                    InitAllianceTaskGDS();
                    StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS_ALLIANCE_MISSION;
                    break;
                }
            case "GDS_event_reward":
                {
                    InitEventRewardGDS();
                    StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS_EVENT_REWARD;
                    break;
                }
            case "GDS_iap": InitIapGDS(); break;
            case "GDS_gameconfig": InitGameConfig(); break;
            case "GDS_alliance_gift": InitAllianceGift(); break;
            case "GDS_alliance_gift_level": InitAllianceGiftLevel(); break;
            case "GDS_view_config":InitMapViewPointConfig(); break;
            case "GDS_filter_char": InitWordFilter(); break;
            case "GDS_equip_class": InitEquipment();break;
            case "GDS_equip": 
                {
                    InitEquipmentBuff();
                    StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS_EQUIP;
                    break;
                }
            case "GDS_equip_material": InitEquipmentMaterial();break;
            case "GDS_merchant": InitMerchantGDS();break;
            case "GDS_adviser": InitAdviserGDS();break;
            default:
                {
                    // The language table name comes from GDS.GDS_language rather than a literal,
                    // so it is compared in the default branch.
                    if (fileName == GDS.GDS_language)
                    {
                        InitI18n(); 
                        StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS_LOCALIZATION;
                    }
                    break;
                }
        }
    }

    private void InitBuildingGDS()
    {
        csv.defineColumns(typeof(BuildingGDS));
        buildingGDS = GetGDS<BuildingGDS>("GDS_buildings");
    }

    private void InitBuildingLevelGDS()
    {
        csv.defineColumns(typeof(BuildingLevelGDS));
        buildingLevelGDS = GetGDS<BuildingLevelGDS>("GDS_building_levels");
    }

    private void InitUnitsLevels()
    {
        csv.defineColumns(typeof(UnitsGDS));
        unitsGDS = GetGDS<UnitsGDS>("GDS_units_levels");
    }

    private void InitI18n()
    {
        csv.defineColumns(typeof(LocalizationGDS));
        i18nGDS = GetGDS<LocalizationGDS>(GDS.GDS_language);

        // Dictionary.Add throws on a repeated S_KEY, which stops the load before I18n.Init
        // receives any strings.
        Dictionary<string, string> i18nDic = new Dictionary<string, string>();

        foreach (LocalizationGDS data in i18nGDS)
        {
            i18nDic.Add(data.S_KEY, data.S_CONTENT);
        }

        SELSAVIO.I18N.I18n.Init(i18nDic);
    }

    private void InitItemGDS()
    {
        csv.defineColumns(typeof(ItemGDS));
        List<ItemGDS> itemGDSList = GetGDS<ItemGDS>("GDS_items");
        // Rebuilt on each call. A repeated item ID makes Add throw and leaves the dictionary
        // partly filled.
        itemGDS = new Dictionary<int, ItemGDS>();
        foreach (ItemGDS entry in itemGDSList)
        {
            itemGDS.Add(entry.ID, entry);
        }
    }

    private void InitBuffGDS()
    {
        csv.defineColumns(typeof(BuffGDS));
        buffGDS = GetGDS<BuffGDS>("GDS_buffs");
    }

    private void InitResourceGDS()
    {
        csv.defineColumns(typeof(ResourcesGDS));
        resourceGDS = GetGDS<ResourcesGDS>("GDS_resources");
        gatheringResource = new Dictionary<ResourceConstants, ResourcesGDS>();
        foreach (ResourcesGDS each in resourceGDS)
        {
            // Only IDs 1 to 6 get a gathering entry; for example, row ID 3 becomes STONE. Rows
            // with any other ID stay in resourceGDS only. A repeated ID among 1 to 6 makes Add
            // throw.
            switch (each.ID)
            {
                case 1: gatheringResource.Add(ResourceConstants.FOOD, each); break;
                case 2: gatheringResource.Add(ResourceConstants.WOOD, each); break;
                case 3: gatheringResource.Add(ResourceConstants.STONE, each); break;
                case 4: gatheringResource.Add(ResourceConstants.ORE, each); break;
                case 5: gatheringResource.Add(ResourceConstants.SLIVER, each); break;
                case 6: gatheringResource.Add(ResourceConstants.GOLD, each); break;
            }
        }
    }

    private void InitResourceLevelGDS()
    {
        csv.defineColumns(typeof(ResourcesLevelGDS));
        resourceLevelGDS = GetGDS<ResourcesLevelGDS>("GDS_resource_levels");
    }

    private void InitScoutCostGDS()
    {
        csv.defineColumns(typeof(ScoutCostGDS));
        scoutCostList = GetGDS<ScoutCostGDS>("GDS_scoutCost");
    }

    private void InitStoreGDS()
    {
        csv.defineColumns(typeof(StoreGDS));
        storeGDS = GetGDS<StoreGDS>("GDS_store");
    }

    private void InitHeroGDS()
    {
        csv.defineColumns(typeof(HeroGDS));
        heroGDS = GetGDS<HeroGDS>("GDS_hero");
    }

    private void InitMonsterGDS()
    {
        csv.defineColumns(typeof(MonsterGDS));
        List<MonsterGDS> monsterGDSList = GetGDS<MonsterGDS>("GDS_monster");
        monsterGDS = new Dictionary<int, MonsterGDS>();
        foreach (MonsterGDS entry in monsterGDSList)
        {
            monsterGDS.Add(entry.ID, entry);
        }
    }

    private void InitSkillGDS()
    {
        csv.defineColumns(typeof(SkillGDS));
        List<SkillGDS> skillGDSList = GetGDS<SkillGDS>("GDS_skill");
        skillGDS = new Dictionary<string, SkillGDS>();
        foreach (SkillGDS entry in skillGDSList)
        {
            // Keys are the IDs in string form, so 1001 is stored as "1001" and lookups must use
            // that form.
            skillGDS.Add(entry.ID.ToString(), entry);
        }
    }

    /// <summary>
    /// Rows with the same skill ID must sit next to each other. If an ID comes back after a
    /// different one, Add throws on the duplicate key, and an empty table throws when row 0 is
    /// read.
    /// </summary>
    private void InitSkillLevelGDS()
    {
        csv.defineColumns(typeof(SkillLevelGDS));
        List<SkillLevelGDS> skillLevelGDSList = GetGDS<SkillLevelGDS>("GDS_skill_levels");
        skillLevelGDS = new Dictionary<string, Dictionary<int, SkillLevelGDS>>();
        Dictionary<int, SkillLevelGDS> dictionary = new Dictionary<int, SkillLevelGDS>();
        // Trace for rows (5,L1),(5,L2),(7,L1): levels 1 and 2 collect under ID 5. When ID 7
        // appears, group "5" is stored and a new group starts with 7's level 1.
        int ID = skillLevelGDSList[0].ID;
        foreach (SkillLevelGDS entry in skillLevelGDSList)
        {
            if (ID == entry.ID)
            {
                dictionary.Add(entry.LEVEL, entry);
            }
            else
            {
                skillLevelGDS.Add(ID.ToString(), dictionary);
                ID = entry.ID;
                dictionary = new Dictionary<int, SkillLevelGDS>();
                dictionary.Add(entry.LEVEL, entry);
            }
        }
        // Stores the last group, which the loop never reaches because no later ID follows it.
        if (dictionary.Count > 0)
        {
            skillLevelGDS.Add(ID.ToString(), dictionary);
        }
    }

    private void InitResearchGDS()
    {
        csv.defineColumns(typeof(ResearchGDS));
        List<ResearchGDS> ResearchGDSList = GetGDS<ResearchGDS>("GDS_research");
        researchGDS = new Dictionary<string, ResearchGDS>();
        foreach (ResearchGDS entry in ResearchGDSList)
        {
            researchGDS.Add(entry.ID.ToString(), entry);
        }
    }

    /// <summary>
    /// Same grouping as the skill levels: contiguous rows per research ID, a string key and an
    /// inner dictionary keyed by level.
    /// </summary>
    private void InitResearchLevelGDS()
    {
        csv.defineColumns(typeof(ResearchLevelGDS));
        List<ResearchLevelGDS> researchLevelGDSList = GetGDS<ResearchLevelGDS>("GDS_research_levels");
        researchLevelGDS = new Dictionary<string, Dictionary<int, ResearchLevelGDS>>();
        Dictionary<int, ResearchLevelGDS> dictionary = new Dictionary<int, ResearchLevelGDS>();
        int ID = researchLevelGDSList[0].ID;
        foreach (ResearchLevelGDS entry in researchLevelGDSList)
        {
            if (ID == entry.ID)
            {
                dictionary.Add(entry.LEVEL, entry);
            }
            else
            {
                researchLevelGDS.Add(ID.ToString(), dictionary);
                ID = entry.ID;
                dictionary = new Dictionary<int, ResearchLevelGDS>();
                dictionary.Add(entry.LEVEL, entry);
            }
        }
        if (dictionary.Count > 0)
        {
            researchLevelGDS.Add(ID.ToString(), dictionary);
        }
    }

    private void InitCastleFireGDS()
    {
        csv.defineColumns(typeof(CastleFireGDS));
        List<CastleFireGDS> castleFireGDSList = GetGDS<CastleFireGDS>("GDS_castle_fire");
        castleFireGDS = new Dictionary<int, CastleFireGDS>();
        foreach (CastleFireGDS entry in castleFireGDSList)
        {
            // One row per castle level. A repeated CASTLE_LV makes Add throw.
            castleFireGDS.Add(entry.CASTLE_LV, entry);
        }
    }

    private void InitTimeResGoldGDS()
    {
        csv.defineColumns(typeof(TimeResGoldGDS));
        timeResGoldGDS = GetGDS<TimeResGoldGDS>("GDS_time_reso_begold");
    }

    private void InitHeroAttackStreakGDS()
    {
        csv.defineColumns(typeof(HeroAttackStreakGDS));
        heroAttackStreakGDS = GetGDS<HeroAttackStreakGDS>("GDS_hero_attack_streak");
    }

    private void InitWishingTreeGDS()
    {
        csv.defineColumns(typeof(WishingTreeGDS));
        wishingGDS = GetGDS<WishingTreeGDS>("GDS_wishtree");
    }

    private void InitTaskGDS()
    {
        csv.defineColumns(typeof(TaskGDS));
        taskGDS = GetGDS<TaskGDS>("GDS_mission");
    }

    private void InitAllianceStoreGDS()
    {
        csv.defineColumns(typeof(AllianceStoreGDS));
        allianceStoreGDS = GetGDS<AllianceStoreGDS>("GDS_alliance_store");
    }

    private void InitVIPServiceGDS()
    {
        csv.defineColumns(typeof(VIPServiceGDS));
        vipServiceGDS = GetGDS<VIPServiceGDS>("GDS_vip_service");
    }

    private void InitVIPLoginPointGDS()
    {
        csv.defineColumns(typeof(VIPLoginPointGDS));
        vipLoginPointGDS = GetGDS<VIPLoginPointGDS>("GDS_vip_cwlogin_point");
    }

    private void InitAllianceTaskGDS()
    {
        csv.defineColumns(typeof(AllianceTaskGDS));
        allianceTaskGDS = GetGDS<AllianceTaskGDS>("GDS_alliance_mission");
    }

    private void InitEventRewardGDS()
    {
        csv.defineColumns(typeof(ActivityRewardGDS));
        activityRewardGDS = GetGDS<ActivityRewardGDS>("GDS_event_reward");
    }

    /// <summary>
    /// Takes the first row whose REWARD_ID matches and returns null when none does. ParseItems
    /// fills the new object's REWARD_LIST. The event reward table must already be loaded, because
    /// the list is dereferenced directly.
    /// </summary>
    public ActivityRewardGDSVO getRewardGDSVO(int RewardID)
    {
        ActivityRewardGDS data = activityRewardGDS.Find(delegate(ActivityRewardGDS f)
        {
            return f.REWARD_ID == RewardID;
        });
        if (data != null)
        {
            ActivityRewardGDSVO vo = new ActivityRewardGDSVO();
            vo.REWARD_ID = RewardID;
            data.ParseItems(out vo.REWARD_LIST);
            return vo;
        }
        else
        {
            return null;
        }
    }

    private void InitGameConfig() 
    {
        csv.defineColumns(typeof(GameConfigGDS));
        List<GameConfigGDS> gdsList = GetGDS<GameConfigGDS>("GDS_gameconfig");
        gameconfigGDS = new Dictionary<int, string>();
        foreach (GameConfigGDS entry in gdsList)
        {
            gameconfigGDS.Add(entry.ID, entry.CONTENT);
        }
    }

    private void InitIapGDS()
    {
        csv.defineColumns(typeof(IapGDS));
        iapGDS = GetGDS<IapGDS>("GDS_iap");
    }

    private void InitAllianceGift() 
    {
        csv.defineColumns(typeof(AllianceGiftGDS));
        allianceGiftGDS = GetGDS<AllianceGiftGDS>("GDS_alliance_gift");
    }

    private void InitAllianceGiftLevel()
    {
        csv.defineColumns(typeof(AllianceGiftLevelGDS));
        allianceGiftLevelGDS = GetGDS<AllianceGiftLevelGDS>("GDS_alliance_gift_level");
    }

    private void InitMapViewPointConfig()
    {
        csv.defineColumns(typeof(ViewConfigGDS));
        viewPointsGDS = GetGDS<ViewConfigGDS>("GDS_view_config");
    }

    /// <summary>
    /// The rows are not kept. Each row's STR_CONTENT is passed to WordFilterSystem, so a second
    /// call adds the same words again.
    /// </summary>
    private void InitWordFilter()
    {
        csv.defineColumns(typeof(WordFilterGDS));
        List<WordFilterGDS> wordFilterGDSList = GetGDS<WordFilterGDS>("GDS_filter_char");
        foreach (WordFilterGDS data in wordFilterGDSList)
        {
            WordFilterSystem.Ins.AddWord(data.STR_CONTENT);
        }
    }

    private void InitEquipment()
    {
        csv.defineColumns(typeof(EquipClassGDS));
        equipmentGDS = GetGDS<EquipClassGDS>("GDS_equip_class");
    }

    private void InitEquipmentBuff()
    {
        csv.defineColumns(typeof(EquipGDS));
        equipmentBuffGDS = GetGDS<EquipGDS>("GDS_equip");
    }

    private void InitEquipmentMaterial()
    {
        csv.defineColumns(typeof(MaterialGDS));
        List<MaterialGDS> gdsList = GetGDS<MaterialGDS>("GDS_equip_material");
        equipmentMaterialGDS = new Dictionary<int, MaterialGDS>();
        foreach (MaterialGDS entry in gdsList)
        {
            // Keyed by MATERIAL_ID. A repeated ID makes Add throw.
            equipmentMaterialGDS.Add(entry.MATERIAL_ID, entry);
        }
    }

    private void InitMerchantGDS()
    {
        csv.defineColumns(typeof(MerchantGDS));
        merchantGDS = GetGDS<MerchantGDS>("GDS_merchant");
    }

    private void InitAdviserGDS()
    {
        csv.defineColumns(typeof(AdviserGDS));
        adviserGDS = GetGDS<AdviserGDS>("GDS_adviser");
    }

    public MaterialGDS GetMaterialGDS(int ItemID)
    {
        if (equipmentMaterialGDS.ContainsKey(ItemID))
        {
            return equipmentMaterialGDS[ItemID];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Linear scan over all materials. It returns an empty list when no material has the given
    /// type.
    /// </summary>
    public List<MaterialGDS> GetMaterialsGDSByType(int type)
    {
        return equipmentMaterialGDS.Where(entry => entry.Value.MATERIAL_TYPE == type).Select(entry => entry.Value).ToList();
    }

    /// <summary>
    /// Returns the building's TYPE in lower case, or the lower-cased name of
    /// BuildingConstants.GROUND when no building has that ID.
    /// </summary>
    public string FindBuildingType(int type_id)
    {
        BuildingGDS building = buildingGDS.Find(delegate(BuildingGDS g)
        {
            return g.ID == type_id;
        });
        return building == null ? BuildingConstants.GROUND.ToString().ToLower() : building.TYPE.ToLower();
    }

    /// <summary>
    /// Assumes the level rows for each type are contiguous and ordered from level 1 to 30. The
    /// level is clamped first, so 0 reads level 1 and 45 reads level 30. Example: if the type's
    /// level-1 row is at index 60, level 4 reads index 63. An unknown type_id gives -1 from
    /// FindIndex, and the offset is then taken from -1.
    /// </summary>
    public BuildingLevelGDS GetBuildingLevelGDS(int type_id, int level)
    {
        level = Mathf.Clamp(level, 1, 30);
        int index = buildingLevelGDS.FindIndex(delegate(BuildingLevelGDS g)
        {
            return g.ID == type_id && g.LEVEL == 1;
        });

        return buildingLevelGDS[(index + (level - 1))];
    }

    public List<BuildingLevelGDS> GetBuildingLevels(int type_id)
    {
        List<BuildingLevelGDS> levelList = new List<BuildingLevelGDS>();
        int index = buildingLevelGDS.FindIndex(delegate(BuildingLevelGDS g)
        {
            return g.ID == type_id && g.LEVEL == 1;
        });

        // Always reads 30 consecutive rows from the type's level-1 row, with the same
        // contiguous-ordering assumption as GetBuildingLevelGDS.
        for (int i = 1; i <= 30; ++i)
        {
            levelList.Add(buildingLevelGDS[(index + (i - 1))]);
        }

        return levelList;
    }

    public BuildingGDS GetBuildingGDS(int type_id)
    {
        return buildingGDS.Find(delegate(BuildingGDS g)
        {
            return g.ID == type_id;
        });
    }

    public ItemGDS GetItemGDS(int id)
    {
        if (itemGDS.ContainsKey(id))
        {
            return itemGDS[id];
        }
        else
        {
            return null;
        }
    }

    public StoreGDS GetStoreGDS(int id)
    {
        return storeGDS.Find(delegate(StoreGDS g)
        {
            return g.ID == id;
        });
    }

    /// <summary>
    /// Indexes by list position, not by any ID column. An index outside the list throws.
    /// </summary>
    public BuffGDS GetBuffGDS(int index)
    {
        return buffGDS[index];
    }

    public static GDSManager Instance
    {
        get
        {
            // Returns null when no proxy is registered under NAME.
            return Facade.Instance.RetrieveProxy(NAME) as GDSManager;
        }
    }

    #region Network
    /// <summary>
    /// With no pending downloads it starts loading at once. Otherwise it requests every table whose
    /// isDownload flag is nonzero, tagging each request with the table key so OnComplete can find
    /// its attributes. It always returns true.
    /// </summary>
    private bool CheckUpgradeGDS()
    {
        if (VersionSystem.Instance.gds_download_count == 0)
        {
            return StartLoadAllGDS();
        }

        foreach (KeyValuePair<string, GDSAttr> entry in VersionSystem.Instance.GetGDSAttr)
        {
            if (entry.Value.isDownload != 0)
            {
                CoroutineSystem.Instance.SyncDownload(entry.Value.URL, OnComplete, new DownLoadRequest { Type = DownLoadType.TXT, tag = entry.Key });
            }
        }

        return true;
    }

    public void OnComplete(DownLoadResponse response)
    {
        // A nonzero result means success. On failure the pending count is not reduced, so this
        // path never starts loading; only a network error notification is sent and the failure is
        // logged.
        if (response.result != 0)
        {
            GDSAttr gdsAttr = VersionSystem.Instance.GetGDSAttr[response.tag];
            FileSystem.WriteToCacheFile(gdsAttr.Path, (string)response.data);

            // replace attr
            VersionSystem.Instance.ReplaceAttr(response.tag);

            // Counts down once per successful download. With 3 pending, the third success brings
            // the count to 0, which starts the full load and saves the version file.
            if (--VersionSystem.Instance.gds_download_count <= 0)
            {
                StartLoadAllGDS();
                VersionSystem.Instance.SaveVersionFile();
            }
        }
        else
        {
            this.SendNotification(new NetErrorNotication(null, GKWebSocketErrors.ErrorConnecting, null));
            Debug.LogError("Download Failed ====>" + response.tag);
        }
    }

    private bool StartLoadAllGDS()
    {
        CoroutineSystem.Instance.PollingLoadGDS(m_ComplateCallBack);
        return true;
    }
    #endregion

    private List<T> GetGDS<T>(string gds)
    {
        // Throws KeyNotFoundException for a table name the version data does not list. The caller
        // must already have called defineColumns for T.
        GDSAttr gdsAttr = VersionSystem.Instance.GetGDSAttr[gds];
        // A nonzero isLocal means the file at Path is read as text and parsed from the string.
        // Otherwise the parser loads from Path itself.
        if (gdsAttr.isLocal != 0)
        {
            string content = FileSystem.ReadAllText(gdsAttr.Path);
            return csv.loadCsvFromString<T>(content);
        }
        else
        {
            return csv.loadCsvFromFile<T>(gdsAttr.Path);
        }
    }
}
