using UnityEngine;

/// <summary>
/// How to show a "waiting for the server" indicator: on which object (trigger) and where (POS),
/// with a dark mask or not, at which widget depth, after how many seconds, whether it takes the
/// trigger's touches (isCollider), and which other objects cannot be pressed meanwhile (mutexArray).
/// </summary>
public class NetIndicatorVO
{
	public GameObject trigger;
	public INDICATOR_POS POS = INDICATOR_POS.BUTTON;
	public bool Mask = false;
	public int Depth = 0;
	public float delay = 0.5f;
	public bool isCollider = true;
	public GameObject[] mutexArray;
}
