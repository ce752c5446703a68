/*
 * Holds the numeric message ids the client sends (SendAPI) and receives (ReceiveAPI), plus the
 * static endpoint strings used to reach the servers. The defaults match the "prod" set. SetPort
 * swaps in another environment's hosts, download URLs and ports, then rebuilds GAME_SERVER from
 * them. GAME_SERVER is recomputed only there, so SetPort has to run before anything reads it.
 * LINE_SERVER and LINE_TEST_SERVER come from the GAME_LINE_SERVER environment variable or a local
 * websocket default, and SetPort restores that value rather than building one from LINE_SERVER_IP
 * and LINE_PORT.
 */
using UnityEngine;

/// <summary>
/// Every member is const or static, so code reaches it through the type name and an instance
/// carries no state.
/// </summary>
public sealed class NetAPI {
	public const string PROD_GAME_SERVER_PREFIX = ".play.example";

	/// <summary>
	/// Ids of messages pushed by the server. Several equal SendAPI values, such as the chat ids
	/// 12000 to 12002 and WATER_TOWER_BROADCAST with WATER_TOWER_GET_MARCH_INFO at 13060, so a
	/// number alone does not say which direction a message went.
	/// </summary>
	public struct ReceiveAPI
	{
		public const int COMMON_BROADCAST = 0;
		/// <summary>
		/// The add, delete and update broadcasts for map objects run 15002 to 15004, between the
		/// GETMAP request at 15001 and GETSCENE_INFO at 15005.
		/// </summary>
		public const int ADD_MAP_OBJ_BROADCAST = 15002;
		public const int DELETE_MAP_OBJ_BROADCAST = 15003;
		public const int UPDATE_MAP_OBJ_BROADCAST = 15004;
		public const int WATER_TOWER_BROADCAST = 13060;
		
		public const int OTHER_LOGIN_IN = 11004;

		/// <summary>
		/// Chat push ids run 12000 to 12003; the fourth, CHAT_ALLIANCE_DYN, has no SendAPI constant
		/// of that name.
		/// </summary>
		public const int CHAT_SYSTEM = 12000;
		public const int CHAT_KINGDOM = 12001;
		public const int CHAT_ALLIANCE = 12002;
		public const int CHAT_ALLIANCE_DYN = 12003;
	}
	
	/// <summary>
	/// Request ids grouped by feature in numeric blocks: 10000 for the line server, 11000s for
	/// connection, 12000s for chat, 13000s for game features, 14000s for rank, 15000s for the map
	/// and 16000s for alliances. Values inside a block are not always in order, so check existing
	/// values before adding one.
	/// </summary>
	public struct SendAPI
	{
		//-----------------------Connection------------------
		public const int VERIFY_LINE_SERVER           = 10000;
		public const int VERIFY_GAME_SERVER           = 11000;
		public const int CHECK_PLAYER                 = 11001;
		public const int START_GAME                   = 11002;
		public const int GET_SERVER_LIST              = 11006;
		public const int GET_OTHER_MAP_DATA           = 11007;
		//-----------------------Chat------------------
		public const int CHAT_SYSTEM                  = 12000;
		public const int CHAT_KINGDOM                 = 12001;
		public const int CHAT_ALLIANCE                = 12002;
		public const int CHAT_HISTORY                 = 12010;
		public const int REQUEST_TRANSLATION          = 12100;

		//-----------------------GAME------------------
		public const int REQUEST_VERSION              = 13000;
		public const int INIT_PLAYER_INFO             = 13001;
		public const int INIT_CITY_INFO               = 13002;//init buildingVo of city
		public const int INIT_BUILDING_INFO           = 13003;
		public const int INIT_TROOPS_INFO             = 13004;
		public const int INIT_JOB_INFO                = 13006;
		public const int INIT_PLAYER_ITEM             = 13008;
		public const int UNLOCK_SLOT                  = 13085;
		
		//building
		public const int BUILDING_CONSTRUCT           = 13011;
		public const int BUILDING_LEVELUP             = 13012;
		public const int BUILDING_DESTRUCT            = 13013;
		public const int BUILDING_CANCEL_JOB          = 13014;
		public const int BUILDING_COLLECT_RESOURCE    = 13015;
		public const int BUILDING_INSTANT_CONSTRUCT   = 13016;
		
		//train
		public const int TROOP_TRAIN                  = 13021;
		public const int TROOP_INSTANT_TRAIN          = 13022;
		public const int TROOP_CANCEL_JOB             = 13023;
		public const int TROOP_TRAIN_COLLECT          = 13024;
		//troops
		public const int DISMISS_TROOP_INCITY         = 13025;
		
		//march
		public const int CREATE_MARCH                 = 13031;
		public const int MARCH_CALL_BACK              = 13032;
		public const int GET_REINFORCE_MARCH_LIST     = 13033;
		public const int CITY_HALLOFWAR_MARCH_LIST    = 13035;
		public const int WAR_RALLY_UNLOCK_SLOT        = 13036;
		public const int RALLY_TROOP_INFO             = 13037;
		
		//equipment
		public const int EQUIPMENT_ON_LIST            = 13620;
		public const int EQUIPMENT_LIST               = 13621;
		public const int EQUIPMENT_COMBINE            = 13622;
		public const int EQUIPMENT_COMBINE_IMMEDIATELY= 13623;
		public const int CANCEL_EQUIPMENT_COMBINE_JOB = 13624;
		public const int EQUIPMENT_DECOMPOSE          = 13625;
		public const int EQUIP_ITEM                   = 13626;
		public const int UNEQUIP_ITEM                 = 13627;
		public const int MATERIAL_COMBINE             = 13628;
		public const int UNLOCK_EQUIPMENT_SLOT        = 13629;
		public const int EQUIPMENT_COLLECT            = 13630;
		
		//Chest
		public const int GET_LOGIN_CHEST_LIST         = 13310;
		public const int OPEN_LOGIN_CHEST             = 13311;
		public const int UNLOCK_LOGIN_CHEST           = 13312;
		public const int GET_CHEST_REWARDS            = 13313;
		//Item
		public const int ITEM_BUY                     = 13040;
		public const int ITEM_USE                     = 13041;
		public const int ITEM_BUY_AND_USE             = 13042;
		//job
		public const int JOB_SPEEDUP_BY_ITEM          = 13050;
		public const int JOB_SPEEDUP_BY_GEMS          = 13051;
		
		public const int INIT_PLAYER_BUFF             = 13090;
		
		//hospital
		public const int HOSPITAL_INIT                = 13070;
		public const int HOSPITAL_START_CURE          = 13071;
		public const int HOSPITAL_COLLECT             = 13073;
		public const int HOSPITAL_INSTANT_CURE        = 13074;
		public const int HOSPITAL_DISMISS_TROOPS      = 13072;
		public const int DISMISS_TROOP_WOUNDED        = 13072;
		
		//weterTower
		public const int WATER_TOWER_GET_MARCH_INFO   = 13060;
		
		//relocate
		public const int RELOCATE_CITY                = 13080;
		public const int RELOCATE_CITY_RANDOM         = 13081;
		public const int ZPROTO_CITY_RECOVER_DEFENCE  = 13082;
		public const int FILL_UP_DURABILITY           = 13083;
		public const int FILL_UP_DEFENSE              = 13084;
		
		//player
		public const int PLAYER_CHANGE_NAME           = 13100;
		public const int PLAYER_CHANGE_AVATAR         = 13101;
		public const int OTHER_PLAYER_INFO            = 13102;
		public const int ALLIANCE_SEARCH_PLAYER       = 13103;
		public const int ALLIANCE_RALLY_CLEAR_UI_NOTIFY = 13104;
		public const int REQUEST_WISH                 = 13105;
		public const int GET_WISH_INFO                = 13106;
		
		//tech
		public const int INIT_PLAYER_SKILL            = 13110;
		public const int LEVELUP_PLAYER_SKILL         = 13111;
		public const int RESET_PLAYER_SKILL           = 13112;
		
		//Research
		public const int RESEARCH_INIT                = 13120;
		public const int RESEARCH_STUDY               = 13121;
		public const int RESEARCH_INSTANT_STUDY       = 13122;
		public const int RESEARCH_CANCEL              = 13123;
		
		//Mail
		public const int ZPROTO_MESSAGE_GET_MESSAGE_BY_ID         = 13135;
		public const int REQUEST_MESSAGE_MAX_ID       = 13130;
		public const int REQUEST_MESSAGE              = 13131;
		public const int SEND_MESSAGE                 = 13132;
		public const int ALLIANCE_SEND_MESSAGE        = 13133;
		public const int MESSAGE_COLLECT_REWARD       = 13134;

		//Blacklist
		public const int ADD_BLACK_LIST               = 13140;
		public const int GET_BLACK_LIST               = 13141;
		public const int DELETE_BLACK_LIST            = 13142;
		public const int GET_ALLIANCE_BLACK_LIST      = 13145;
		
		//Task
		public const int GET_TASK_LIST                = 13151;
		public const int ACCEPT_TASK                  = 13152;
		public const int REQUEST_CHECK_MARKET         = 13160;
		
		//Activity
		public const int GET_ACTIVITY_LIST            = 13300;
		public const int GET_ACTIVITY_GDS             = 13301;
		public const int GET_ACTIVITY_LOG             = 13302;
		public const int GET_ACTIVITY_LEVEL_LIST      = 13601;
		public const int GET_ACTIVITY_LEVEL_REWARD    = 13602;
		
		public const int GET_SEVENDAYS_LIST           = 13800;
		public const int CLAIM_SEVENDAYS_ITEM         = 13801;

		//Merchant
		public const int MERCHANT_SALE_LIST           = 13700;
		public const int MERCHANT_EXCHANGE_ITEM       = 13701;
		
		//bookmark
		public const int GET_BOOKMARK_LIST            = 13403;
		public const int SAVE_BOOKMARK_INFO           = 13404;
		public const int UPDATE_BOOKMARK_INFO         = 13405;
		public const int DELETE_BOOKMARK_INFO         = 13406;
		
		//Rank
		public const int GET_RANK_LIST                = 14001;
		
		//Map
		public const int GETMAP                       = 15001;
		public const int GETSCENE_INFO                = 15005;
		public const int GET_SCENE_WORLD_STATE        = 15006;
		
		//Alliance Comment
		public const int ALLIANCE_COMMENT_GET_LIST    = 16040;
		public const int ALLIANCE_ADD_COMMENT         = 16041;
		public const int ALLIANCE_CHANGE_COMMENT      = 16042;
		
		//Alliance
		public const int ALLIANCE_RECOMMENT_LIST      = 16001;
		public const int ALLIANCE_GET_INFO            = 16002;
		public const int ALLIANCE_CREATE              = 16003;
		public const int ALLIANCE_CHANGE_NAME         = 16004;
		public const int ALLIANCE_CHANGE_TAG          = 16005;
		public const int ALLIANCE_CHANGE_ICON         = 16006;
		public const int ALLIANCE_CHANGE_STATUS       = 16007;
		public const int ALLIANCE_CHANGE_DESC         = 16008;
		public const int ALLIANCE_CHANGE_LAN          = 16009;
		public const int ALLIANCE_MEMBER_LIST         = 16010;
		public const int ALLIANCE_MEMBER_KICK         = 16011;
		public const int ALLIANCE_MEMBER_PROMOTE      = 16012;
		public const int ALLIANCE_MEMBER_DEMOTE       = 16013;
		public const int ALLIANCE_EXIT                = 16014;
		public const int ALLIANCE_TRANSFER_LEADERSHIP = 16015;
		public const int ALLIANCE_MEMBER_LIST_MAP_POS = 16016;
		public const int ALLIANCE_INVITE              = 16030;
		public const int ALLIANCE_INVITE_REPLY        = 16031;
		public const int ALLIANCE_CHANGE_NOTICE       = 16050;

		/// <summary>
		/// Declared out of value order: the application list is 16020 and the join request 16021.
		/// </summary>
		public const int ALLIANCE_APPLY_JOIN          = 16021;
		public const int ALLIANCE_APPLY_LIST          = 16020;
		public const int ALLIANCE_APPLY_REPLY         = 16022;
		public const int ALLIANCE_PLAYER_APPLIED_LIST = 16023;
		public const int ALLIANCE_PLAYER_CANCEL_APPLY = 16024;

		//==================================//
		public const int GET_ALLIANCE_TIP_LIST        = 16071;
		public const int GET_ALLIANCE_TIP_TYPE        = 16072;
		public const int GET_REINFORCE_CAPACITY       = 13034;
		/// <summary>
		/// FTECommand sends SAVE_FTE_COMPLETE when the tutorial ends or is skipped, and
		/// RETRIEVE_NEAREST_OUTPOST_POSITION, at 13010 just below the building block, to place the
		/// outpost highlight.
		/// </summary>
		public const int SAVE_FTE_COMPLETE            = 13107;
		public const int SAVE_FTE_STEP                = 13108;
		public const int RETRIEVE_NEAREST_OUTPOST_POSITION = 13010;
		
		//help related
		public const int ALLIANCE_HELP_MEMBERS        = 16062;
		public const int ALLIANCE_REQUEST_HELP        = 16063;
		public const int ALLIANCE_HELP_ALL            = 16065;
		public const int ALLIANCE_HELP_LIST           = 16064;
		
		//alliance shop
		public const int ALLIANCE_SHOP_LIST           = 16080;
		public const int ALLIANCE_SHOP_BUY            = 16081;
		public const int ALLIANCE_CATALOG_BUY         = 16082;
		public const int ALLIANCE_SHOP_POINT_LIST     = 16083;
		public const int ALLIANCE_SHOP_BUY_HISTORY    = 16084;

		//alliance quest
		public const int ALLIANCE_QUEST_GET_LIST      = 16090;
		public const int ALLIANCE_QUEST_BEGIN_QUEST   = 16091;
		public const int ALLIANCE_QUEST_ACCEPT_QUEST  = 16092;
		public const int ALLIANCE_QUEST_REFRESH_LIST  = 16093;
		

		//alliance gift

		public const int GET_ALLIANCE_GIFT_LIST       = 16100;
		public const int OPEN_ALLIANCE_GIFT           = 16101;
		public const int CLEAR_ALLIANCE_GIFT          = 16102;
		public const int CLEAR_ALL_ALLIANCE_GIFT      = 16103;
		public const int GET_ALLIANCE_LEADER_POS      = 16105;
		
		public const int SEARCH_PLAYER                = 13103;
		
		//VIP
		public const int VIP_GET_STATUS               = 13170;
		public const int VIP_START                    = 13171;
		public const int VIP_POINT_BUY                = 13172;
		
		//iap
		public const int VALIDATE_PAYMENT_RECEIPT     = 13200;
		public const int IAP_LIST                     = 13201;
		public const int DRAW_GOLD_BY_CARD			 = 13202;
		//chatroom
		public const int SNS_ARNS                     = 13180;

		//visible/invisible cell
		public const int GET_PLAYER_MAP_VIEWS		 = 13402;
		public const int EXPLORE_MAP_FOG			 = 13401;
		
		//social login

		public const int BIND_GAME_CENTER             = 13501;
		public const int GET_GC_OTHER_USER            = 13502;
		
		public const int GET_ACCOUNT_USER             = 13503;
		
		public const int BIND_FACEBOOK                = 13504;
		public const int GET_FB_OTHER_USER            = 13505;
		public const int BIND_GOOGLE                  = 13506;
		public const int GET_GP_OTHER_USER            = 13507;
		public const int START_NEW_GAME               = 13508;
		public const int UNBIND_ACCOUNT               = 13509;
	}

	/// <summary>
	/// These defaults equal what the "prod" case of SetPort assigns, so a client that never calls
	/// SetPort uses the prod set.
	/// </summary>
	public static string LINE_SERVER_IP = "play.example";
	public static string GAME_SERVER_IP = "play.example";
	public static string GDS_SERVER = "http://203.0.113.20/Download/";
	public static string VERSION_SERVER = "http://203.0.113.20/AssetDownload/";
	public static string BUNDLE_SERVER = "http://203.0.113.20/AssetDownload/";
	/// <summary>
	/// No SetPort case changes UPGRADE_SERVER.
	/// </summary>
	public static string UPGRADE_SERVER = string.Empty;


	/// <summary>
	/// Ports are kept as strings and pasted into the websocket URLs unchanged.
	/// </summary>
	public static string LINE_PORT = "8800";
	public static string GAME_PORT = "8801";
	// The line server the client uses: env GAME_LINE_SERVER, else the stand-in on this machine.
	public static string LINE_SERVER_SETTING = System.Environment.GetEnvironmentVariable("GAME_LINE_SERVER") ?? "ws://127.0.0.1:8800/websocket";
	/// <summary>
	/// Both read LINE_SERVER_SETTING, declared just above. C# runs static initializers in textual
	/// order, so moving these above it would leave them null.
	/// </summary>
	public static string LINE_TEST_SERVER = LINE_SERVER_SETTING;
	public static string LINE_SERVER = LINE_SERVER_SETTING;
	public static string GAME_SERVER = "ws://" + GAME_SERVER_IP + ":" + GAME_PORT +"/websocket";
	/// <summary>
	/// Empty; all state lives in the static fields.
	/// </summary>
	public NetAPI() {
	}

	/// <summary>
	/// Matches "dev", "beta", "stage" or "prod" exactly and case-sensitively. Any other value, null
	/// included, matches no case and keeps the current hosts and ports, but the URL assignments
	/// after the switch still run.
	/// </summary>
	public static void SetPort(string port) {
		switch (port) {
			case "dev": {
				LINE_SERVER_IP = "203.0.113.10";
				GAME_SERVER_IP = "203.0.113.10";
				GDS_SERVER     = "http://203.0.113.10/Download/";
				VERSION_SERVER = "http://203.0.113.10/Download/";
				BUNDLE_SERVER  = "http://203.0.113.10/Download/";
				
				LINE_PORT      = "8800";
				GAME_PORT      = "8801";
				break;
			}
			// Beta uses the same hosts as dev, but with ports 18800 and 18801 and its own GDS URL.
			case "beta": {
				LINE_SERVER_IP = "203.0.113.10";
				GAME_SERVER_IP = "203.0.113.10";
                GDS_SERVER     = "http://203.0.113.10:81/Download/";
				VERSION_SERVER = "http://203.0.113.10/Download/";
				BUNDLE_SERVER  = "http://203.0.113.10/Download/";
				
				LINE_PORT      = "18800";
				GAME_PORT      = "18801";
				break;
			}
			// Stage differs from prod only in the two host names.
			case "stage": {
				LINE_SERVER_IP = "stage-play.example";
				GAME_SERVER_IP = "stage-play.example";
				GDS_SERVER     = "http://203.0.113.20/Download/";
				VERSION_SERVER = "http://203.0.113.20/AssetDownload/";
				BUNDLE_SERVER  = "http://203.0.113.20/AssetDownload/";
				
				LINE_PORT      = "8800";
				GAME_PORT      = "8801";
				break;
			}
			// Restores the startup defaults, so SetPort("prod") undoes an earlier switch to
			// another environment.
			case "prod":
				{
					LINE_SERVER_IP = "play.example";
					GAME_SERVER_IP = "play.example";
					GDS_SERVER     = "http://203.0.113.20/Download/";
					VERSION_SERVER = "http://203.0.113.20/AssetDownload/";
					BUNDLE_SERVER  = "http://203.0.113.20/AssetDownload/";
					
					LINE_PORT      = "8800";
					GAME_PORT      = "8801";
					break;
				}
		}
		
		// The line server is reset to LINE_SERVER_SETTING whatever case ran, so it does not follow
		// the chosen environment; only GAME_SERVER is rebuilt from the new host and port.
		LINE_TEST_SERVER = LINE_SERVER_SETTING;
		LINE_SERVER = LINE_SERVER_SETTING;
		GAME_SERVER = "ws://" + GAME_SERVER_IP + ":" + GAME_PORT +"/websocket";
	}
}
