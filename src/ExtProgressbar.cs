/*
 * Shows a titled bar with two sliders, one for a fixed part and one for the current value, each
 * with its own value label.
 */
using UnityEngine;
public class ExtProgressbar : MonoBehaviour
{
	public UISlider fixSlider;

	public UISlider slider;

	public UISprite fixGround;

	public UISprite backGround;

	public UILabel lblFixValue;

	public UILabel lblValue;

	public UILabel lblTitle;

	private void Awake()
	{
	}

	/// <summary>
	/// Both percents go straight into UISlider values. Passing isRed recolours the value label.
	/// </summary>
	public void SetValue(string title, float fixPercent, float percent, string fixValue, string value, bool isRed = false)
	{
		this.lblTitle.text = title;
		this.fixSlider.value = fixPercent;
		this.slider.value = percent;
		this.lblFixValue.text = fixValue;
		this.lblValue.text = value;
		if (isRed)
		{
			this.lblValue.color = NGUIText.ParseColor("ff6815", 0);
		}
		Utils.ConnectLabel(this.lblTitle, this.lblFixValue, 0, false, 0);
	}
}
