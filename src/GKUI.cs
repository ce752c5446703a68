/*
 * Base for window parts. Add instantiates a Resources prefab under this object and returns its
 * GKUI, or null if the prefab has none. Remove destroys a part's object and ignores null.
 */
using UnityEngine;

public class GKUI : MonoBehaviour {

    public System.Action OnLoad;

	protected virtual void Start () {
	
	}
	
    public virtual GKUI Add(string prefabPath)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabPath);
        prefab = Instantiate(prefab) as GameObject;
        prefab.transform.parent = transform;
        prefab.transform.Reset();
        return prefab.GetComponent<GKUI>();
    }

    public virtual void Remove(GKUI gk)
    {
        if (gk != null)
        {
            Destroy(gk.gameObject);
        }
    }
}
