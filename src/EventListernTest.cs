/*
 * At start, gives each of two NGUI buttons a click handler: btn01 logs "click" and btn02 calls
 * _btnClicked.
 */
using UnityEngine;

public class EventListernTest : MonoBehaviour
{
    public Transform btn01;
    public Transform btn02;

	void Start ()
	{
		// Assigning onClick replaces any handler already set on that listener rather than adding
		// to it.
		UIEventListener.Get(btn01.gameObject).onClick = x => {
			Debug.Log("click");
		};

		UIEventListener.Get(btn02.gameObject).onClick = _btnClicked;
	}

	void _btnClicked(GameObject go)
	{
		
	}
}
