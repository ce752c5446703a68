/*
 * Sizes the background sprite and sets its BoxCollider to the same size, so clicks cover the drawn
 * area.
 */
using UnityEngine;

public class GKBG : GKUI {

	public UISprite bg;
	
	public void SetSize(int width, int height)
	{
		bg.width = width;
		bg.height = height;
		BoxCollider compent = GetComponent<BoxCollider>();
		compent.size =new Vector2(width, height);
	}
}
