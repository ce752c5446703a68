/*
 * Fades the mask between alpha 0 and 0.5 over half a second; Show plays the tween forward and Hide
 * plays it in reverse.
 */
using UnityEngine;

public class GKFrameMask : GKUI {
	public void Show()
	{
		gameObject.SetActive(true);
		MaskTweenAlpha(true);
	}
	public void Hide()
	{
		MaskTweenAlpha(false);
	}
	void MaskTweenAlpha(bool fadein)
	{
		gameObject.SetActive(true);
		TweenAlpha ta = GetComponent<TweenAlpha>();
		ta.duration = 0.5f;
		ta.from = 0;
		ta.to = .5f;
		ta.Play(fadein);
	}
}
