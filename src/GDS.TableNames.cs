/*
 * Names the game data tables as string constants, each value equal to its field name, and derives
 * the name of the localization table for the current language. isMatchLang filters table names so
 * that, among the localization tables, only the one for the current language passes.
 */
using SELSAVIO.MVC;
using SELSAVIO;

public class GDS
{
	public const string GDS_buffs = "GDS_buffs";
	public const string GDS_building_levels = "GDS_building_levels";
	public const string GDS_buildings = "GDS_buildings";
	public const string GDS_castle_fire = "GDS_castle_fire";
	public const string GDS_hero = "GDS_hero";
	public const string GDS_hero_attack_streak = "GDS_hero_attack_streak";
	public const string GDS_items = "GDS_items";
	public const string GDS_localization = "GDS_localization";
	public const string GDS_monster = "GDS_monster";
	public const string GDS_research = "GDS_research";
	public const string GDS_research_levels = "GDS_research_levels";
	public const string GDS_resource_levels = "GDS_resource_levels";
	public const string GDS_resources = "GDS_resources";
	public const string GDS_scoutCost = "GDS_scoutCost";
	public const string GDS_skill = "GDS_skill";
	public const string GDS_skill_levels = "GDS_skill_levels";
	public const string GDS_store = "GDS_store";
	public const string GDS_time_reso_begold = "GDS_time_reso_begold";
	public const string GDS_units_levels = "GDS_units_levels";
	public const string GDS_wishtree = "GDS_wishtree";
	public const string GDS_mission = "GDS_mission";
	public const string GDS_alliance_store = "GDS_alliance_store";
	public const string GDS_vip_service = "GDS_vip_service";
	public const string GDS_vip_cwlogin_point = "GDS_vip_cwlogin_point";
	public const string GDS_alliance_mission = "GDS_alliance_mission";
	public const string GDS_event_reward = "GDS_event_reward";
	public const string GDS_iap = "GDS_iap";
	public const string GDS_gameconfig = "GDS_gameconfig";
	public const string GDS_alliance_gift_level = "GDS_alliance_gift_level";
	public const string GDS_alliance_gift = "GDS_alliance_gift";
	public const string GDS_view_config = "GDS_view_config";
	public const string GDS_filter_char = "GDS_filter_char";
	public const string GDS_equip_class = "GDS_equip_class";
	public const string GDS_equip = "GDS_equip";
	public const string GDS_equip_material = "GDS_equip_material";
	public const string GDS_merchant = "GDS_merchant";
	public const string GDS_adviser = "GDS_adviser";

	/// <summary>
	/// Rebuilt on every read from the current language prefix, so after a language change it names
	/// the new table without any reset.
	/// </summary>
	public static string GDS_language
	{
		get
		{
			return GDS_localization + LanguageManager.GetI18nPrefixByLanguage();
		}
	}

	/// <summary>
	/// Returns false only when Src contains the base localization name but is not exactly the
	/// current-language name; every other table name passes. For example, with a prefix P,
	/// "GDS_localizationP" and "GDS_items" pass, while "GDS_localization" followed by any other
	/// prefix fails. Src must not be null, since Contains is called on it.
	/// </summary>
	public static bool isMatchLang(string Src)
	{
		if (Src.Contains(GDS_localization) && Src != GDS_language)
		{
			return false;
		}
		return true;
	}
}
