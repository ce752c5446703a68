/// <summary>
/// Holds the string constants that name pieces of window content. WindowMapping places them in the
/// content list it builds for each window, so one content can appear under several windows. Because
/// the members are const, their values are compiled into every caller, and a changed value only
/// takes effect in code rebuilt against it. Most values are lower-case with underscores. Several
/// also occur verbatim as WindowID values, for example "map_dialog", "alert" and
/// "buildinginfodetails", so a bare string does not show which table it came from.
/// </summary>
public class ContentID
{
	/**building*/
	public const string BUILDING_LIST 										= "buildinglist";
	
	/// <summary>
	/// BUILDING_DETAIL is the middle entry of the create-building window's list and the only entry
	/// of the upgrade-building window, so both windows use this one content.
	/// </summary>
	public const string BUILDING_DETAIL 										= "buildingdetail";
	
	public const string SPEED_UP 										= "speedup";
	
	/// <summary>
	/// The value is all lower-case. WindowID.BUILDING_INFO is "buildingInfo", and ordinal string
	/// comparison treats the two as different strings.
	/// </summary>
	public const string BUILDING_INFO  									= "buildinginfo";

	/// <summary>
	/// This content is listed under six windows: building info, its own details window, research
	/// board, research abilities, research map fog and trap. Its value is identical to
	/// WindowID.BUILDING_INFO_DETAILS.
	/// </summary>
	public const string BUILDING_INFO_DETAILS = "buildinginfodetails";
	
	/**train troops*/
	public const string TROOP_LIST											= "trooplist";
	
	/// <summary>
	/// TROOP_LIST, TROOP_DETAIL and TROOP_INFO appear together, in that order, and only under the
	/// train-troops window.
	/// </summary>
	public const string TROOP_DETAIL										= "troopdetail";
	
	public const string TROOP_INFO											= "troopinfo";

	public const string CITY_TROOP_INFO_VIEW 								= "city_troop_info_view";

	public const string CITY_TRAP_INFO_VIEW 								= "city_trap_info_view";

	/// <summary>
	/// This is the single content of WindowID.CITY_TROOP_NAVIGATION_DIALOG.
	/// </summary>
	public const string CITY_TROOP_NAVIGATION 								= "city_troop_navigation";
		
	public const string SELECT_TROOP_LIST										= "selecttrooplist";

	/// <summary>
	/// The value equals WindowID.MAP_DIALOG, and the map dialog window lists only this content.
	/// </summary>
	public const string MAP_DIALOG											= "map_dialog";
	
	// Search Left Navigation
	public const string SEARCH_MAP											= "search_map";

	/// <summary>
	/// This is the content of the window whose WindowID constant is spelled MAP_GAHTER_INFO.
	/// </summary>
	public const string MAP_GATHER_INFO										= "map_gather_info";

	public const string MAP_RESIZE_INFO										= "map_resize_info";
	
	public const string STORE										= "store";

	public const string PLAYER_ITEM										= "player_item";

	public const string PLAYER_BUFF										= "player_buff";

	/// <summary>
	/// PLAYER_BUFF_SUB is listed after PLAYER_BUFF under the player buff window, and alone under
	/// the player buff sub dialog.
	/// </summary>
	public const string PLAYER_BUFF_SUB									= "player_buff_sub";

	public const string SCOUT_VIEW										= "scout_view";

	/// <summary>
	/// WATCH_TOWER_LIST and WATCH_TOWER_DETAILS are both listed, list first, under
	/// WindowID.WATER_TOWER_DIALOG.
	/// </summary>
	public const string WATCH_TOWER_LIST								= "watch_tower_list";

	public const string WATCH_TOWER_DETAILS								= "watch_tower_details";

	public const string STORE_NAVIGATION								= "store_navigation";

	public const string PLAYERITEM_NAVIGATION							= "playeritem_navigation";

	public const string ITEM_NAVIGATION									= "item_navigation";

	public const string ADD_BOOKMARK										= "add_bookmark";

	public const string CITYRSS_INFO_LIST										= "cityrss_info_list";

	public const string CITYRSS_NAVIGATION										= "cityrss_navigation";

	/// <summary>
	/// The value equals WindowID.ALERT, and that window holds only this content.
	/// </summary>
	public const string ALERT										= "alert";
	
	public const string HOSPITALLISTVIEW_CONTENT = "hospitallistview_content";
	
	//Map_resource_info
	public const string MAP_RESOURCE_INFO = "map_resource_info";
	
	/// <summary>
	/// PLAYER_INFO_VIEW heads a four-entry list, followed by skill navigation and two equipment
	/// contents.
	/// </summary>
	public const string PLAYER_INFO_VIEW 									= "player_info_view";
	public const string QUICK_SHOP													= "quick_shop";

	public const string ATTACKMONSTERVIEW_CONTENT = "attackmonsterview_content";
	public const string BUYITEM_WINDOW_CONTENT = "buyitem_window_content";

	public const string PLAYER_CHANGENAME_CONTENT = "player_changename_content";	
	public const string PLAYER_CHANGEAVATAR_CONTENT = "player_changeavatar_content";

	public const string GETANDUSE_ITEM_CONTENT = "getanduse_item_content";
	public const string SPEEDUP_ITEM_CONTENT = "speedup_item_content";
	
	public const string SKILLTREEVIEWDEVELOP_CONTENT = "skilltreeviewdevelop_content";
	public const string SKILLTREEVIEWMONSTER_CONTENT = "skilltreeviewmonster_content";
	/// <summary>
	/// This content is listed under its own navigation dialog and also as the second entry of the
	/// player info view window.
	/// </summary>
	public const string SKILL_NAVIGATION_CONTENT = "skill_navigation_content";
	public const string SKILLINFO_WINDOW_CONTENT = "skillinfo_window_content";
	public const string SKILL_RESET_SKILLPOINT_CONTENT = "skill_reset_skillpoint_content";
	
	//message_system
	public const string MESSAGE_LIST										= "messagelist";
	
	public const string REPORT_CONTENT										= "reportcontent";
	
	public const string SCOUT_CONTENT										= "scoutcontent";
	
	/// <summary>
	/// The value carries a "_content" suffix that the constant name leaves out, so searches by name
	/// and by value need different text.
	/// </summary>
	public const string SEND_MESSAGE										= "sendmessage_content";																			

	/// <summary>
	/// This heads the nine-entry research board list. It also appears, with the same eight
	/// followers, after the two trap contents in the trap window.
	/// </summary>
	public const string RESEARCHBOARDVIEW_CONTENT = "researchboardview_content";

	public const string RESEARCHRESVIEW_CONTENT 							= "researchresview_content";

	public const string RESEARCHCITYDEVVIEW_CONTENT 							= "researchcitydevview_content";

	public const string RESEARCHMILITARYVIEW_CONTENT 							= "researchmilitaryview_content";

	public const string RESEARCHABILITIESVIEW_CONTENT 							= "researchabilitiesview_content";
	
	public const string RESEARCHINFOVIEW_CONTENT							= "researchinfoview_content";

	public const string RESEARCHCITYDEFVIEW_CONTENT									= "researchcitydefview_content";

	/// <summary>
	/// This is listed under WindowID.RESEARCHMAPFOGVIEW_DIALOG. The window name says MAPFOG and
	/// this one says FOG, so a search by either name alone misses the pairing.
	/// </summary>
	public const string RESEARCHFOGVIEW_CONTENT									= "researchfogview_content";

	public const string PLAYERLEVELUPVIEW_CONTENT						= "playerlevelupview_content";

	public const string DISMISSTROOP_CONTENT									= "dismisstroop_content";
	public const string OBTAIN_CONTENT                                  = "obtain_content";

	public const string DEFENSE_TRAP_CONTENT								= "defense_trap_content";

	public const string TRAP_INFO_CONTENT								= "trap_info_content";

	public const string DURABILITYVIEW_CONTENT									= "durabilityview_content";
	
	//alliance_system
	public const string ALLIANCE_TUTORIAL_CONTENT					= "alliance_tutorial_content";
	
	public const string ALLIANCE_INFO						= "alliance_info";

	public const string ALLIANCE_COMMENT_CONTENT			= "alliance_comment_content";
	
	public const string CREATE_ALLIANCE							= "create_alliance";

	/// <summary>
	/// The value equals WindowID.ALLIANCE_DIALOG. It heads the alliance window's sixteen-entry
	/// list, which the settings window copies in full.
	/// </summary>
	public const string ALLIANCE_DIALOG						= "alliance_dialog";
	
	public const string JOINALLIANCEVIEW_CONTENT							= "joinallianceview_content";
	
	public const string ALLIANCEMEMBERSVIEW_CONTENT							= "alliancemembersview_content";
	
	public const string ALLIANCE_SETTINGS 									= "alliance_settings";
	
	public const string ALLIANCE_INVITES 									= "alliance_invites";

	public const string ALLIANCE_BLOCK_LIST 								= "alliance_block_list";

	public const string ALLIANCE_RANK_PREVIEW 								= "alliance_rank_preview";

	public const string ALLIANCE_HELP_CONTENT 								= "alliance_help_content";

	public const string ALLIANCE_GIFT_CONTENT 								= "alliance_gift_content";
	
	public const string ALLIANCE_STORE_CONTENT							= "alliance_store_content";
	
	public const string ALLIANCE_STORE_LIST_CONTENT							= "alliance_store_list_content";

	public const string ALLIANCE_STORE_HISTORY_CONTENT							= "alliance_store_history_content";

	public const string CHAT_NAVIGATION						= "chat_navigation";

	public const string EMBASSY_CONTENT										= "embassy_content";

	/// <summary>
	/// The value is the same string as WindowID.REINFORCE_CONFIRM, and that window's list holds
	/// only this content.
	/// </summary>
	public const string REINFORCE_CONFIRM										= "reinforce_confirm";

	public const string SELECT_RALLY_TIME 						= "select_rally_time";

	/// <summary>
	/// MARKET_CONTENT is listed under four windows: alliance, join alliance, alliance members and
	/// market.
	/// </summary>
	public const string MARKET_CONTENT										= "market_content";

	public const string ALLIANCEWARVIEW_CONTENT									= "alliancewarview_content";

	public const string ALLIANCEWARRALLYVIEW_CONTENT									= "alliancewarrallyview_content";

	/// <summary>
	/// The value is shared with WindowID.ALLIANCEWARRALLY_CONFIRM. It is listed under that window,
	/// the alliance war view and the alliance window, and through the alliance copy it also appears
	/// under settings.
	/// </summary>
	public const string ALLIANCEWARRALLY_CONFIRM									= "alliancewarrally_confirm";
	
	
	
	//setting
	public const string SETTINGS_CONTENT									= "settings_content";
	
	public const string SETTINGS_OPTIONS_CONTENT							= "settings_options_content";

	public const string SETTINGS_SEARCH_CONTENT								= "settings_search_content";

	public const string SETTINGS_SEARCH_PLAYER_CONTENT								= "settings_search_player_content";

	public const string SETTINGS_SEARCH_ALLIANCE_CONTENT								= "settings_search_alliance_content";

	public const string SETTINGS_RANK										= "settings_rank";
	
	/// <summary>
	/// The value uses camel case ("blockedPlayers") and a word different from the constant name.
	/// Ordinal comparison would not match a lower-case or "blockedusers" spelling.
	/// </summary>
	public const string SETTINGS_BLOCKED_USERS 							= "settings_blockedPlayers";
	
	public const string SETTINGS_NOTIFICATIONS		 						= "settings_notifications";
	
	public const string SETTINGS_ACCOUNT 									= "settings_account";

	public const string SETTINGS_ACCOUNT_SWITCH 									= "settings_account_switch";

	public const string SETTINGS_ACCOUNT_BIND 									= "settings_account_bind";

	public const string SETTINGS_LANGUAGE									= "settings_language";

	public const string WISHING_TREE_CONTENT = "wishing_tree_content";

	public const string WISHING_TREE_DETAIL_CONTENT = "wishing_tree_detail_content";
	
	public const string TASKVIEW_CONTENT = "taskview_content";
	
	public const string VIPVIEW_CONTENT									= "vipview_content";

	public const string ACTIVITY_CONTENT									= "activity_content";

	public const string ACTIVITY_PAYMENT_CONTENT									= "activity_payment_content";

	public const string ACTIVITY_PAYMENT_REWARD_CONTENT									= "activity_payment_reward_content";

	public const string ACTIVITY_PAYMENT_ALLIANCE_CONTENT									= "activity_payment_alliance_content";

	public const string ACTIVITY_LOGIN_CONTENT						= "activity_login_content";

	public const string ACTIVITY_PRE_DETAIL_CONTENT					= "activity_pre_detail_content";

	/// <summary>
	/// The value is "iapview", which does not follow the constant name or the "_content" pattern of
	/// its neighbours.
	/// </summary>
	public const string PAYMENT_CONTENT										= "iapview";

	public const string IAPREWARDVIEW_CONTENT									= "iaprewardview_content";

	//map
	public const string BUILD_FOG_TOWER_CONTENT										= "build_fog_tower_content";
	public const string BUILD_FOG_TOWER_LIST = "build_fog_tower_list";
    /// <summary>
    /// The value has no "_content" suffix. It is the single entry for
    /// WindowID.MAP_TOWER_LIST_DIALOG.
    /// </summary>
    public const string MAP_TOWER_LIST = "map_tower_list";

	public const string EXPLORE_VIEW										= "explore_view";
	
	public const string FTE_MAP_INFO										= "ftemapinfo";

	public const string FTE_MAP_ALERT										= "fte_map_alert";

	//equip
	public const string EQUIP_MATERIALS_CONTENT								= "equip_materials_content";

	public const string EQUIP_DETAIL_CONTENT								= "equip_detail_content";

	public const string EQUIP_MATERIALS_COMBINE_CONTENT						= "equip_materials_combine_content";

	public const string EQUIP_TYPE_BOARD_CONTENT							= "equip_type_board_content";

	public const string EQUIP_TYPE_LIST_CONTENT								= "equip_type_list_content";

	public const string EQUIP_CRAFTING_CONTENT								= "equip_crafting_content";

	/// <summary>
	/// The value is "help_content", while the matching window constant WindowID.HELPER_DIALOG uses
	/// "helper_dialog".
	/// </summary>
	public const string HELPER_CONTENT = "help_content";

	public const string SEVENDAYS_LOGIN_CONTENT								= "sevendays_login_content";

	//Week and Month card
	public const string WEEKMONTHCARDVIEW_CONTENT							= "weekmonthcardview_content";
	
	//Market
	public const string MAP_MARKET_CONTENT									= "map_market_content";
	/// <summary>
	/// The value places "details" after "content" ("map_market_content_details"), unlike the window
	/// id "map_market_details_dialog".
	/// </summary>
	public const string MAP_MARKET_DETAILS									= "map_market_content_details";
	/// <summary>
	/// This is the only content of WindowID.BOOKMARK_DIALOG.
	/// </summary>
	public const string BOOKMARK_NAVIGATION									= "bookmark_navigation";

}
