/*
 * Keeps the player's personal and alliance task lists in step with server data, and turns task
 * definitions into localized text, icon names and navigation actions. Server payloads arrive
 * through the init methods, which append, and the update methods, which reseed entries in place by
 * position, trim extras and then notify listeners; the alliance list is resorted after every
 * change. Descriptions and icons resolve through getTaskGDS, which may swap in a prize definition
 * for completed tasks. Navigation dispatches on mission type to a building slot, the map scene or
 * a dialog, and GetTargetSlot uses the static slot map to find a slot when no building exists. The
 * proxy is registered under NAME and reached through Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using SELSAVIO.I18N;
using System;
using System.Linq;
using SELSAVIO;

/// <summary>
/// Proxy that owns both task lists and all task display and goto logic; list state is shared
/// between the init, update and sort methods below.
/// </summary>
public class TaskProxy : Proxy {
    public new const string NAME = "TaskProxy";
    /// <summary>
    /// Alias for the build-building mission type, so callers can test a task's type without
    /// referring to TaskConstRef.
    /// </summary>
    public const int TYPE_BUILDING = TaskConstRef.MISSION_BUILD_BUILDING;

    /// <summary>
    /// Personal tasks in server order; getPlayerTasks hands out this same list, so callers see
    /// later reseeds and removals.
    /// </summary>
    private List<TaskVO> _taskList;
    /// <summary>
    /// Alliance tasks, kept sorted by sortPlayerAllianceTasks after each update.
    /// </summary>
    private List<AllianceTaskVO> _allianceTaskList;
    /// <summary>
    /// Public value that no method in this class reads or writes; it is only stored here for other
    /// code.
    /// </summary>
    public int allianceTaskRefreshTime;
    /// <summary>
    /// Lazily loaded cache for getBaseRefreshMissionQuest; 0 means not loaded yet.
    /// </summary>
    private int baseRefreshMissionQuest;

    // Useful if we need to show a very specific task recommended.
    public TaskVO RecommendedTaskOverride;

    // By slot, town type and index
    private static readonly List<Dictionary<string, List<int>>> m_SlotsMap = new List<Dictionary<string, List<int>>>()
    {
        new Dictionary<string, List<int>>()
        {
            {"castle",new List<int>{ 0}},
            {"walls",new List<int>{ 1}},
            {"watchtower",new List<int>(){2} },
            {"drillgrounds",new List<int>(){3} },
            {"chariot",new List<int>(){4} },
            {"range",new List<int>(){5} },
            {"barracks",new List<int>(){6} },
            {"market",new List<int>(){7} },
            {"blacksmith",new List<int>() { 8 } },

            {"depot",new List<int>{9}},


            {"college",new List<int>(){ 10}},
            {"hospital",new List<int>(){11} },
            {"stables",new List<int>(){12} },
            {"embassy",new List<int>(){13} },
            {"hallofwar",new List<int>(){14} },

        },

        new Dictionary<string, List<int>>()
        {
            {"farm",new List<int>(){100,101,102,103,104} },
            {"loggingcamp",new List<int>(){110,111,112,113,114} },
            {"quarry",new List<int>(){ } },
            {"mine",new List<int>(){ } },
            {"militarytent",new List<int>(){105,106,107,108,109} },
        }
    };

    /// <summary>
    /// Both lists are created here so the init and update methods can append at once, without null
    /// checks.
    /// </summary>
    public TaskProxy():
        base(NAME)
    {
        _taskList = new List<TaskVO>();
        _allianceTaskList = new List<AllianceTaskVO>();
    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    /// <summary>
    /// Looks up the registered proxy by NAME; the as-cast yields null if nothing of this type is
    /// registered under that name.
    /// </summary>
    public static TaskProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as TaskProxy;
        }
    }

    /// <summary>
    /// Appends one TaskVO per entry and does not clear the list first, so a second call duplicates
    /// tasks; later refreshes should use updatePlayerTasks.
    /// </summary>
    public void initPlayerTasks(List<ApiTaskVO> datas)
    {
        foreach (ApiTaskVO data in datas)
        {
            _taskList.Add(new TaskVO(data));
        }
    }

    /// <summary>
    /// Reuses existing TaskVO objects by position instead of by id. With 5 stored and 3 incoming,
    /// entries 0 to 2 are reseeded and 2 are removed from index 3; with 3 stored and 5 incoming, 3
    /// are reseeded and 2 appended. An empty payload clears the list. Listeners are then notified
    /// once.
    /// </summary>
    public void updatePlayerTasks(List<ApiTaskVO> datas)
    {
		int j = 0;
        int total = _taskList.Count;
        foreach (ApiTaskVO data in datas)
        {
            if (j < total)
            {
                _taskList[j].Seed(data);
            }
            else
            {
                _taskList.Add(new TaskVO(data));
            }
            j++;
        }

        // j now counts the incoming entries; any stored entries past that count are stale and
        // dropped in one RemoveRange.
        if (j < total)
        {
            _taskList.RemoveRange(j, total - j);
        }

        this.SendNotification(new DefaultNotication(Events.UPDATE_TASKLIST_NOTIFICATION));
    }

    /// <summary>
    /// Despite the name, this works on the personal list: it matches the first TaskVO whose
    /// ApiTaskVO.type equals the incoming type and reseeds it, or appends a new one. Unlike
    /// updatePlayerTasks it sends no notification.
    /// </summary>
    public void updatePlayerAllianceTask(ApiTaskVO data)
    {
        TaskVO taskVO = _taskList.Find(delegate(TaskVO t)
        {
            return t.ApiTaskVO.type == data.type;
        });

        if (taskVO == null)
        {
            _taskList.Add(new TaskVO(data));
        }
        else
        {
            taskVO.Seed(data);
        }
    }

    public List<TaskVO> getPlayerTasks()
    {
        return _taskList;
    }

    /// <summary>
    /// Order of choice: the manual override, then the first incomplete task whose GDS has
    /// CLASSIFICATION 1, then the first such task even if it is complete; null when no task
    /// qualifies.
    /// </summary>
    public TaskVO getPlayerRecommendedTask()
    {
        if (RecommendedTaskOverride != null)
            return RecommendedTaskOverride;

        TaskVO recommended = null;
        List<TaskVO> taskList = getPlayerTasks().FindAll(t => isRecommend(t.TaskGDS));
        if (taskList != null && taskList.Count > 0)
        {
            recommended = taskList.Find(t => t.isTaskCompleted() == false);
            if (recommended == null)
            {
                recommended = taskList[0];
            }
        }
        return recommended;
    }

    /// <summary>
    /// Routes through getTaskGDS so a completed task may be described by its prize definition; a
    /// null GDS becomes "Error Quest".
    /// </summary>
    public string getTaskDesc(TaskVO taskVO, bool isPrizeOptimize = true)
    {
        return getTaskDesc(getTaskGDS(taskVO, isPrizeOptimize));
    }

    /// <summary>
    /// With isPrizeOptimize on and the task complete, the prize definition is used when isPrizedID
    /// holds (for example prizeId 3, id 7), falling back to TaskGDS when PrizeTaskGDS is null. In
    /// all other cases TaskGDS is returned.
    /// </summary>
    public TaskGDS getTaskGDS(TaskVO taskVO, bool isPrizeOptimize = true)
    {
        TaskGDS taskGDS = null;
        if (isPrizeOptimize && taskVO.isTaskCompleted())
        {
            if (isPrizedID(taskVO))
            {
                taskGDS = taskVO.PrizeTaskGDS;
            }

            if (taskGDS == null)
            {
                taskGDS = taskVO.TaskGDS;
            }
        }
        else
        {
            taskGDS = taskVO.TaskGDS;
        }
        return taskGDS;
    }

    public void taskGoto(TaskVO taskVO)
    {
        taskGoto(taskVO.TaskGDS.MISSION_TYPE, taskVO.TaskGDS.TYPE_TARGET);
    }

    /// <summary>
    /// Sends the achievement notification carrying both ids before navigating, so listeners get it
    /// ahead of any slot or scene notification that taskGoto sends.
    /// </summary>
    public void achievementGoto(int mission_type, int target_type)
    {
        this.SendNotification(new AchievementNotification(new int[] { mission_type, target_type }));
        taskGoto(mission_type, target_type);
    }

    /// <summary>
    /// Like achievementGoto, but it raises the generic task-goto event before navigating.
    /// </summary>
    public void recommendedGoto(TaskVO taskVO)
    {
        this.SendNotification(new Notification(Events.TASKGOTO_NOTIFICATION));
        taskGoto(taskVO.TaskGDS.MISSION_TYPE, taskVO.TaskGDS.TYPE_TARGET);
    }

    /// <summary>
    /// Central dispatcher from a mission type and target id to a navigation action. Building
    /// missions focus a city slot, combat and scouting missions switch to the map, and item and
    /// buff missions open dialogs. Some types deliberately do nothing, and unknown types show a
    /// notice alert. buildingGDS stays null throughout.
    /// </summary>
    public void taskGoto(int mission_type, int target_type)
    {
        BuildingVO buildingVO = null;
        BuildingGDS buildingGDS = null;
        int nType = 0;
        switch (mission_type)
        {
            case TaskConstRef.MISSION_BUILD_BUILDING:
                // hasBuilding decides whether the slot menu opens, and it is true only for a built
                // building with level above 0.
                buildingVO = CityProxy.Instance.City.FindHighLevelBuildingByType(target_type);

                bool hasBuilding = (buildingVO != null && buildingVO.level > 0);

                // With no building of that type, a busy building worker whose job has the target
                // type means a slot is already being built. A placeholder BuildingVO carrying only
                // that slot is made so gotoBuilding focuses it with the menu.
                if (buildingVO == null) // check if an empty slot will be occupied
                {
                    List<Worker> workerList = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
                    Worker worker = null;
                    if (workerList != null && workerList.Count > 0)
                    {
                        worker = workerList.Find(w => w.isBusy && w.buildingWorker != null && w.buildingWorker.b_type == target_type);
                        if (worker != null)
                        {
                            buildingVO = new BuildingVO(CityProxy.Instance.City);
                            buildingVO.slot = worker.buildingWorker.slot;
                            hasBuilding = true;
                        }
                    }
                }

                gotoBuilding(buildingVO, buildingGDS, target_type, hasBuilding);
                break;
            case TaskConstRef.MISSION_TRAIN:
            // Literal 21 is handled the same way as MISSION_TRAIN here and in getTaskIcoSpriteName
            // and getTaskDesc.
            case 21:
                // The hundreds digit of the unit id picks the training building, e.g. 215 / 100 =
                // 2 goes to the range, and 5 or more goes to the walls. Ids below 100 give 0 and
                // match no branch, so nothing happens.
                nType = target_type / 100;
                if (nType == 1)
                {
                    buildingVO = CityProxy.Instance.City.FindBarracksBuilding();
                    gotoBuilding(buildingVO, buildingGDS, Constant.BUILDING_TYPE.BARRACKS, true);
                }
                else if (nType == 2)
                {
                    buildingVO = CityProxy.Instance.City.FindRangeBuilding();
                    gotoBuilding(buildingVO, buildingGDS, Constant.BUILDING_TYPE.RANGE, true);
                }
                else if (nType == 3)
                {
                    buildingVO = CityProxy.Instance.City.FindStablesBuilding();
                    gotoBuilding(buildingVO, buildingGDS, Constant.BUILDING_TYPE.STABLES, true);
                }
                else if (nType == 4)
                {
                    buildingVO = CityProxy.Instance.City.FindChariotBuilding();
                    gotoBuilding(buildingVO, buildingGDS, Constant.BUILDING_TYPE.CHARIOT, true);
                }
                else if (nType >= 5)
                {
                    buildingVO = CityProxy.Instance.City.getWallsBuilding();
                    gotoBuilding(buildingVO, buildingGDS, Constant.BUILDING_TYPE.WALL, true);
                }
                break;
            case TaskConstRef.MISSION_RESEARCH:
            // Literal 22 shares the research branch, as in the icon and description switches.
            case 22:
                buildingVO =  CityProxy.Instance.City.FindCollegeBuilding();
                gotoBuilding(buildingVO, buildingGDS, Constant.BUILDING_TYPE.COLLEGE, true);
                break;
            case TaskConstRef.MISSION_KILL_MONSTER:
                taskGotoMap();
                break;
            case TaskConstRef.MISSION_HERO_LEVEL:
                break;
            case TaskConstRef.MISSION_ATTACK_CITY:
                taskGotoMap();
                break;
            case TaskConstRef.MISSION_CASTLE_VICTORY:
                taskGotoMap();
                break;
            case TaskConstRef.MISSION_JOIN_ALLIANCE:
                Utils.PressAllianceButton(false);
                break;
            case TaskConstRef.MISSION_RES_PRODUCTION:
                // target_type is cast directly to ResourceConstants. When no producing building
                // exists, the view moves to slot 100, which the slot map lists first for farms.
                buildingVO = GetBuildingVObyResrouceType((ResourceConstants)target_type);
                if (buildingVO != null)
                {
                    gotoBuilding(buildingVO, buildingGDS, target_type, false);
                }
                else
                {
                    gotoSlot(100);
                }
                break;
            case TaskConstRef.MISSION_RES_COLLECT:
                taskGotoMap();
                break;
            case TaskConstRef.MISSION_WALL_DEFENSE:
                buildingVO = CityProxy.Instance.City.getWallsBuilding();
                gotoBuilding(buildingVO, buildingGDS, Constant.BUILDING_TYPE.WALL, false);
                break;
            case TaskConstRef.MISSION_SCOUT_TIMES:
                taskGotoMap();
                break;
            case TaskConstRef.MISSION_BUILD:
                buildingVO = null;
                gotoBuilding(buildingVO, buildingGDS, target_type, false);
                break;
            case TaskConstRef.MISSION_SPEED_UP_TRAIN:
                break; 
            case TaskConstRef.MISSION_BUY_ITEM:
                // Find returns null when target_type is not a store ID, and reading .TAB then
                // throws, so this mission type requires a valid store entry ID as target.
                int tab = GDSManager.Instance.storeGDS.Find(f => f.ID == target_type).TAB;
                GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", tab, "popbigtabwindow");
                break;
            case TaskConstRef.MISSION_OPEN_BUFF:
                GKFrameManager.Instance.Show("playerbuffdialog", "player_buff_sub", target_type, "popwindow");
                break;
            case TaskConstRef.MISSION_WISING_TREE:
                this.SendNotification(new WishingTreeNotifaction("move_to_wishtree"));
                break;
            case TaskConstRef.MISSION_USE_ITEM:
                // If the player owns the item, the navigation dialog opens with a null tab
                // argument; otherwise it opens on the store tab that sells the item.
                if (ItemProxy.Instance.getPlayerItemVO(target_type) != null)
                {
                    GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", null, "popbigtabwindow");
                }
                else
                {
                    GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", GDSManager.Instance.storeGDS.Find(f => f.ID == target_type).TAB, "popbigtabwindow");
                }
                break;
            default:
                GKAlert.Show(I18n.T("alert.notice.task.no.type"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
                break;
        }
    }

    /// <summary>
    /// Returns false only for MISSION_SPEED_UP_TRAIN and true for every other mission type.
    /// </summary>
    public static bool IsBanGoto(int MissionType) 
    {
        switch(MissionType)
        {
            case TaskConstRef.MISSION_SPEED_UP_TRAIN:
               return false;
        }
        return true;
    }

    /// <summary>
    /// SILVER, GOLD and CLAN share "ico_gold", and any unlisted reward type falls back to the food
    /// icon.
    /// </summary>
    public string getRewardIcoString(TaskRewardType type)
    {
        switch (type)
        {
            case TaskRewardType.EXP:
                return "ico_xp";
            case TaskRewardType.FOOD:
                return "ico_food";
            case TaskRewardType.WOOD:
                return "ico_wood";
            case TaskRewardType.STONE:
                return "ico_stone";
            case TaskRewardType.ORE:
                return "ico_ore";
            case TaskRewardType.SILVER:
                return "ico_gold";
            case TaskRewardType.GOLD:
                return "ico_gold";
            case TaskRewardType.CLAN:
                return "ico_gold";
            case TaskRewardType.ALLIANCE_GIFT:
                return "ico_store";
            case TaskRewardType.LOYALTY:
                return "common_sliver";
            case TaskRewardType.FUND:
                return "common_gold";
            default:
                return "ico_food";
        }
    }

    public string getTaskIcoSpriteName(TaskVO taskVO, bool isPrizeOptimize = true)
    {
        return getTaskIconSpriteName(getTaskGDS(taskVO, isPrizeOptimize));
    }

    /// <summary>
    /// A null definition, which can come from getTaskGDS, gets the generic building icon.
    /// </summary>
    private string getTaskIconSpriteName(TaskGDS taskGDS)
    {
        if (taskGDS == null)
        {
            return "ico_task_building";
        }

        return getTaskIcoSpriteName(taskGDS.MISSION_TYPE);
    }

    /// <summary>
    /// Many non-building mission types reuse "ico_task_building"; an unknown type yields
    /// "write_recommend" instead of null.
    /// </summary>
    public string getTaskIcoSpriteName(int miss_type)
    {
        string str = null;
        switch (miss_type)
        {
            case TaskConstRef.MISSION_BUILD_BUILDING:
                str = "ico_task_building";
                break;
            case TaskConstRef.MISSION_TRAIN:
            case 21:
                str = "ico_task_troop";
                break;
            case TaskConstRef.MISSION_RESEARCH:
            case 22:
                str = "ico_task_research";
                break;
            case TaskConstRef.MISSION_KILL_MONSTER:
                str = "ico_task_killmonster";
                break;
            case TaskConstRef.MISSION_HERO_LEVEL:
                str = "ico_task_herolevel";
                break;
            case TaskConstRef.MISSION_ATTACK_CITY:
                str = "ico_task_killenemy";
                break;
            case TaskConstRef.MISSION_CASTLE_VICTORY:
                str = "ico_task_castlevictory";
                break;
            case TaskConstRef.MISSION_JOIN_ALLIANCE:
                str = "ico_task_joinalliance";
                break;
            case TaskConstRef.MISSION_RES_PRODUCTION:
                str = "ico_task_resproduction";
                break;
            case TaskConstRef.MISSION_RES_COLLECT:
                str = "ico_task_rescollect";
                break;
            case TaskConstRef.MISSION_WALL_DEFENSE:
                str = "ico_task_walldefense";
                break;
            case TaskConstRef.MISSION_SCOUT_TIMES:
                str = "ico_task_scottimes";
                break;
            case TaskConstRef.MISSION_SPEED_UP_TRAIN:
                str = "ico_task_building";
                break;
            case TaskConstRef.MISSION_BUILD:
                str = "ico_task_building";
                break;
            case TaskConstRef.MISSION_BUY_ITEM:
                str = "ico_task_building";
                break;
            case TaskConstRef.MISSION_OPEN_BUFF:
                str = "ico_task_building";
                break;
            case TaskConstRef.MISSION_WISING_TREE:
                str = "ico_task_building";
                break;
            case TaskConstRef.MISSION_USE_ITEM:
                str = "ico_task_building";
                break;
            default:
                str = "write_recommend";
                break;
        }
        return str;
    }

    /// <summary>
    /// Fills a named-parameter dictionary and passes it to I18n.T with a per-type template key.
    /// Lookups into building, unit, research and item data assume TYPE_TARGET exists; a Find miss
    /// on units returns null and throws on unitGDS.ID. Unknown types return "error
    /// {target}--{count}", not a localized string.
    /// </summary>
    public string getTaskDesc(int MISSION_TYPE, int TYPE_TARGET, int COUNT)
    {
        BuildingGDS buildingGDS = null;
        UnitsGDS unitGDS = null;
        ResearchGDS researchGDS = null;

        string strTaskDesc = null;

        Dictionary<string, object> param = new Dictionary<string, object>();
        switch (MISSION_TYPE)
        {
            case TaskConstRef.MISSION_BUILD_BUILDING:
                buildingGDS = GDSManager.Instance.GetBuildingGDS(TYPE_TARGET);
                param["building"] = getBuildingName(buildingGDS);
                param["level"] = COUNT;
                strTaskDesc = I18n.T("task.desc.building", param);
                break;
            case TaskConstRef.MISSION_TRAIN:
            case 21:
                unitGDS = GDSManager.Instance.unitsGDS.Find(u => u.ID == TYPE_TARGET);
                param["count"] = COUNT;
                param["unitname"] = I18n.T("troops." + unitGDS.ID + ".name");

                // Same hundreds-digit rule as taskGoto: 215 / 100 = 2 is under 5, so troop text is
                // used, while 501 / 100 = 5 uses trap text, matching the walls branch there.
                if (TYPE_TARGET / 100 < 5)
                {
                    strTaskDesc = I18n.T("task.desc.troop", param);
                }
                else
                {
                    strTaskDesc = I18n.T("task.desc.trap", param);
                }
                break;
            case TaskConstRef.MISSION_RESEARCH:
            case 22:
                // Research definitions are keyed by the target id as a string, not by int.
                researchGDS = GDSManager.Instance.researchGDS[TYPE_TARGET.ToString()];
                param["research"] = I18n.T(researchGDS.NAME);
                param["level"] = COUNT;
                strTaskDesc = I18n.T("task.desc.research", param);
                break;
            case TaskConstRef.MISSION_KILL_MONSTER:
                param["level"] = TYPE_TARGET;
                param["count"] = COUNT;
                strTaskDesc = I18n.T("task.desc.kill_monster", param);
                break;
            case TaskConstRef.MISSION_HERO_LEVEL:
                param["level"] = COUNT;
                strTaskDesc = I18n.T("task.desc.hero_level", param);
                break;
            case TaskConstRef.MISSION_ATTACK_CITY:
                param["count"] = COUNT;
                strTaskDesc = I18n.T("task.desc.kill_enemy", param);
                break;
            case TaskConstRef.MISSION_CASTLE_VICTORY:
                param["count"] = COUNT;
                strTaskDesc = I18n.T("task.desc.castle_victory", param);
                break;
            case TaskConstRef.MISSION_JOIN_ALLIANCE:
                strTaskDesc = string.Format(I18n.T("task.desc.join_alliance"));
                break;
            case TaskConstRef.MISSION_RES_PRODUCTION:
                param["building"] = Utils.getResourceTypeName(TYPE_TARGET);
                param["count"] = COUNT;
                strTaskDesc = I18n.T("task.desc.resource_production", param);
                break;
            case TaskConstRef.MISSION_RES_COLLECT:
                param["count"] = COUNT;
                param["resource"] = Utils.getResourceTypeName(TYPE_TARGET);
                strTaskDesc = I18n.T("task.desc.resource_collect", param);
                break;
            case TaskConstRef.MISSION_WALL_DEFENSE:
                param["defense"] = COUNT;
                strTaskDesc = I18n.T("task.desc.wall_defense", param);
                break;
            case TaskConstRef.MISSION_SCOUT_TIMES:
                param["count"] = COUNT;
                strTaskDesc = I18n.T("task.desc.scout_times", param);
                break;
            case TaskConstRef.MISSION_BUILD:
                buildingGDS = GDSManager.Instance.GetBuildingGDS(TYPE_TARGET);
                param["building"] = getBuildingName(buildingGDS);
                param["count"] = COUNT;
                strTaskDesc = I18n.T("task.desc.build_building", param);
                break;
            case TaskConstRef.MISSION_SPEED_UP_TRAIN:
                // Some templates receive COUNT as a string and others as an int; both are kept as
                // they are.
                param["minute"] = COUNT.ToString();
                strTaskDesc = I18n.T("task.desc.speed_up", param);
                break;
            case TaskConstRef.MISSION_BUY_ITEM:
                param["count"] = COUNT.ToString();
                param["item"] = ItemProxy.Instance.getGdsItemVO(TYPE_TARGET).name;
                strTaskDesc = I18n.T("task.desc.buy_item", param);
                break;
            case TaskConstRef.MISSION_OPEN_BUFF:
                param["buff"] = BuffProxy.Instance.getBuffName(TYPE_TARGET);
                strTaskDesc = I18n.T("task.desc.open_buff", param);
                break;
            case TaskConstRef.MISSION_WISING_TREE:
                param["count"] = COUNT.ToString();
                strTaskDesc = I18n.T("task.desc.wish", param);
                break;
            case TaskConstRef.MISSION_USE_ITEM:
                param["count"] = COUNT.ToString();
                param["item"] = ItemProxy.Instance.getGdsItemVO(TYPE_TARGET).name;
                strTaskDesc = I18n.T("task.desc.use_item", param);
                break;
            default:
                strTaskDesc = string.Format("error {0}--{1}", TYPE_TARGET, COUNT);
                break;
        }
        return strTaskDesc;
    }

    private string getTaskDesc(TaskGDS taskGDS)
    {
        if (taskGDS == null)
        {
            return "Error Quest";
        }

        return getTaskDesc(taskGDS.MISSION_TYPE, taskGDS.TYPE_TARGET, taskGDS.COUNT);
    }

    /// <summary>
    /// With the menu flag set the slot is opened via GotoSlotNotication; otherwise
    /// MoveSlotNotication only moves to it with an empty completion callback.
    /// </summary>
    public void taskGotoBuilding(int slot, bool isShowMenu = false)
    {
        if (isShowMenu)
        {
            this.SendNotification(new GotoSlotNotication(slot));
        }
        else
        {
            this.SendNotification(new MoveSlotNotication(slot, 1, () => { }));
        }
    }

    /// <summary>
    /// The finished id is looked up first among personal task definitions by MISSION_ID and then
    /// among alliance definitions by ALLIANCE_QUEST_ID, so a personal match wins if both exist. If
    /// neither matches, param stays empty and no toaster is shown.
    /// </summary>
    public void showTaskCompleteToaster(int mission_finish_id)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        TaskGDS taskGDS = GDSManager.Instance.taskGDS.Find(t => t.MISSION_ID == mission_finish_id);
        if (taskGDS != null)
        {
            param["quest"] = getTaskDesc(taskGDS);
        }
        else
        {
            AllianceTaskGDS allianceTaskGDS = GDSManager.Instance.allianceTaskGDS.Find(t => t.ALLIANCE_QUEST_ID == mission_finish_id);
            if (allianceTaskGDS != null)
            {
                param["quest"] = getAllianceTaskType(allianceTaskGDS);
            }
        }

        if (param.Count > 0)
        {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.quest.quest_finished", param), "ico_quest");
        }
    }

    public void taskGotoMap()
    {
        SceneProxy.Instance.ChangeScene(SceneState.MAP);
    }

    /// <summary>
    /// An existing building's slot is focused directly. Otherwise GetTargetSlot picks a slot for
    /// the type and the view moves there without opening the menu; a null slot means nothing
    /// happens.
    /// </summary>
    private void gotoBuilding(BuildingVO buildingVO, BuildingGDS buildingGDS, int type_id, bool isShowMenu = false)
    {
        if (buildingVO != null)
        {
            taskGotoBuilding(buildingVO.slot, isShowMenu);
        }
        else
        {
            var slot = GetTargetSlot(type_id);
            if (slot != null)
            {
                int slotIndex = slot.Id;
                this.SendNotification(new MoveSlotNotication(slotIndex, 1, () => { }));
            }
        }
    }

    private void gotoSlot(int slotIndex)
    {
        this.SendNotification(new MoveSlotNotication(slotIndex, 1, () => { }));
    }

    /// <summary>
    /// Finds a scene Slot for a building type. It searches slots in the type's group of the slot
    /// map whose building is empty (or of the type when isUpgrade), preferring the type's own
    /// indexes. Example: farm without upgrade finds empty slots among indexes 100 to 114 and picks
    /// the first one named 100 to 104. Every Slot object name must parse as an int, and the
    /// building name must be a key in one of the groups, or First throws.
    /// </summary>
    public Slot GetTargetSlot(int buildingType, bool isUpgrade = false)
    {
        var buildingName = BuildingQuestTutorialTask.GetBuildingNameFromGDS(buildingType);
        // Without isUpgrade the search looks for empty slots to build on; with it, for slots
        // already holding this building type.
        var buildingTypeToSearch = isUpgrade == false ? eBuildingType.EMPTY_SLOT : buildingType;

        var validSlotsIndexEntry = m_SlotsMap.First(arg => arg.ContainsKey(buildingName));
        // All indexes of every name in the same group, so the first filter accepts any slot of the
        // same kind and the second narrows it to the type's own indexes.
        var validSlotIndexes = validSlotsIndexEntry.Values.SelectMany(arg => arg);
        var recommendedSlotIndexes = validSlotsIndexEntry[buildingName];

        // First try to find the same building type with that level or one empty slot where we can build it
        var slots =
           UnityEngine.Object.FindObjectsOfType<Slot>()
               .Where(arg => arg.Building.type_id == buildingTypeToSearch && validSlotIndexes.Contains(int.Parse(arg.name)));

        // Only a slot whose index is in this type's own list is taken here; a match elsewhere in
        // the group is ignored.
        Slot selectedSlot = slots.FirstOrDefault(arg => recommendedSlotIndexes.Contains(int.Parse(arg.name)));

        if (selectedSlot == null && buildingName != null)
        {
            // If not found try to find the first available empty slot with correct index
            var slotIm = 0;
            // Every inner-city name maps to 0, so for those names the fallback is the first city
            // slot with Id below 100 and isGround set. Outer names such as farm are not keys, so
            // they return null when the first search fails.
            if (new Dictionary<string, int>()
                {
                    {"castle",0},
                    {"walls",0},
                    {"watchtower",0},
                    {"drillgrounds",0},
                    {"chariot",0},
                    {"range",0},
                    {"barracks",0},
                    {"market",0},
                    {"blacksmith",0},
                    {"depot",0},
                    {"college",0},
                    {"hospital",0},
                    {"stables",0},
                    {"embassy",0},
                    {"hallofwar",0},
                }.TryGetValue(buildingName, out slotIm))
            {
                if (slotIm == 0)
                {
                    selectedSlot = MainGame.Instance.city.Slots.Find(s => s.Id < 100 && s.isGround);

                }
            }

          

        }

        return selectedSlot;
    }

    /// <summary>
    /// Building localization keys are built from the lowercased TYPE, e.g.
    /// building.&lt;type&gt;.name; a null definition throws here.
    /// </summary>
    private string getBuildingName(BuildingGDS buildingGDS)
    {
        return I18n.T("building." + buildingGDS.TYPE.ToLower() + ".name");
    }

    /// <summary>
    /// 通过资源获取建筑
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public BuildingVO GetBuildingVObyResrouceType(ResourceConstants type)
    {
        BuildingVO building = null;
        switch (type)
        {
            case ResourceConstants.WOOD:
                building = CityProxy.Instance.City.FindBuildingVOByType(eBuildingType.LUMBER_MILL);
                break;
            case ResourceConstants.FOOD:
                building = CityProxy.Instance.City.FindBuildingVOByType(eBuildingType.FARM);
                break;
            case ResourceConstants.STONE:
                building = CityProxy.Instance.City.FindBuildingVOByType(eBuildingType.QUARRY);
                break;
            case ResourceConstants.ORE:
                building = CityProxy.Instance.City.FindBuildingVOByType(eBuildingType.MINE);
                break;
            // ANY tries lumber mill, farm, quarry and mine in that order and returns the first
            // found; any other enum value returns null.
            case ResourceConstants.ANY:
                building = CityProxy.Instance.City.FindBuildingVOByType(eBuildingType.LUMBER_MILL);
                if (building == null)
                {
                    building = CityProxy.Instance.City.FindBuildingVOByType(eBuildingType.FARM);
                    if (building == null)
                    {
                        building = CityProxy.Instance.City.FindBuildingVOByType(eBuildingType.QUARRY);
                        if (building == null)
                        {
                            building = CityProxy.Instance.City.FindBuildingVOByType(eBuildingType.MINE);
                        }
                    }
                }
                break;
        }
        return building;
    }
    /// <summary>
    /// Appends without clearing and without sorting or skipping finished entries, unlike
    /// updatePlayerAllianceTasks.
    /// </summary>
    public void initPlayerAllianceTasks(List<ApiAllianceTaskVO> datas)
    {
        foreach (ApiAllianceTaskVO data in datas)
        {
            _allianceTaskList.Add(new AllianceTaskVO(data));
        }
    }

    /// <summary>
    /// Entries with status 2 are skipped, and the rest reseed existing objects by position, with
    /// extras appended and stale tail entries removed. With 4 stored and incoming statuses [0, 2,
    /// 1], entries 0 and 1 are reseeded and 2 removed. Because the list was sorted, reuse is by
    /// position, not identity. The list is then resorted and listeners notified.
    /// </summary>
    public void updatePlayerAllianceTasks(List<ApiAllianceTaskVO> datas)
    {
        int i = 0;
        int total = _allianceTaskList.Count;
        foreach (ApiAllianceTaskVO data in datas)
        {
            // remove completed task first
            if (data.status == 2)
            {
                continue;
            }

            if (i < total)
            {
                _allianceTaskList[i].Seed(data);
            }
            else
            {
                _allianceTaskList.Add(new AllianceTaskVO(data));
            }
            i++;
        }

        if (i < total)
        {
            _allianceTaskList.RemoveRange(i, total - i);
        }

        sortPlayerAllianceTasks();

        this.SendNotification(new DefaultNotication(Events.UPDATE_ALLIANCE_TASKLIST_NOTIFICATION));
    }

    /// <summary>
    /// Matches an existing entry by pos. Status 2 removes it if present; otherwise the entry is
    /// reseeded or a new one appended. The list is resorted but no notification is sent.
    /// </summary>
    public void updatePlayerAllianceTask(ApiAllianceTaskVO data)
    {
        AllianceTaskVO taskVO = _allianceTaskList.Find(delegate(AllianceTaskVO t)
        {
            return t.pos == data.pos;
        });

        if (data.status == 2)
        {
           //remove completed task first
            if (taskVO != null)
            {
                _allianceTaskList.Remove(taskVO);
            }
        }
        else
        {
            if (taskVO == null)
            {
                _allianceTaskList.Add(new AllianceTaskVO(data));
            }
            else
            {
                taskVO.Seed(data);
            }
        }

        sortPlayerAllianceTasks();
    }

    /// <summary>
    /// 联盟任务列表排序
    /// status 1 > status 0
    /// unclaim > complete
    /// isSpecialTask > isCommonTask
    /// </summary>
    public void sortPlayerAllianceTasks()
    {        
        // List.Sort is not stable, so entries the comparison ranks equal may change relative order
        // between sorts.
        _allianceTaskList.Sort(delegate(AllianceTaskVO t1, AllianceTaskVO t2) 
        {
            if (t1.ApiAllianceTaskVO.status == 1 && t2.ApiAllianceTaskVO.status == 0)
            {
                return -1;
            }
            else if (t1.ApiAllianceTaskVO.status == 0 && t2.ApiAllianceTaskVO.status == 1)
            {
                return 1;
            }

            // When both have status 1, only completion decides and LIMITHELP is never checked;
            // ties return 0 here.
            if (t1.ApiAllianceTaskVO.status == 1 && t2.ApiAllianceTaskVO.status == 1)
            {
                if (t1.isTaskCompleted() && !t2.isTaskCompleted())
                {
                    return -1;
                }
                else if (!t1.isTaskCompleted() && t2.isTaskCompleted())
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            // Reached only when neither status-1 rule applied, e.g. both status 0; a positive
            // LIMITHELP ranks first.
            if (t1.AllianceTaskGDS.LIMITHELP > 0 && t2.AllianceTaskGDS.LIMITHELP <= 0)
            {
                return -1;
            }
            else if (t1.AllianceTaskGDS.LIMITHELP <= 0 && t2.AllianceTaskGDS.LIMITHELP > 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
    }

    public List<AllianceTaskVO> getPlayerAllianceTasks()
    {
        return _allianceTaskList;
    }

    public string getAllianceTaskType(AllianceTaskVO taskVO)
    {
        return getAllianceTaskType(taskVO.AllianceTaskGDS);
    }

    /// <summary>
    /// A positive LIMITHELP overrides the type name with the special-quest text. Otherwise the key
    /// is "common." plus the lowercased enum name; a TYPE with no named enum value prints as
    /// digits, e.g. "common.7".
    /// </summary>
    private string getAllianceTaskType(AllianceTaskGDS taskGDS)
    {
        if (taskGDS == null)
        {
            return "Error Quest";
        }

        if (taskGDS.LIMITHELP > 0)
        {
            return I18n.T("common.special_quest");
        }
        else
        {
            return I18n.T("common." + ((AllianceTaskType)taskGDS.TYPE).ToString().ToLower());
        }
    }

    public string getAllianceTaskIcoSpriteName(AllianceTaskVO taskVO)
    {
        return getAllianceTaskIconSpriteName(taskVO.AllianceTaskGDS);
    }

    /// <summary>
    /// Icon names follow "ico_task_" plus the lowercased enum name; a missing definition gets the
    /// base quest icon.
    /// </summary>
    private string getAllianceTaskIconSpriteName(AllianceTaskGDS taskGDS)
    {
        if (taskGDS == null)
        {
            return "ico_task_base_quest";
        }

        return "ico_task_" + ((AllianceTaskType)taskGDS.TYPE).ToString().ToLower();
    }

    public string getAllianceTaskBorderSpriteName(AllianceTaskVO taskVO)
    {
        if (taskVO.AllianceTaskGDS == null)
        {
            return "ico_task_bg_common";
        }
        return taskVO.isSpecialTask() ? "ico_task_bg_special" : "ico_task_bg_common";
    }

    /// <summary>
    /// The config value is parsed once and cached. A missing key gives 100. A parse failure leaves
    /// 0 (TryParse writes 0 on failure) and logs, so the next call tries again; a configured value
    /// of 0 is likewise reloaded every call.
    /// </summary>
    public int getBaseRefreshMissionQuest()
    {
        if (baseRefreshMissionQuest == 0)
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(Constant.GAMECONFIG_ID.REFRESH_MISSION_QUEST))
            {
                if (!int.TryParse(GDSManager.Instance.gameconfigGDS[Constant.GAMECONFIG_ID.REFRESH_MISSION_QUEST], out baseRefreshMissionQuest))
                {
                    Debug.Log("-----Get Base Refresh Mission Quest error!");
                }
            }
            else
            {
                baseRefreshMissionQuest = 100;
            }
        }

        return baseRefreshMissionQuest;
    }

    /// <summary>
    /// 是否存在可领取的任务
    /// </summary>
    public bool HaveClaimTask
    {
        // True if any personal task reports completion; only when none does is the alliance list
        // checked.
        get
        {
            bool result = false;
            TaskVO unTask = getPlayerTasks().Find(t => t.isTaskCompleted());
            result = unTask != null;

            if (unTask == null)
            {
                AllianceTaskVO unAlliTask = getPlayerAllianceTasks().Find(t => t.isTaskCompleted());
                result = unAlliTask != null;
            }
            return result;
        }
    }

    /// <summary>
    /// Computed from the prize id and the server status 1, not from TaskVO.isTaskCompleted, so the
    /// two checks are separate.
    /// </summary>
    public bool isTaskCompleted(TaskVO taskVO)
    {
        return isPrizedID(taskVO) || taskVO.ApiTaskVO.status == 1;
    }

    public int getCompletedTaskId(TaskVO taskVO)
    {
        return getCompletedTaskId(taskVO.prizeId, taskVO.id);
    }

    /// <summary>
    /// Returns prizeId only when isPrizedID holds. prizeId 3 with id 7 gives 3, while prizeId 0 or
    /// prizeId 9 with id 7 gives 7.
    /// </summary>
    public int getCompletedTaskId(int prizeId, int id)
    {
        return isPrizedID(prizeId, id) ? prizeId : id;
    }

    public bool isPrizedID(TaskVO taskVO)
    {
        return isPrizedID(taskVO.prizeId, taskVO.id);
    }

    /// <summary>
    /// A prize id counts only when positive and strictly below the task id.
    /// </summary>
    public bool isPrizedID(int prizeId, int id)
    {
        return prizeId > 0 && prizeId < id;
    }

    /// <summary>
    /// CLASSIFICATION 1 marks definitions eligible for getPlayerRecommendedTask; a null definition
    /// is never recommended.
    /// </summary>
    public bool isRecommend(TaskGDS taskGDS)
    {
        return taskGDS != null && taskGDS.CLASSIFICATION == 1;
    }
}
