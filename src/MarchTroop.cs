using UnityEngine;
using WelveLia;
/// <summary>
/// Empty placeholder component with no behaviour.
/// </summary>
public class MarchTroop : MonoBehaviour {
    void Start()
    {
    }

    // Update is called once per frame
    void Update () {
	
	}
}
