/*
 * Loading bar that first tweens to 75% over 1.5 s regardless of real progress, then maps reported
 * percentages onto the last 25%. A percentage reported before that tween ends is parked in
 * waitPercent and applied when it completes. After that, one endless tween copies nowPercent into
 * the slider on each update until percent reaches 100, which kills the tweens and sends
 * "progressComplete" upward.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {

	public UISlider slider;
	const float DUMMY_PERCENT = 0.75f;//calculation of 75% of the final progress
	const float REALLY_PERCENT = 0.25f;//calculation of the remaining 25% of the progress
	
	private bool dummyComplete;
	private bool isStart;
	private int percent;
	/// <summary>
	/// NaN means no value is waiting.
	/// </summary>
	private float waitPercent = float.NaN;
	private float nowPercent = 1;
	
	public void StartDummyPercent()
	{
		slider.value = 0;
		Go.to(slider, 1.5f, new GoTweenConfig().floatProp("value", DUMMY_PERCENT).setIterations(1).setEaseType(GoEaseType.QuadIn))
			.setOnCompleteHandler(tween => {
				dummyComplete = true;
				if(!float.IsNaN(waitPercent))
				{
					GoProgress(waitPercent);
				}
			});
	}
	
	public void SetProgress(int percent)
	{
		this.percent = percent;
		// For example, 40 gives 0.75 + 0.4 × 0.25 = 0.85, and 100 gives 1.0.
		nowPercent = DUMMY_PERCENT + this.percent * 0.01f * REALLY_PERCENT;
		if(!dummyComplete)
		{
			waitPercent = nowPercent;
		}
		else if(!isStart)
		{
			GoProgress(nowPercent);
			isStart = true;
		}
	}
	
	private void GoProgress(float value)
	{
		Go.to(slider, 1.0f, new GoTweenConfig().setIterations(-1).setEaseType(GoEaseType.Linear))
			.setOnUpdateHandler(tween => {
				oncomplete();
			});
	}
	
	void oncomplete()
	{
		slider.value = nowPercent;
		if(percent >= 100)
		{
			Go.killAllTweensWithTarget(slider);
			SendMessageUpwards ("progressComplete");
		}
	}
}
