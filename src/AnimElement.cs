/*
 * Shows one of three variants of an element by type id: only the matching child is active, and the
 * big and middle variants also move the element to a fixed local position.
 */
using UnityEngine;

public class AnimElement : MonoBehaviour {
    
    public GameObject normal;
    public GameObject middle;
    public GameObject big;

    public void init(int type_id)
    {
        if(type_id == 1)
        {
            big.SetActive(true);
            normal.SetActive(false);
            middle.SetActive(false);
            transform.localPosition = new Vector3(1.62f, 0, 0.32f);
        }
        else if(type_id == 2)
        {
            big.SetActive(false);
            normal.SetActive(false);
            middle.SetActive(true);
            transform.localPosition = new Vector3(0, 0, 0.81f);
        }
        else
        {
            big.SetActive(false);
            normal.SetActive(true);
            middle.SetActive(false);
        }
    }
}
