using UnityEngine;

/// <summary>
/// Logs "B" when the component wakes.
/// </summary>
public class B : MonoBehaviour {

	public B()
	{

	}
	
	// Use this for initialization
	void Awake () 
	{
		Debug.Log("B");
	}

	void Start()
	{

	}

	void Update()
	{
		
	}
}
