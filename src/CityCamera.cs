using UnityEngine;

/// <summary>
/// Start, Update and OnDrawGizmos are empty, so this behaviour does nothing at runtime.
/// </summary>
public class CityCamera : MonoBehaviour {

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnDrawGizmos()
	{

	}
}
