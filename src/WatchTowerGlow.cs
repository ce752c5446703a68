/*
 * Pulsing glow behind the watchtower button, coloured by city state. Play shows the object, loads
 * that state's texture and ping-pongs the alpha between 1 and 0 over 0.7 seconds. Stop hides it
 * and disables the tween. Button presses are sent up the hierarchy as OnWatchTowerClick.
 */
using UnityEngine;
using System.Collections.Generic;
using WelveLia;

public class WatchTowerGlow : MonoBehaviour {
	public UITexture glow;
	public UIButton btnWatchTower;
	private TweenAlpha tween;

	private Dictionary<CityStatesConstants, string> glowDic = new Dictionary<CityStatesConstants, string>() {
		{CityStatesConstants.WARNING, "Textures/Glow_red"},
		{CityStatesConstants.REINFORCE_TROOPS, "Textures/Glow_blue"},
		{CityStatesConstants.REINFORCE_RES, "Textures/Glow_green"} 
	};

	public void Awake() {
	}

	public void Play(CityStatesConstants state) {

		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(true);
		}
		// Only the three mapped states have a texture; any other state makes the dictionary throw
		// KeyNotFoundException.
		glow.mainTexture = Resources.Load<Texture2D>(glowDic[state]);

		glow.alpha = 1;
		tween = TweenAlpha.Begin(glow.gameObject, 0.7f, 0);
		tween.style = UITweener.Style.PingPong;
		tween.Play(true);
	}

	public void Stop() {
		if (gameObject.activeInHierarchy) {
			gameObject.SetActive(false);
			if (tween != null) {
				tween.enabled = false;
			}
		}
	}

	public void OnWatchTower() {
		SendMessageUpwards("OnWatchTowerClick");
	}
}
