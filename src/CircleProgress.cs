/*
 * Fills an NGUI sprite radially as a progress ring, starting empty.
 */
using UnityEngine;

public class CircleProgress: MonoBehaviour {
	
	public UISprite circle;
	
	public void Awake() {
		circle.type = UIBasicSprite.Type.Filled;
		circle.flip = UIBasicSprite.Flip.Nothing;
		circle.fillDirection = UIBasicSprite.FillDirection.Radial360;
		circle.invert = true;
		SetPercent(0);
	}
	
	public void SetPercent(float percent) {
		// Expects a fraction: 0.5 fills half, and 50 clamps to full.
		circle.fillAmount = Mathf.Clamp01(percent);//这个值是0到1之间的,注意percent / 100 in lua
	}
}
