/*
 * Shows the slider value as a percentage rounded down, so 0.987 displays as "98%".
 */
using UnityEngine;

public class LoadingSlider : MonoBehaviour {

    public UILabel label;
    public UISlider slider;
    public float min = 0.036f;
    public float max = 0.977f;

    public void SetSliderProgress()
    {
        label.text = Mathf.FloorToInt(slider.value * 100) + "%";
    }
}
