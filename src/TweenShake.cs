/*
 * Starts a looping 0.3 second z-axis shake rotation through iTween after delay seconds, and resets
 * local rotation to zero each frame that no running iTween is attached.
 */
using UnityEngine;
using System.Collections;

public class TweenShake : MonoBehaviour
{
	public float delay = 5f;
	void Start()
	{
		Hashtable htable = new Hashtable();
		htable["z"] = 15;
		htable["time"] = 0.3f ;
		htable["delay"] = delay;
		htable["looptype"] = iTween.LoopType.loop;
		iTween.ShakeRotation(this.gameObject,htable);
	}

	void Update()
	{
		if (GetComponent<iTween>() == null || !GetComponent<iTween>().isRunning)
			transform.localRotation = Quaternion.Euler(Vector3.zero);
	}
}
