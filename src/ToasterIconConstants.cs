/// <summary>
/// String constants naming icons by message kind. Callers get the icon name directly, so FACEBOOK
/// gives "facebook_logo", and any change to a value changes which name is used.
/// </summary>
public class ToasterIconConstants
{
	public const string DEFAULT = "common_tanhao";

	public const string REINFORCE = "ico_reinforce";

	public const string QUEST = "ico_quest";

	public const string RESEARCH = "ico_research";

	public const string TRAIN = "ico_train";

	public const string WAR_RALLY = "ico_rally_attack";

	public const string HOSPITAL = "ico_hospital";

	public const string SCOUT = "ico_scout";

	public const string MARKET = "ico_resourcehelp";

	public const string ALLIANCE_HELP = "common_help";

	public const string DROP_ITEM = "ico_drop_item";

	public const string GAME_CENTER = "gc";

	public const string EQUIPMENT = "ico_forge";

	public const string FACEBOOK = "facebook_logo";

	public const string GOOGLE_PLUS = "google_plus_logo";
}
