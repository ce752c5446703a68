/*
 * Adds BtnClicked to the NGUI button's onClick list during Awake, so _btn must be assigned before
 * then.
 */
using UnityEngine;

public class EventUITest : MonoBehaviour {
	
	public UIButton _btn;

	void Awake () {
	
		EventDelegate.Add(_btn.onClick, new EventDelegate.Callback(BtnClicked));
	}

	void BtnClicked()
	{
	
	}
}
