/*
 * Holds shared notification names for startup and loading, city and map views, windows and UI
 * transitions, messages, alliance, purchase, activity and task events. The class carries no
 * payload. Its one constructor only passes the chosen name to the Notification base, so it serves
 * signals that need nothing but a name. Several values here repeat constants in other classes, and
 * a string comparison cannot tell the two apart.
 */
using SELSAVIO.MVC;

/**
 * 通用消息名
 */
public class DefaultNotication :SELSAVIO.MVC.Notification
{
    /// <summary>
    /// Startup and loading names. Item, buff and skill each have both a GDS_ and a PLAYER_ name,
    /// and research has a GDS_ and an INIT_ name.
    /// </summary>
    public const string START_UP = "startUpNotification";

    public const string LOADGDS = "loadGDSNotification";
    public const string INIT_BUILDING = "initBuildingNotification";

    public const string GDS_ITEM = "gdsItemNotification";
    public const string GDS_BUFF = "gdsBuffNotification";
    public const string PLAYER_ITEM = "playerItemNotification";
    public const string PLAYER_BUFF = "playerBuffNotification";

    public const string INIT_STORE = "initStoreNotification";

    public const string GDS_SKILL = "gdsSkillNotification";
    public const string PLAYER_SKILL = "playerSkillNotification";

    public const string GDS_RESEARCH = "gdsResearchNotification";
    public const string INIT_RESEARCH = "initResearchNotification";

    public const string INIT_HOSPITAL = "initHospitalNotification";

    public const string INIT_TASK = "initTaskNotification";

    public const string MAINGAME = "mainGameNotification";

    /// <summary>
    /// Runtime changes to resources and workers, followed by the restart and reconnect names.
    /// </summary>
    public const string RESOURCE_CHANGE = "resource_change";
    public const string WORKER_START = "worker_start";
    public const string WORKER_DOING = "worker_doing";
    public const string VIP_WORKER_UPDATE = "vip_worker_update";
   
    public const string RESTART_GAME = "restart_game";
    public const string RECONNECT_GAME = "reconnect_game";
    
    //城内指令
    public const string CITY_COMMAND = "cityCommand";
    //显示已建筑完成的建筑
    public const string SHOW_CITY = "showCityNotification";
    
    //解锁某地块
    public const string UNLOCK_FIELD = "unlockFieldNotification";

    //刷新地图
    public const string FORCE_REFRESH_MAP = "force_refresh_map";
    //派兵后刷新部队
    public const string UPDATE_TROOPS = "updateTroops";
    //派兵后刷新陷阱
    public const string UPDATE_TRAPS = "updateTraps";

    /// <summary>
    /// Sits next to the troop and trap refresh names above, for the hospital's troops.
    /// </summary>
    public const string UPDATE_HOSPITAL_TROOPS = "updateHospitalTroops";

    public const string SWITCH_VIEW = "switchView";

    /// <summary>
    /// LOAD_MAP_START and LOAD_MAP_END form a start/end pair around a map load.
    /// </summary>
    public const string LOAD_MAP_START = "loadMapStart";

    public const string LOAD_MAP_END = "loadMapEnd";

    public const string UPDATE_MARCH_LINE = "update_march_line";

    public const string UPDATE_CITY = "update_city";
    //玩家状态(联盟内)
    public const string INIT_PLAYER_STATUS = "init_player_status";
    public const string PLAYER_STATUS_CHANGE = "player_status_change";
    public const string PLAYER_AVATAR_CHANGE = "player_avatar_change";

    public const string MAIN_SCENE_LOADED = "main_scene_loaded";

    public const string HIDE_MENU_LIST = "hideMenuListNotification";
    public const string CHECK_UPGRADE_COMMAND = "check_upgrade_command";
    public const string PLAYER_SKILL_CHANGE = "player_skill_change";
    public const string PLAYER_RESEARCH_CHANGE = "player_research_change";

    /// <summary>
    /// MESSAGE_DOWNLOAD and CANCAL_SEND_MESSAGE have string values that differ from their constant
    /// names, so match on the constant rather than on a typed literal.
    /// </summary>
    public const string MESSAGE_DOWNLOAD = "message_dowload";
    public const string CANCAL_SEND_MESSAGE = "CANCEL_SEND_MESSAGE";
    public const string MESSAGE_READ = "message_read"; 
    public const string MESSAGE_DELETE = "message_delete";

    //修改窗口深度
    public const string UPDATE_WINDOW_DEPTH = "update_window_depth_Notification";
    //修改Chrome深度
    public const string UPDATE_CHROME_DEPTH = "update_chrome_depth_Notification";

    //显示隐藏聊天条
    public const string SHOW_HIDE_BOTTOM_CHAT = "SHOW_HIDE_BOTTOM_CHAT";

    /// <summary>
    /// START_FTE and FINISH_FTE form a start/finish pair.
    /// </summary>
    public const string START_FTE = "StartFTE";
    public const string FINISH_FTE = "finishFTE";

    /// <summary>
    /// Task list refresh names come first, then a run of *_COMPLETE names, each marking the end of
    /// a menu, window, camera or claim transition.
    /// </summary>
    public const string UPDATE_TASK_LIST = "updateTaskListNotification";
    public const string UPDATE_ALLIANCE_TASK_LIST = "updateAllianceTaskListNotification";
    public const string MENU_LIST_SHOW_COMPLETE = "MenuListShowComplete";
    public const string QUICK_WINDOW_TRANSITION_COMPLETE = "quickWindowTransitionComplete";
    public const string GK_WINDOW_TRANSITION_COMPLETE = "gkWindowTranstionComplete";
    public const string CITY_MOVE_TO_SLOT_COMPLETE = "cityMoveToSlotComplete";
    public const string CITY_ADJUST_CAMERA_COMPLETE = "cityAdjustCameraComplete";
    public const string TASK_VIEW_CLAIM_ITEM_TRANSITION_COMPLETE = "taskViewClaimItemTransitionComplete";
    /// <summary>
    /// Alliance refresh names come first, followed by the purchase and activity names.
    /// </summary>
    public const string KICKED_FROM_ALLIANCE = "kicked_from_alliance";
    public const string UPDATE_ALLIANCE_COMMENT = "update_alliance_comment";
    public const string UPDATE_ALLIANCE_INFO = "update_alliance_info";
    public const string UPDATE_NOTICE_TIP = "update_notice_tip";
    public const string UPDATE_ALLIANCE_MEMBER = "update_alliance_member";
    public const string UPDATE_ALLIANCE_GIFT = "update_alliance_gift";
    public const string PURCHASE_COMPLETE = "purchaseComplete";
    public const string PURCHASE_UI_INITIALIZED = "purchaseUIInitialzed";
    public const string CLOSE_ACTIVITY_VIEW = "close_activity_view";
    public const string UPDATE_ACTIVITY_STATE = "update_activity_state";
    public const string CLICK_ACTIVITY_TIP = "click_activity_tip";
    public const string UPDATE_MAPEXPLORE_POINT = "update_mapexplore_point";

    public const string TASK_GOTO = "taskGoto";//行将前往某任务
    /// <summary>
    /// Same string value as AchievementNotification.ACHIEVEMENT_GOTO, so a name check against
    /// either constant matches both.
    /// </summary>
    public const string ACHIEVEMENT_GOTO = "achievement_goto";//行将前往某成就

    /// <summary>
    /// Enter and exit of the mini map form a pair; UPDATE_VIEW_POINT follows them.
    /// </summary>
    public const string ENTER_MINI_MAP = "enter_mini_map";
    public const string EXIT_MINI_MAP = "exit_mini_map";
    public const string UPDATE_VIEW_POINT = "update_view_point";

    public const string BUILD_TOWER_SUCCESSSED = "build_tower_successed";

    public const string EXPLORE_MAP_FOG_OK = "explore_map_fog_ok";

    public const string ALLIANCE_TASK_REFRESH_BEGIN = "alliance_task_refresh_begin";
    public const string GOLD_NOT_ENOUGH = "gold_not_enough";
    public const string GET_LOGIN_CHEST_LIST = "get_login_chest_list";
    /// <summary>
    /// Same string value as EquipNotication.PLAYER_EQUIP_CHANGE.
    /// </summary>
    public const string PLAYER_EQUIP_CHANGE = "player_equip_change";

    public const string UPDATE_CITY_DEFENSE = "update_city_defense";
    public const string UPDATE_BIGSHIP_CLAIMED_STATUS = "update_bigship_claimed_status";
    public const string UPDATE_MARCHANT_ITEMS = "update_merchant_items";
    /// <summary>
    /// The value of this constant starts with update_, not refresh_, so compare against the
    /// constant itself.
    /// </summary>
    public const string REFRESH_MARCHANT_DATA = "update_merchant_data";
    public const string STAMINA_FULL = "stamina_full";
    public const string UPDATE_BOOKMARKLIST = "updatebookmarklist";

    public const string PLAY_SMALL_FTE_VIP_ANIMATION = "PLAY_SMALL_FTE_VIP_ANIMATION";


    /// <summary>
    /// Accepts any name string, not only the constants above.
    /// </summary>
    public DefaultNotication( string notiName )
       :base(notiName)
	{
	}
}
