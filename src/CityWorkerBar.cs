/*
 * Holds a slider, a time label and an icon for one worker bar.
 */
using UnityEngine;
public class CityWorkerBar : MonoBehaviour
{
	public UISlider slider;

	public UILabel lblTime;

	public UISprite ico;
}
