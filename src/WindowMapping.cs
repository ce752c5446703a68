/*
 * Builds one static lookup table from window identifier strings to the ordered list of content
 * identifier strings each window hosts. The keys are WindowID constants and the entries are
 * ContentID constants. The runtime runs the static constructor once, before the first access to
 * windows, so callers see the table already filled. Several contents appear under more than one
 * key. The settings entry is assembled from its own ids plus a copy of the alliance entry, which
 * fixes the order of those two Add calls. Window ids with no Add call here have no entry at all.
 */
using UnityEngine;
using System.Collections.Generic;


	public class WindowMapping
	{
		/// <summary>
		/// The field is public, static and not readonly, so any code can replace the dictionary or
		/// change a window's list, and every reader sees the change. The indexer returns the stored
		/// list itself, not a copy.
		/// </summary>
		public static Dictionary<string, List<string>> windows = new Dictionary<string, List<string>>();
		/// <summary>
		/// If any Add here throws on a repeated key, or the indexer read below finds no alliance
		/// entry, the type fails to initialise. Every later access to WindowMapping then throws
		/// TypeInitializationException.
		/// </summary>
		static WindowMapping ()
		{
		
		//new UI package
		windows.Add (WindowID.CREATE_BUILDING, new List<string>{ContentID.BUILDING_LIST, ContentID.BUILDING_DETAIL, ContentID.BUILDING_INFO});
		
		// The building info window holds two entries, info first and then details. Details also
		// has a window of its own below.
		windows.Add (WindowID.BUILDING_INFO, new List<string>{ContentID.BUILDING_INFO, ContentID.BUILDING_INFO_DETAILS});

		// Upgrade reuses only BUILDING_DETAIL, the middle entry of the create-building list.
		windows.Add (WindowID.UPGRADE_BUILDING, new List<string>{ContentID.BUILDING_DETAIL});
		
		windows.Add (WindowID.BUILDING_INFO_DETAILS, new List<string>{ContentID.BUILDING_INFO_DETAILS});
		
		// The three troop contents appear only here.
		windows.Add (WindowID.TRAIN_TROOPS, new List<string>{ContentID.TROOP_LIST, ContentID.TROOP_DETAIL, ContentID.TROOP_INFO});
		
		windows.Add(WindowID.MAP_DIALOG, new List<string>{ContentID.MAP_DIALOG});
		
		windows.Add(WindowID.SELECT_TROOPS, new List<string>{ContentID.SELECT_TROOP_LIST});
		
		windows.Add(WindowID.SEARCH_MAP_DIALOG, new List<string>{ContentID.SEARCH_MAP});

		windows.Add(WindowID.MAP_GAHTER_INFO, new List<string>{ContentID.MAP_GATHER_INFO});	

		windows.Add(WindowID.MAP_RESIZE_INFO, new List<string>{ContentID.MAP_RESIZE_INFO});	

		windows.Add(WindowID.STORE_DIALOG, new List<string>{ContentID.STORE});	

		windows.Add(WindowID.PLAYER_ITEM_DIALOG, new List<string>{ContentID.PLAYER_ITEM});	

		windows.Add (WindowID.SCOUT_VIEW_DIALOG, new List<string>{ContentID.SCOUT_VIEW});	
			
		// This key uses the WATER_TOWER_DIALOG name but lists the two watch tower contents.
		windows.Add (WindowID.WATER_TOWER_DIALOG, new List<string>{ContentID.WATCH_TOWER_LIST, ContentID.WATCH_TOWER_DETAILS});	

		windows.Add (WindowID.STORE_NAVIGATION_DIALOG, new List<string>{ContentID.STORE_NAVIGATION});	

		windows.Add (WindowID.PLAYERITEM_NAVIGATION_DIALOG, new List<string>{ContentID.PLAYERITEM_NAVIGATION});		
			
		windows.Add (WindowID.ITEM_NAVIGATION_DIALOG, new List<string>{ContentID.ITEM_NAVIGATION});		

		// The buff window lists the sub content after the main buff content, and the next entries
		// give the sub content a window of its own.
		windows.Add (WindowID.PLAYER_BUFF_DIALOG, new List<string>{ContentID.PLAYER_BUFF, ContentID.PLAYER_BUFF_SUB});

		windows.Add (WindowID.ADD_BOOK_MARK_DIALOG, new List<string>{ContentID.ADD_BOOKMARK});
		
		windows.Add (WindowID.PLAYER_BUFF_SUB_DIALOG, new List<string>{ContentID.PLAYER_BUFF_SUB});

		windows.Add (WindowID.CITY_TROOP_INFO_VIEW_DIALOG, new List<string>{ContentID.CITY_TROOP_INFO_VIEW});
		
		windows.Add (WindowID.CITY_TRAP_INFO_VIEW_DIALOG, new List<string>{ContentID.CITY_TRAP_INFO_VIEW});
		
		windows.Add (WindowID.CITYRSS_INFO_DIALOG, new List<string>{ContentID.CITYRSS_INFO_LIST});		

		windows.Add (WindowID.CITYRSS_NAVIGATION_DIALOG, new List<string>{ContentID.CITYRSS_NAVIGATION});		

		windows.Add(WindowID.ALERT, new List<string>{ContentID.ALERT});	
			
		windows.Add (WindowID.HOSPITALLISTVIEW_DIALOG, new List<string>{ContentID.HOSPITALLISTVIEW_CONTENT});

		windows.Add(WindowID.MAP_RESOURCE_INFO, new List<string>{ContentID.MAP_RESOURCE_INFO});

		windows.Add (WindowID.FTE_MAP_ALERT_DIALOG, new List<string>{ContentID.FTE_MAP_ALERT});		
		
		// The player info view holds four entries. Its last two, type list and crafting, are
		// exactly the list of the equip type list window and the tail of the equip type board
		// list.
		windows.Add(WindowID.PLAYER_INFO_VIEW_DIALOG, new List<string>{ContentID.PLAYER_INFO_VIEW, ContentID.SKILL_NAVIGATION_CONTENT, ContentID.EQUIP_TYPE_LIST_CONTENT, ContentID.EQUIP_CRAFTING_CONTENT});

		windows.Add(WindowID.QUICK_SHOP_DIALOG, new List<string>{ContentID.QUICK_SHOP});

		windows.Add(WindowID.ATTACKMONSTERVIEW_DIALOG, new List<string>{ContentID.ATTACKMONSTERVIEW_CONTENT});
			
		windows.Add(WindowID.BUYITEM_WINDOW_DIALOG, new List<string>{ContentID.BUYITEM_WINDOW_CONTENT});
		
		windows.Add (WindowID.CITY_TROOP_NAVIGATION_DIALOG, new List<string>{ContentID.CITY_TROOP_NAVIGATION});	

		windows.Add(WindowID.PLAYER_CHANGENAME_DIALOG, new List<string>{ContentID.PLAYER_CHANGENAME_CONTENT});	
			
		windows.Add(WindowID.PLAYER_CHANGEAVATAR_DIALOG, new List<string>{ContentID.PLAYER_CHANGEAVATAR_CONTENT});	
			
		windows.Add(WindowID.GETANDUSE_ITEM_DIALOG, new List<string>{ContentID.GETANDUSE_ITEM_CONTENT});
		
		windows.Add(WindowID.SPEEDUP_ITEM_DIALOG, new List<string>{ContentID.SPEEDUP_ITEM_CONTENT});
			
		windows.Add(WindowID.SKILLTREEVIEWDEVELOP_DIALOG, new List<string>{ContentID.SKILLTREEVIEWDEVELOP_CONTENT});
			
		windows.Add(WindowID.SKILLTREEVIEWMONSTER_DIALOG, new List<string>{ContentID.SKILLTREEVIEWMONSTER_CONTENT});	

		windows.Add(WindowID.SKILL_NAVIGATION_DIALOG, new List<string>{ContentID.SKILL_NAVIGATION_CONTENT});
		
		windows.Add(WindowID.SKILLINFO_WINDOW_DIALOG, new List<string>{ContentID.SKILLINFO_WINDOW_CONTENT});	
		
		windows.Add(WindowID.SKILL_RESET_SKILLPOINT_DIALOG, new List<string>{ContentID.SKILL_RESET_SKILLPOINT_CONTENT});					
			
		windows.Add(WindowID.MESSAGE_DIALOG, new List<string>{ContentID.MESSAGE_LIST});
			
		windows.Add(WindowID.REPORT_DIALOG, new List<string>{ContentID.REPORT_CONTENT});
			
		windows.Add(WindowID.SCOUT_DIALOG, new List<string>{ContentID.SCOUT_CONTENT});
		
		// The research board holds nine entries: the board, six research views, the fog view and
		// building info details.
		windows.Add(WindowID.RESEARCHBOARDVIEW_DIALOG, new List<string>{ContentID.RESEARCHBOARDVIEW_CONTENT, ContentID.RESEARCHRESVIEW_CONTENT, ContentID.RESEARCHCITYDEVVIEW_CONTENT, ContentID.RESEARCHMILITARYVIEW_CONTENT, ContentID.RESEARCHABILITIESVIEW_CONTENT, ContentID.RESEARCHCITYDEFVIEW_CONTENT, ContentID.RESEARCHINFOVIEW_CONTENT, ContentID.RESEARCHFOGVIEW_CONTENT, ContentID.BUILDING_INFO_DETAILS});

		windows.Add(WindowID.RESEARCHRESVIEW_DIALOG, new List<string>{ContentID.RESEARCHRESVIEW_CONTENT});
		
		windows.Add(WindowID.RESEARCHCITYDEVVIEW_DIALOG, new List<string>{ContentID.RESEARCHCITYDEVVIEW_CONTENT});
		
		windows.Add(WindowID.RESEARCHMILITARYVIEW_DIALOG, new List<string>{ContentID.RESEARCHMILITARYVIEW_CONTENT});
		
		// The abilities window shares the info view and building details entries with the map fog
		// window below. Only the first entry differs.
		windows.Add(WindowID.RESEARCHABILITIESVIEW_DIALOG, new List<string>{ContentID.RESEARCHABILITIESVIEW_CONTENT, ContentID.RESEARCHINFOVIEW_CONTENT, ContentID.BUILDING_INFO_DETAILS});

		windows.Add(WindowID.RESEARCHMAPFOGVIEW_DIALOG, new List<string>{ContentID.RESEARCHFOGVIEW_CONTENT, ContentID.RESEARCHINFOVIEW_CONTENT, ContentID.BUILDING_INFO_DETAILS});

		windows.Add(WindowID.RESEARCHINFOVIEW_DIALOG, new List<string>{ContentID.RESEARCHINFOVIEW_CONTENT});
		
		windows.Add(WindowID.PLAYERLEVELUPVIEW_DIALOG, new List<string>{ContentID.PLAYERLEVELUPVIEW_CONTENT});


		windows.Add(WindowID.DISMISSTROOP_DIALOG, new List<string>{ContentID.DISMISSTROOP_CONTENT});

		// The trap window holds 2 + 9 = 11 entries. The last nine repeat the research board list
		// above in the same order, written out rather than copied, so a change to one list does
		// not carry over to the other.
		windows.Add(WindowID.TRAP_DIALOG, new List<string>{ContentID.DEFENSE_TRAP_CONTENT, ContentID.TRAP_INFO_CONTENT, ContentID.RESEARCHBOARDVIEW_CONTENT, ContentID.RESEARCHRESVIEW_CONTENT, ContentID.RESEARCHCITYDEVVIEW_CONTENT, ContentID.RESEARCHMILITARYVIEW_CONTENT, ContentID.RESEARCHABILITIESVIEW_CONTENT, ContentID.RESEARCHCITYDEFVIEW_CONTENT, ContentID.RESEARCHINFOVIEW_CONTENT, ContentID.RESEARCHFOGVIEW_CONTENT, ContentID.BUILDING_INFO_DETAILS});		

		windows.Add(WindowID.DURABILITYVIEW_DIALOG, new List<string>{ContentID.DURABILITYVIEW_CONTENT});
		
		windows.Add(WindowID.CREATE_ALLIANCE_DIALOG, new List<string>{ContentID.CREATE_ALLIANCE});
		
		windows.Add(WindowID.ALLIANCE_TUTORIAL_DIALOG, new List<string>{ContentID.ALLIANCE_TUTORIAL_CONTENT});
		
		// The alliance list has sixteen entries. Settings copies it below, so this Add must stay
		// before that copy.
		windows.Add(WindowID.ALLIANCE_DIALOG, new List<string>{ContentID.ALLIANCE_DIALOG, ContentID.ALLIANCE_SETTINGS, ContentID.ALLIANCE_INVITES,
			ContentID.ALLIANCE_BLOCK_LIST, ContentID.ALLIANCE_RANK_PREVIEW,
			ContentID.ALLIANCEMEMBERSVIEW_CONTENT, ContentID.ALLIANCE_COMMENT_CONTENT, ContentID.MARKET_CONTENT,
			ContentID.ALLIANCEWARVIEW_CONTENT, ContentID.ALLIANCEWARRALLY_CONFIRM,
			ContentID.ALLIANCEWARRALLYVIEW_CONTENT, ContentID.ALLIANCE_HELP_CONTENT, ContentID.ALLIANCE_STORE_CONTENT, ContentID.ALLIANCE_STORE_LIST_CONTENT, ContentID.ALLIANCE_STORE_HISTORY_CONTENT, ContentID.ALLIANCE_GIFT_CONTENT});		
		
		// Join alliance has five entries. Four of them (ALLIANCE_DIALOG, members, comment, market)
		// also occur in the alliance list.
		windows.Add(WindowID.JOINALLIANCEVIEW_DIALOG, new List<string>{ContentID.JOINALLIANCEVIEW_CONTENT, ContentID.ALLIANCE_DIALOG,
			ContentID.ALLIANCEMEMBERSVIEW_CONTENT, ContentID.ALLIANCE_COMMENT_CONTENT, ContentID.MARKET_CONTENT});
		
		// The members window pairs the members view with the market content.
		windows.Add(WindowID.ALLIANCEMEMBERSVIEW_DIALOG, new List<string>{ContentID.ALLIANCEMEMBERSVIEW_CONTENT, ContentID.MARKET_CONTENT});

		windows.Add(WindowID.CHAT_NAVIGATION_DIALOG, new List<string>{ContentID.CHAT_NAVIGATION});
		
		windows.Add(WindowID.EMBASSY_DIALOG, new List<string>{ContentID.EMBASSY_CONTENT});

		windows.Add(WindowID.MARKET_DIALOG, new List<string>{ContentID.MARKET_CONTENT});

		// The war view holds three entries: the war view, the rally confirm and the rally view.
		// The last two also have windows of their own.
		windows.Add(WindowID.ALLIANCEWARVIEW_DIALOG, new List<string>{ContentID.ALLIANCEWARVIEW_CONTENT, ContentID.ALLIANCEWARRALLY_CONFIRM, ContentID.ALLIANCEWARRALLYVIEW_CONTENT});	

		windows.Add(WindowID.ALLIANCEWARRALLYVIEW_DIALOG, new List<string>{ContentID.ALLIANCEWARRALLYVIEW_CONTENT});	
		
		windows.Add(WindowID.REINFORCE_CONFIRM, new List<string>{ContentID.REINFORCE_CONFIRM});	
			
		windows.Add(WindowID.ALLIANCEWARRALLY_CONFIRM, new List<string>{ContentID.ALLIANCEWARRALLY_CONFIRM});	

		// These are the settings window's own ten ids. The search player and search alliance
		// contents are not among them.
		var settingsContent = new List<string>{ContentID.SETTINGS_CONTENT,ContentID.SETTINGS_OPTIONS_CONTENT,
			ContentID.SETTINGS_SEARCH_CONTENT, ContentID.SETTINGS_RANK,
			ContentID.SETTINGS_BLOCKED_USERS, ContentID.SETTINGS_NOTIFICATIONS,
			ContentID.SETTINGS_ACCOUNT, ContentID.SETTINGS_ACCOUNT_SWITCH,
			ContentID.SETTINGS_ACCOUNT_BIND,ContentID.SETTINGS_LANGUAGE};
		// This reads the alliance entry, so it throws if that key has not been added yet. AddRange
		// appends the sixteen alliance ids after the ten settings ids, giving 10 + 16 = 26. The
		// two lists stay separate objects, so a later change to one does not show in the other.
		settingsContent.AddRange(windows[WindowID.ALLIANCE_DIALOG]);
		
		// Settings is keyed by the SETTTINGS_DIALOG constant as spelled.
		windows.Add(WindowID.SETTTINGS_DIALOG, settingsContent);

		
		windows.Add(WindowID.WISHING_TREE_DIALOG, new List<string>{ContentID.WISHING_TREE_CONTENT, ContentID.WISHING_TREE_DETAIL_CONTENT});

		windows.Add(WindowID.TASKVIEW_DIALOG, new List<string>{ContentID.TASKVIEW_CONTENT});
			
		// The help list window holds only the alliance help content.
		windows.Add(WindowID.ALLIANCE_HELP_LIST, new List<string>{ContentID.ALLIANCE_HELP_CONTENT});
			
		windows.Add(WindowID.VIPVIEW_DIALOG, new List<string>{ContentID.VIPVIEW_CONTENT});

		// The activity window holds five entries. ACTIVITY_LOGIN_CONTENT is not among them and
		// maps through ACTIVITY_LOGIN_DIALOG instead.
		windows.Add(WindowID.ACTIVITY_DIALOG, new List<string>{ContentID.ACTIVITY_CONTENT, ContentID.ACTIVITY_PAYMENT_CONTENT, ContentID.ACTIVITY_PAYMENT_REWARD_CONTENT,
			ContentID.ACTIVITY_PAYMENT_ALLIANCE_CONTENT, ContentID.ACTIVITY_PRE_DETAIL_CONTENT});

		windows.Add(WindowID.PAYMENT_DIALOG, new List<string>{ContentID.PAYMENT_CONTENT});	

		windows.Add(WindowID.IAPREWARDVIEW_DIALOG, new List<string>{ContentID.IAPREWARDVIEW_CONTENT});

		windows.Add(WindowID.BUILD_FOG_TOWER_DIALOG, new List<string>{ContentID.BUILD_FOG_TOWER_CONTENT});

		windows.Add(WindowID.BUILD_FOG_TOWER_LIST_DIALOG, new List<string>{ContentID.BUILD_FOG_TOWER_LIST});	

		windows.Add(WindowID.MAP_TOWER_LIST_DIALOG, new List<string>{ContentID.MAP_TOWER_LIST});			

		windows.Add(WindowID.EXPLORE_VIEW_DIALOG, new List<string>{ContentID.EXPLORE_VIEW});

		windows.Add(WindowID.FTE_MAP_INFO_DIALOG, new List<string>{ContentID.FTE_MAP_INFO});

		windows.Add(WindowID.ACTIVITY_LOGIN_DIALOG, new List<string>{ContentID.ACTIVITY_LOGIN_CONTENT});

		windows.Add(WindowID.OBTAIN_DIALOG, new List<string>{ContentID.OBTAIN_CONTENT});
		
		// The materials window lists materials before combine.
		windows.Add(WindowID.EQUIP_MATERIALS_DIALOG, new List<string>{ContentID.EQUIP_MATERIALS_CONTENT, ContentID.EQUIP_MATERIALS_COMBINE_CONTENT});

		// The type board holds three entries. Its last two match the equip type list window's
		// list.
		windows.Add(WindowID.EQUIP_TYPE_BOARD_DIALOG, new List<string>{ContentID.EQUIP_TYPE_BOARD_CONTENT, ContentID.EQUIP_TYPE_LIST_CONTENT, ContentID.EQUIP_CRAFTING_CONTENT});

		windows.Add(WindowID.EQUIP_DETAIL_DIALOG, new List<string>{ContentID.EQUIP_DETAIL_CONTENT});

		// This list equals the tail of the type board list and of the player info view list.
		windows.Add(WindowID.EQUIP_TYPE_LIST_DIALOG, new List<string>{ContentID.EQUIP_TYPE_LIST_CONTENT, ContentID.EQUIP_CRAFTING_CONTENT});

		windows.Add(WindowID.HELPER_DIALOG, new List<string>{ContentID.HELPER_CONTENT});

		windows.Add(WindowID.SEVENDAYS_LOGIN_DIALOG, new List<string>{ContentID.SEVENDAYS_LOGIN_CONTENT});

		windows.Add(WindowID.WEEKMONTHCARDVIEW_DIALOG, new List<string>{ContentID.WEEKMONTHCARDVIEW_CONTENT});

		windows.Add(WindowID.MAP_MARKET_DIALOG, new List<string>{ContentID.MAP_MARKET_CONTENT});

		windows.Add(WindowID.MAP_MARKET_DETAILS_DIALOG, new List<string>{ContentID.MAP_MARKET_DETAILS});
		
		// This is the last Add, so the table is complete once the bookmark window is mapped.
		windows.Add(WindowID.BOOKMARK_DIALOG, new List<string>{ContentID.BOOKMARK_NAVIGATION});
		}


	}
