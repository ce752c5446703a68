/*
 * Maps report kinds to "msg_" path strings, and several kinds share one value.
 */
using SELSAVIO.MVC;

public class MessageConstants
{
	public const string MONSTER_REPORT_PATH = "msg_3";
	public const string GATHERING_REPORT_PATH = "msg_2";
	/// <summary>
	/// SCOUT, BESCOUT and SCOUT_FAIL all use "msg_0", and GATHERING and TRANSPORT both use "msg_2",
	/// so a path alone does not identify the report kind.
	/// </summary>
	public const string SCOUT_REPORT_PATH = "msg_0";
	public const string BESCOUT_REPORT_PATH = "msg_0";
	public const string RESIDE_REPORT_PATH = "msg_4";
	public const string SCOUT_FAIL_REPORT_PATH = "msg_0";
	public const string TRANSPORT_REPORT_PATH = "msg_2";
	public const string PVP_ATTACK_CITY_SUCC_REPORT_PATH = "msg_5";
	public const string PVP_ATTACK_CITY_FAIL_REPORT_PATH = "msg_8";
	public const string PVP_DEFENSE_CITY_SUCC_REPORT_PATH = "msg_9";
	public const string PVP_DEFENSE_CITY_FAIL_REPORT_PATH = "msg_10";
	public const string PVP_WILD_SUCC_REPORT_PATH = "msg_11";
	public const string PVP_WILD_FAIL_REPORT_PATH = "msg_12";
	public const string MAP_VIEW_POINT_REPORT_PATH = "msg_13";
}
