/*
 * Speed-up content view with tip, time and speed-up labels; the Register attribute names
 * SpeedUpMediator as its mediator.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

[ContentID("speedup")]
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(SpeedUpMediator))]
public class SpeedUp : GKContent
{	
	public UILabel lblTip;
	public UILabel lblTime;
	public UILabel lblSpeedUp;
	
	public void OnSpeedUp()
	{
	}
	
	
}
