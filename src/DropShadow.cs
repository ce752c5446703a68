/*
 * Swings the object like a pendulum under its parent: a point radius units below the local origin
 * is rotated by an angle that oscillates within ±maxAngle degrees once every period seconds.
 */
using UnityEngine;

public class DropShadow : MonoBehaviour {

	Transform trans;
	public float radius = 0.15f;
	public float maxAngle = 45;
	public float period = 2;
	
	// Use this for initialization
	void Start ()
	{
		trans = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Uses real time, so the swing keeps going while Time.timeScale is zero.
		float time = Time.realtimeSinceStartup * 2 * Mathf.PI/period;
		float ag = Mathf.Sin(time) * (Mathf.PI/180 * maxAngle);
		float x = 0;
		float y = -radius;

		float sin = Mathf.Sin(ag);
		float cos = Mathf.Cos(ag);

		// This is a 2D rotation of (0, -radius); with radius 0.15 at the full 45°, the point lands
		// at about (0.106, -0.106).
		float retx = cos * x - sin * y;
		float rety = sin * x + cos * y;

		trans.localPosition = new Vector3(retx, rety);
	}
}
