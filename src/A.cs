/*
 * Each time the component is enabled, logs a clamped to 0–10, so an a of 15 logs "A10".
 */
using UnityEngine;



public class A : B 
{
	
 	public int a = 10;

	public A()
	{

	}

	public void Awake()
	{

	}
	
	// Use this for initialization
	void Start () 
	{

	}

	void OnEnable()
	{
		int aa = Mathf.Clamp(a, 0, 10);
		Debug.Log("A" + aa);
	}
}
