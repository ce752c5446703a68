/*
 * Maps menu and status icon roles to icon-name strings. Several roles share one name, so changing
 * a shared value changes every role that uses it, and fields with equal values cannot be told
 * apart at runtime. Being const, each value is inlined into compiled callers.
 */
using SELSAVIO.MVC;

public class MenuItemIcoConstants
{
	public const string DESTORY = "ico_demolish";
	public const string BUILDING_INFO = "ico_building_info";
	public const string CANCEL = "ico_cancel";
	public const string ICO_GOLD = "ico_gold";
	public const string UPGRADE = "ico_upgrade";
	/// <summary>
	/// Same value as HELP and MOVE_WORLD below.
	/// </summary>
	public const string CITY_RSS = "redcicle";
	public const string BUFF = "ico_buff";
	public const string WATCH = "ico_watchtower";
	public const string TRAIN = "ico_train";
	/// <summary>
	/// Same value as TROOP_INFO further down.
	/// </summary>
	public const string CITY_TROOP_INFO = "ico_troop_info";
	public const string RESEARCH = "ico_research";
	public const string HEAL = "ico_hospital";
	/// <summary>
	/// These four MENU names differ from the plain FOOD, WOOD, STONE and ORE collect names below,
	/// so the two sets can use separate icons.
	/// </summary>
	public const string FOOD_MENU_COLLECT = "ico_menu_food";
	public const string WOOD_MENU_COLLECT = "ico_menu_wood";
	public const string STONE_MENU_COLLECT = "ico_menu_stone";
	public const string ORE_MENU_COLLECT = "ico_menu_ore";
	public const string FOOD_COLLECT = "ico_food";
	public const string WOOD_COLLECT = "ico_wood";
	public const string STONE_COLLECT = "ico_stone";
	public const string ORE_COLLECT = "ico_ore";
	public const string TROOP_INFO = "ico_troop_info";
	public const string MARCH_SPEED_UP = "ico_marchspeed";
	public const string RECALL = "ico_recall";
	/// <summary>
	/// The bookmark variants share the ico_bookmark stem, each with a distinct suffix.
	/// </summary>
	public const string BOOKMARK = "ico_bookmark";
	public const string BOOKMARK_FAV = "ico_bookmark_fav";
	public const string BOOKMARK_FRI = "ico_bookmark_fri";
	public const string BOOKMARK_ENE = "ico_bookmark_ene";
	public const string TILE_DETAILS = "ico_tile_details";
	public const string TROOP_BACK = "ico_troopback";
	public const string USER_INFO = "ico_lord_info";
	public const string SPY = "ico_scout";
	public const string ATTACK = "ico_attack";
	public const string TELEPORT = "ico_relocatecity";
	public const string OCCUPY = "ico_occpy";
	public const string ENTER_CITY = "ico_goto_city2";
	public const string DEFENSE = "ico_defense";
	public const string DURABILITY = "ico_durability";
	public const string ONFIRE = "ico_onfire";
	public const string MAIL_TO = "ico_mail";
	/// <summary>
	/// Same value as RESOURCE_HELP.
	/// </summary>
	public const string MARKET = "ico_resourcehelp";
	public const string HELP = "redcicle";
	/// <summary>
	/// Same value as VIEW_REINFORCE.
	/// </summary>
	public const string REINFORCE = "ico_reinforce";
	public const string RESOURCE_HELP = "ico_resourcehelp";
	public const string VIEW_REINFORCE = "ico_reinforce";
	/// <summary>
	/// Same value as DECLARE_WAR.
	/// </summary>
	public const string RALLY = "ico_declare_war";
	public const string DECLARE_WAR = "ico_declare_war";
	public const string SPEED_UP = "ico_speedup";
	/// <summary>
	/// The MARCH_ names are distinct from similar roles elsewhere; MARCH_REINFORCE, for instance,
	/// differs from REINFORCE.
	/// </summary>
	public const string MARCH_GATHERING = "ico_march_gathering";
	public const string MARCH_RALLYSIDE = "ico_march_rallyside";
	public const string MARCH_REINFORCE = "ico_march_reinforce";
	public const string MARCH_RESIDE = "ico_march_reside";
	public const string MARCH_MARCHING = "ico_marching";
	public const string MOVE_WORLD = "redcicle";
	public const string MAP_EXPLORE = "ico_mapexploer";
	public const string MAP_TOWER = "ico_maptower";
	public const string CRAFT = "ico_forge";
	public const string STORAGE_BOX = "ico_storagebox";
	public const string SEVEN_DAYS = "ico_sevendays";
	public const string MONTH_CARD = "ico_monthcard";
	public const string REQUEST_GIFT = "ico_request_gift";
}
