using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class TroopDetailMediator : MonoBehaviour {
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

}
