/// <summary>
/// Rally player data: avatar icon id, click tag, name and selected flag.
/// </summary>
public class WatchTowerRallyPlayerVO {
	public int avatar;
	public int tag;
	public string name;
	public bool isSelect;
}
