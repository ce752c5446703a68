/// <summary>
/// Holds the string constants that name windows. WindowMapping uses each mapped one as a dictionary
/// key whose value is the ordered list of ContentID strings that window holds. The dictionary's
/// default string comparer is ordinal and case-sensitive, so "buildingInfo" here and "buildinginfo"
/// in ContentID are different keys. Every value used as a key must be unique, because
/// Dictionary.Add throws on a repeated key inside WindowMapping's static constructor. Some
/// constants, such as CIRCLE_MENU and RANK_DIALOG, get no entry in that table.
/// </summary>
public class WindowID
{
	public const string CREATE_BUILDING										= "createBuilding";
	
	public const string UPGRADE_BUILDING									= "upgradeBuilding";
	
	/// <summary>
	/// CIRCLE_MENU has no entry in WindowMapping.windows. Reading it through the indexer throws
	/// KeyNotFoundException, while TryGetValue or ContainsKey returns false.
	/// </summary>
	public const string CIRCLE_MENU	  										= "circle_menu";
	
	public const string BUILDING_INFO	  									= "buildingInfo";

	/// <summary>
	/// The value is identical to ContentID.BUILDING_INFO_DETAILS. This window's list holds only
	/// that one content.
	/// </summary>
	public const string BUILDING_INFO_DETAILS = "buildinginfodetails";
	
	public const string TRAIN_TROOPS	  									= "trainTroops";

	public const string MAP_DIALOG 											= "map_dialog";

	public const string SELECT_TROOPS	  									= "selecttroops";
	
	public const string SEARCH_MAP_DIALOG	  								= "searchmapdialog";

	/// <summary>
	/// The constant is spelled GAHTER as it stands, and it maps to ContentID.MAP_GATHER_INFO.
	/// </summary>
	public const string MAP_GAHTER_INFO	  									= "mapgatherinfo";

	public const string MAP_RESIZE_INFO	  									= "mapresizeinfo";
	
	public const string STORE_DIALOG	  									= "storedialog";

	public const string PLAYER_ITEM_DIALOG	  									= "playeritemdialog";

	public const string PLAYER_BUFF_DIALOG		  									= "playerbuffdialog";

	public const string PLAYER_BUFF_SUB_DIALOG		  									= "playerbuffsubdialog";

	public const string SCOUT_VIEW_DIALOG	  									= "scoutviewdialog";

	/// <summary>
	/// This window maps to the two watch tower contents, list first, then details.
	/// </summary>
	public const string WATER_TOWER_DIALOG		  									= "water_tower_dialog";

	public const string STORE_NAVIGATION_DIALOG								= "storenavigationdialog";

	public const string PLAYERITEM_NAVIGATION_DIALOG						= "playeritemnavigationdialog";

	public const string ITEM_NAVIGATION_DIALOG								= "itemnavigationdialog";

	public const string ADD_BOOK_MARK_DIALOG 										= "add_book_mark_dialog";

	public const string CITY_TROOP_INFO_VIEW_DIALOG							= "city_troopinfoview_dialog";

	public const string CITY_TRAP_INFO_VIEW_DIALOG							= "city_trapinfoview_dialog";

	public const string CITY_TROOP_NAVIGATION_DIALOG										= "city_troopnavigationdialog";
	
	public const string CITYRSS_INFO_DIALOG											= "cityrssinfodialog";

	public const string CITYRSS_NAVIGATION_DIALOG											= "cityrssnavigationdialog";

	/// <summary>
	/// ALERT and MAP_RESOURCE_INFO below share their exact values with the ContentID constants of
	/// the same names. Each of them maps to that one content.
	/// </summary>
	public const string ALERT											= "alert";
	
	public const string HOSPITALLISTVIEW_DIALOG = "hospitallistview_dialog";
	//Map_resource_info
	public const string MAP_RESOURCE_INFO = "map_resource_info";
	
	public const string FTE_MAP_ALERT_DIALOG										= "fte_map_alert_dialog";

	public const string PLAYER_INFO_VIEW_DIALOG								= "playerinfoview_dialog";

	public const string QUICK_SHOP_DIALOG											= "quick_shop_dialog";


	public const string ATTACKMONSTERVIEW_DIALOG = "attackmonsterview_dialog";
	public const string BUYITEM_WINDOW_DIALOG = "buyitem_window_dialog";

	public const string PLAYER_CHANGENAME_DIALOG = "player_changename_dialog";
	public const string PLAYER_CHANGEAVATAR_DIALOG = "player_changeavatar_dialog";
	
	public const string GETANDUSE_ITEM_DIALOG = "getanduse_item_dialog";
	public const string SPEEDUP_ITEM_DIALOG = "speedup_item_dialog";
	
	public const string SKILLTREEVIEWDEVELOP_DIALOG = "skilltreeviewdevelop_dialog";
	public const string SKILLTREEVIEWMONSTER_DIALOG = "skilltreeviewmonster_dialog"; 
	public const string SKILL_NAVIGATION_DIALOG = "skill_navigation_dialog";
	public const string SKILLINFO_WINDOW_DIALOG = "skillinfo_window_dialog";  
	public const string SKILL_RESET_SKILLPOINT_DIALOG = "skill_reset_skillpoint_dialog";	

	//message_system
	public const string MESSAGE_DIALOG										= "messagedialog";
	
	public const string REPORT_DIALOG										= "reportdialog";
	
	public const string SCOUT_DIALOG										= "scoutdialog";

	public const string RESEARCHBOARDVIEW_DIALOG										= "researchboardview_dialog";
	
	public const string RESEARCHRESVIEW_DIALOG										= "researchresview_dialog";

	public const string RESEARCHCITYDEVVIEW_DIALOG										= "researchcitydevview_dialog";

	public const string RESEARCHMILITARYVIEW_DIALOG										= "researchmilitaryview_dialog";

	public const string RESEARCHABILITIESVIEW_DIALOG										= "researchabilitiesview_dialog";

	/// <summary>
	/// This window's list is fog view, info view and building info details, in that order.
	/// </summary>
	public const string RESEARCHMAPFOGVIEW_DIALOG										= "researchmapfogview_dialog";

	public const string RESEARCHINFOVIEW_DIALOG										= "researchinfoview_dialog";

	public const string RESEARCHCITYDEFVIEW_DIALOG										= "researchcitydefview_dialog";

	public const string PLAYERLEVELUPVIEW_DIALOG										= "playerlevelupview_dialog";

	public const string DISMISSTROOP_DIALOG									= "dismisstroop_dialog";
	public const string OBTAIN_DIALOG                                  = "obtain_dialog";

	/// <summary>
	/// TRAP_DIALOG has the longest list in the table, eleven entries: two trap contents followed by
	/// the nine research board contents.
	/// </summary>
	public const string TRAP_DIALOG										= "trap_dialog";

	public const string DURABILITYVIEW_DIALOG										= "durabilityview_dialog";

	//alliance_system
	public const string ALLIANCE_TUTORIAL_DIALOG							= "alliance_tutorial_dialog";

	public const string CREATE_ALLIANCE_DIALOG							= "create_alliance_dialog";

	/// <summary>
	/// The alliance entry must be added before the settings entry, because the settings list is
	/// built by reading this key from the dictionary.
	/// </summary>
	public const string ALLIANCE_DIALOG										= "alliance_dialog";
	
	public const string JOINALLIANCEVIEW_DIALOG										= "joinallianceview_dialog"; 
	
	public const string ALLIANCEMEMBERSVIEW_DIALOG										= "alliancemembersview_dialog"; 
	
	/// <summary>
	/// This window holds only ALLIANCE_HELP_CONTENT, which is also the twelfth entry of the
	/// alliance window's list.
	/// </summary>
	public const string ALLIANCE_HELP_LIST									= "alliance_help_list";
	
	public const string CHAT_NAVIGATION_DIALOG								= "chat_navigation_dialog";

	public const string EMBASSY_DIALOG	  									= "embassy_dialog";

	/// <summary>
	/// The value matches ContentID.REINFORCE_CONFIRM exactly.
	/// </summary>
	public const string REINFORCE_CONFIRM										= "reinforce_confirm";

	public const string MARKET_DIALOG										= "market_dialog";

	public const string ALLIANCEWARVIEW_DIALOG									= "alliancewarview_dialog";

	public const string ALLIANCEWARRALLYVIEW_DIALOG									= "alliancewarrallyview_dialog";

	/// <summary>
	/// The value matches ContentID.ALLIANCEWARRALLY_CONFIRM exactly.
	/// </summary>
	public const string ALLIANCEWARRALLY_CONFIRM										= "alliancewarrally_confirm";
	
	/// <summary>
	/// The constant name is spelled with three Ts. It maps to the twenty-six-entry settings list.
	/// </summary>
	public const string SETTTINGS_DIALOG													= "settings_dialog"; 

	public const string WISHING_TREE_DIALOG = "wishing_tree_dialog";

	public const string TASKVIEW_DIALOG = "taskview_dialog";

	/// <summary>
	/// RANK_DIALOG gets no entry in WindowMapping.windows. The rank content ContentID.SETTINGS_RANK
	/// is reached through the settings window's list.
	/// </summary>
	public const string RANK_DIALOG = "rank_dialog";
	
	public const string VIPVIEW_DIALOG = "vipview_dialog"; 

	public const string ACTIVITY_DIALOG = "activity_dialog"; 

	public const string ACTIVITY_LOGIN_DIALOG = "activity_login_dialog"; 

	/// <summary>
	/// The value is camel case ("paymentDialog"), unlike the snake-case values around it. Lookups
	/// must match that case exactly.
	/// </summary>
	public const string PAYMENT_DIALOG = "paymentDialog"; 

	public const string IAPREWARDVIEW_DIALOG = "iaprewardview_dialog"; 

	public const string BUILD_FOG_TOWER_DIALOG										= "build_fog_tower_dialog";

	public const string BUILD_FOG_TOWER_LIST_DIALOG										= "build_fog_tower_list_dialog";

	/// <summary>
	/// The value mixes cases ("towerList"), so it differs from a lower-case spelling under ordinal
	/// comparison.
	/// </summary>
	public const string MAP_TOWER_LIST_DIALOG										= "map_towerList_dialog";

	public const string EXPLORE_VIEW_DIALOG										= "exploreviewdialog";
	
	public const string FTE_MAP_INFO_DIALOG										= "ftemapinfodialog";

	//quick window
	public const string QUICK_WINDOW										= "quick_window";
	
	//top window
	public const string TOP_WINDOW											= "top_window";

	//res quickget
	public const string RES_QUICKGET_WINDOW									= "res_quickget_window";

	//player levelup
	public const string PLAYER_LEVELUP_WINDOW 									= "player_levelup_window";

	//equip
	public const string EQUIP_MATERIALS_DIALOG								= "equip_materials_dialog";

	public const string EQUIP_TYPE_BOARD_DIALOG								= "equip_type_board_dialog";

	public const string EQUIP_TYPE_LIST_DIALOG								= "equip_type_list_dialog";

	public const string EQUIP_CRAFTING_DIALOG								= "equip_crafting_dialog";

	/// <summary>
	/// This window maps to the single EQUIP_DETAIL_CONTENT.
	/// </summary>
	public const string EQUIP_DETAIL_DIALOG									= "equip_detail_dialog";

	public const string HELPER_DIALOG = "helper_dialog";

	//sevendays login
	public const string SEVENDAYS_LOGIN_DIALOG										= "sevendays_login_dialog";

	//Week and Month card
	public const string WEEKMONTHCARDVIEW_DIALOG									= "weekmonthcardview_dialog";

	//Market
	public const string MAP_MARKET_DIALOG										= "map_market_dialog";
	/// <summary>
	/// The value is "map_market_details_dialog", while its content value is
	/// "map_market_content_details", with the words in a different order.
	/// </summary>
	public const string MAP_MARKET_DETAILS_DIALOG								= "map_market_details_dialog";
	public const string BOOKMARK_DIALOG										= "bookmark_dialog";
}
