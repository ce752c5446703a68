/*
 * Shows fading experience and power changes in the screen center, 2.2 seconds after the call. Only
 * nonzero changes appear. With one change, its row sits in the middle and the other is hidden;
 * with two, experience sits above power.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections;
using UnityEngine;

public class ScreenCenterFlyEffect : FlyEffect
{
	private const float duration = 1.5f;

	private readonly Vector3 FROM_POS = new Vector3 (0, 0, 0);
	private readonly Vector3 TO_POS = new Vector3 (0, 0, 0);

	private readonly Vector3 EXP_LOCAL_POS = new Vector3 (-16, +10f, 0);
	private readonly Vector3 POWER_LOCAL_POS = new Vector3 (-16, -30f, 0);
	private readonly Vector3 MIDDLE_LOCAL_POS = new Vector3 (-16, -8f, 0);

	public void expPowerFly(int diffExp, long diffPower)
	{
		int count = 0;
		if (diffExp != 0) {
			count++;
		}

		if (diffPower != 0) {
			count++;
		}

		// With both changes zero, no icon is made and no coroutine starts.
		if (count == 0) {
			return;
		}

		StartCoroutine(expPowerFlying(diffExp, diffPower, count));
	}
	
	private IEnumerator expPowerFlying (int diffExp, long diffPower, int count)
	{
		yield return new WaitForSeconds (2.2f);

		// The fly icon from the base must be an ExpPowerFlyIcon or this cast throws; FROM_POS and
		// TO_POS are both zero.
		ExpPowerFlyIcon flyIcon = (ExpPowerFlyIcon)flyTween(FROM_POS, TO_POS, null);
		if (diffExp != 0) {
			flyIcon.expLabel.text = I18n.T ("common.xp");
			if (diffExp>0) {
				// Gains get a plus sign and the add color, while losses already carry their minus
				// sign: 5 shows +5 and -5 shows -5.
				flyIcon.expValue.text = "+" + diffExp;
                ItemProxy.Instance.setAddTextColor(flyIcon.expValue);
			} else {
				flyIcon.expValue.text = diffExp + "";
                ItemProxy.Instance.setSubTextColor(flyIcon.expValue);
			}
			flyIcon.exp.SetActive(true);

			if (1 == count) {
				flyIcon.exp.transform.localPosition = MIDDLE_LOCAL_POS;
				flyIcon.power.SetActive(false);
			} else {
				flyIcon.exp.transform.localPosition = EXP_LOCAL_POS;
			}
		}

		if (diffPower != 0) {
			flyIcon.powerLabel.text = I18n.T ("common.power");
			if (diffPower>0) {
				flyIcon.powerValue.text = "+" + diffPower;
                ItemProxy.Instance.setAddTextColor(flyIcon.powerValue);
			} else {
				flyIcon.powerValue.text = diffPower + "";
                ItemProxy.Instance.setSubTextColor(flyIcon.powerValue);
			}
			flyIcon.power.SetActive(true);
			
			if (1 == count) {
				flyIcon.power.transform.localPosition = MIDDLE_LOCAL_POS;
				flyIcon.exp.SetActive(false);
			} else {
				flyIcon.power.transform.localPosition = POWER_LOCAL_POS;
			}
		}

		TweenAlpha tweenAlpha = flyIcon.gameObject.GetComponent<TweenAlpha>();
		// The fade uses the same 1.5 second duration as the flight.
		tweenAlpha.duration = duration;
		tweenAlpha.PlayForward ();
	}

	private FlyIcon flyTween(Vector3 resPos, Vector3 desPos, string sprite)
	{
		return collectResTween(resPos, desPos, duration, sprite, null, 10f, 0, false, false, false, 0f);
	}
}
