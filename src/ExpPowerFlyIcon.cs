using UnityEngine;

/// <summary>
/// The "+exp / +power" popup in the middle of the screen, faded by its TweenAlpha.
/// </summary>
[RequireComponent(typeof(TweenAlpha))]
public class ExpPowerFlyIcon : FlyIcon
{
	public GameObject exp;
	public UILabel expLabel;
	public UILabel expValue;
	public GameObject power;
	public UILabel powerLabel;
	public UILabel powerValue;
}
