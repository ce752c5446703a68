/*
 * Logs "OnClick" when NGUI sends an OnClick message to this object.
 */
using UnityEngine;

public class NGUIEventTest : MonoBehaviour
{

    public void OnClick()
    {
        Debug.Log("OnClick");
        
        RaycastHit hit;
        hit = new RaycastHit();

        if (UICamera.hoveredObject != null)
        {
        }
    }
}
