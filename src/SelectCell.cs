/*
 * Highlights the object under the pointer. Show lowers the previous object's HexCell and raises
 * the new one when its cell needs moving. It also moves the selectCell marker to the x and z of
 * the hit object's grandparent, and hides the marker when nothing is hit.
 */
using SELSAVIO;
using UnityEngine;

public class SelectCell : MonoBehaviour
{
    public Material material;
    public GameObject selectCell;
    private static FadeInAndOut hitEffect;
    private GameObject currentObj;
    public float time = 0.1f;
    public float height = 10;
    public void Init(MapLayout layout)
    {
    }

    public void Show(GameObject hitObj)
    {
        // Passing the same object again does nothing, so the raise is not replayed.
        if(currentObj == hitObj)
        {
            return;
        }
        if (currentObj != null)
        {
            HideObj(currentObj);
        }
        // Order matters here: cell reads currentObj, so HideObj must run before this assignment
        // and ShowObj after it.
        currentObj = hitObj;
        if (hitObj == null)
        {
            selectCell.gameObject.SetActive(false);
            return;
        }   
        if (hitObj != null && hitObj.transform.parent != null)
        {
            ShowObj(hitObj);
            selectCell.gameObject.SetActive(true);
            Vector3 pos = selectCell.transform.localPosition;
            // A hit object that has a parent also needs a grandparent, or this line throws a null
            // reference.
            pos.x = hitObj.transform.parent.parent.localPosition.x;
            pos.z = hitObj.transform.parent.parent.localPosition.z;
            selectCell.transform.localPosition = pos;
        }
    }

    void HideObj(GameObject currentObj)
    {
        if (null != cell && cell.needMove)
        {
            cell.Move(0,time,height);
        }
    }

    void ShowObj(GameObject currentObj)
    {
        if (cell != null && cell.needMove)
        {
            cell.Move(1,time,height);
        }
    }
    HexCell cell { get { return currentObj.GetComponentInParent<HexCell>(); } }

    void LateUpdate()
    {
    }
}
