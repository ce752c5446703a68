/*
 * Help panel that shows a title and description, runs the stored callback when its mask is
 * clicked, and is shown or hidden by switching its game object on or off.
 */
using System;
using UnityEngine;

public class UIHelpContent : MonoBehaviour {
	public UILabel lbltitle;
	public UILabel lblDesc;
	
	public UISprite mask;
	
	private Action callback;
	
	public void SetAttr(string title, string desc, Action callback, bool isSmallWin = false)
	{
		lbltitle.text = title;
		lblDesc.text = desc;
		this.callback = callback;
		// Small-window mode gives the mask a fixed size, then resizes and centres its box collider
		// to match, so clicks are caught over the whole mask.
		if(isSmallWin){
			mask.width = 1020;
			mask.height = 575;
			BoxCollider bc = mask.GetComponent<BoxCollider>();
			if(null!=bc){
				Vector3 size = bc.size;
				Vector3 center = bc.center;
				center.y = center.x = 0;
				size.x = mask.width;
				size.y = mask.height;
				bc.size = size;
				bc.center = center;
			}
		}
	}
	
	public void OnClickMask()
	{
		if(null != callback) callback();
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
