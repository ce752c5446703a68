/*
 * Tooltip that a single live instance serves through the static Show and Hide methods. Show fills
 * both labels, remembers the currently hovered object and places the tip near a screen position
 * that is kept inside the viewport. Update hides the tip once the hovered object differs from the
 * remembered one, and Hide clears the remembered object so that the tip hides on the next frame.
 */
using UnityEngine;
using System;

public class UIItemTip : MonoBehaviour
{
	static UIItemTip mInstance;

	public UILabel lbltitle;
	
	public UILabel lblDesc;
	
	public UISprite background;

	public float appearSpeed = 10f;
	
	GameObject mHover;
	
	Vector3 mPos;
	
	Vector3 mSize = Vector3.zero;
	
	Action callback;
	
	Camera uiCamera = null;

	public void Awake ()
	{
		mInstance = this;
	}

	public void OnDestory ()
	{
		mInstance = null;
	}
	
	Transform mTrans;
	
	int width;
	
	public void Start ()
	{
		mTrans = transform;
		mPos = mTrans.localPosition;
		
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		gameObject.SetActive(false);
	}

	void Update ()
	{
		if (mHover != UICamera.hoveredObject)
		{
			gameObject.SetActive(false);
		}
	}

	void SetText (string title, string desc, int width, Vector3 pos)
	{
		// Nothing happens unless both labels exist and both strings are non-empty.
		if (lbltitle != null && lblDesc != null && !string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(desc))
		{
			gameObject.SetActive(true);
			mHover = UICamera.hoveredObject;

			lbltitle.text = title;
			lblDesc.text = desc;

			 mPos = pos;
			
			if (uiCamera != null)
			{
				// The screen position becomes a 0 to 1 viewport position. It is then pulled in by
				// a size derived from the background, so the tip's right and bottom edges stay on
				// screen.
				mPos.x = Mathf.Clamp01(mPos.x / Screen.width);
				mPos.y = Mathf.Clamp01(mPos.y / Screen.height);
				
				float val = uiCamera.orthographicSize / mTrans.parent.lossyScale.y;
				float hy = Screen.height * 0.5f / val;
				mSize = new Vector3(background.width, background.height, 0f);
				Vector2 bgsize = new Vector2(hy * mSize.x / Screen.width, hy * mSize.y / Screen.height);
				
				mPos.x = Mathf.Min(mPos.x, 1f - bgsize.x);
				mPos.y = Mathf.Max(mPos.y, bgsize.y);
				
				mTrans.position = uiCamera.ViewportToWorldPoint(mPos);
				mPos = mTrans.localPosition;
				// After the conversion back to local space, the position is rounded to whole units
				// and then moved right by half the width argument and up by the background height
				// plus 10.
				mPos.x = Mathf.Round(mPos.x);
				mPos.y = Mathf.Round(mPos.y);
				mPos.x += width/2f;
				mPos.y += background.height+10;
				mTrans.localPosition = mPos;
							
			}
		}
	}

	static public void Show (string title, string desc, int width, Vector3 pos)
	{
		if (mInstance != null) mInstance.SetText(title, desc, width, pos);
	}

	static public void Hide ()
	{
		if (mInstance != null) mInstance.mHover = null;
	}
}
