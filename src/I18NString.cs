/// <summary>
/// Localisation keys of the tutorial speech box and the small FTE unlock dialogues.
/// </summary>
public static class I18NString
{
	/// <summary>
	/// Both common keys sit under the "common." prefix; each key after them is
	/// "fte.unlock.dialogue." followed by the constant's name past FTEUNLOCKDIALOGUE, in lower
	/// case.
	/// </summary>
	public const string COMMONOK = "common.ok";
	public const string COMMONTAPANYWHERE = "common.tap.anywhere";
	public const string FTEUNLOCKDIALOGUEBLACKSMITH = "fte.unlock.dialogue.blacksmith";
	public const string FTEUNLOCKDIALOGUEHALLOFWALL = "fte.unlock.dialogue.hallofwall";
	public const string FTEUNLOCKDIALOGUEEMBASSY = "fte.unlock.dialogue.embassy";
	public const string FTEUNLOCKDIALOGUEMARKET = "fte.unlock.dialogue.market";
	public const string FTEUNLOCKDIALOGUEHOSPITAL = "fte.unlock.dialogue.hospital";
	public const string FTEUNLOCKDIALOGUELEADERBOARD = "fte.unlock.dialogue.leaderboard";
	public const string FTEUNLOCKDIALOGUEVIP = "fte.unlock.dialogue.vip";
	/// <summary>
	/// The wish tree is the only entry with two keys, numbered 1 and 2; each other entry has one.
	/// </summary>
	public const string FTEUNLOCKDIALOGUEWISHTREE1 = "fte.unlock.dialogue.wishtree1";
	public const string FTEUNLOCKDIALOGUEWISHTREE2 = "fte.unlock.dialogue.wishtree2";
}
