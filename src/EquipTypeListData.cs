/// <summary>
/// Holds the arguments for opening the equipment type list: the category, the view mode and the
/// player equipment ID.
/// </summary>
public class EquipTypeListData {

	public int equipType;
	public int viewType;
	public long playerEquipmentID;

	public EquipTypeListData(int equipType,int viewType,long playerEquipmentID){
		this.equipType = equipType;
		this.viewType = viewType;
		this.playerEquipmentID = playerEquipmentID;
	}
}
