/// <summary>
/// Plain holder for one map info row: icon path, name, count, and a level that defaults to -1.
/// </summary>
public class MapTabVO {
	
	public string ico;
	public string name;
	public int num;
	public int level = -1;

	public MapTabVO () {

	}

	public MapTabVO (string ico, string name, int num, int level) {
		this.ico = ico;
		this.name = name;
		this.num = num;
		this.level = level;
	}
}
