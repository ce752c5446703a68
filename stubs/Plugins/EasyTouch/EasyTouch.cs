// Stand-in for EasyTouch: static gesture events, raised by the host when it delivers a tap.
using UnityEngine;

public class Gesture
{
	public Vector2 position;
	public GameObject pickedObject;
}

public class EasyTouch : MonoBehaviour
{
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void SimpleTapHandler(Gesture gesture);
	public delegate void LongTapStartHandler(Gesture gesture);
	public delegate void LongTapHandler(Gesture gesture);
	public delegate void LongTapEndHandler(Gesture gesture);

	public static event TouchDownHandler On_TouchDown;
	public static event SimpleTapHandler On_SimpleTap;
	public static event LongTapStartHandler On_LongTapStart;
	public static event LongTapHandler On_LongTap;
	public static event LongTapEndHandler On_LongTapEnd;

	/// <summary>A short tap: the finger is reported down, then the tap.</summary>
	public static void RaiseSimpleTap(Gesture gesture)
	{
		On_TouchDown?.Invoke(gesture);
		On_SimpleTap?.Invoke(gesture);
	}
}
