/*
 * Creates a building by type id. The prefab path comes from the building type, walls get "_" plus
 * their level's texture index appended, and the loaded prefab is cloned.
 */
using UnityEngine;

public class BuildingFacatory {

	public static BaseBuilding CreateBuilding(int type_id,int level){
		BaseBuilding result = null;
		string prefabPath = string.Empty;
		prefabPath = PrefabManager.Instance.GetBuildingPath(GDSManager.Instance.FindBuildingType(type_id));
		if (type_id == (int)BuildingConstants.WALLS) {
			prefabPath = prefabPath + "_" + ResourceManager.Instance.GetCityBuildingTextureIndexByLevel(level);
		}
		GameObject go = Resources.Load<GameObject> (prefabPath);
		go = GameObject.Instantiate<GameObject> (go);
		// GetComponent returns null if the prefab has no BaseBuilding.
		result = go.GetComponent<BaseBuilding> ();
		return result;
	}
}
