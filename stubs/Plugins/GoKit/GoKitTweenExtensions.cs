// Stand-in for GoKit's Transform extension tweens.
using UnityEngine;

public static class GoKitTweenExtensions
{
	/// <summary>Sets the scale to the given value at once and tweens it back to the current scale.</summary>
	public static GoTween scaleFrom(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		Vector3 current = self.localScale;
		self.localScale = isRelative ? current + endValue : endValue;
		return Go.to(self, duration, new GoTweenConfig().scale(current));
	}
}
