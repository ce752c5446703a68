/*
 * Plays a castle teleport. The castle snaps to the TweenPosition start, then slides and fades in
 * with a trail, and the castle overlays on the parent HexCell stay hidden until the effects end.
 * Smoke and the end-of-effect timeline start when onCityTweenFinished is called. isPlaying stays
 * true from play until resumeObjects runs, and reset uses it to cut a running sequence short.
 */
using UnityEngine;

public class CityTeleportAnimation : MonoBehaviour{
	public CityTeleportAnimation(){}

	public bool isPlaying{get;set;}

	public void play(){
		TweenPosition position = GetComponent<TweenPosition>();
		transform.localPosition = position.from;

		cityTweenPositionStart();
		cityTrailStart();
		hideObjects();
		isPlaying = true;
	}

	public void onCityTweenFinished(){
		citySmokeStart();
		// Timeline after the tween ends: the trail goes off at 0.25 s, the smoke goes off at 1.0
		// s, and the overlays come back at 1.3 s.
		Invoke("cityTrailStop",0.25f);
		Invoke("citySmokeStop",1.0f);

		Invoke("resumeObjects",1.3f);

		SoundManager.Instance.PlaySound("teleport",null,0,false);
	}

	private void cityTweenPositionStart(){
		TweenPosition position = GetComponent<TweenPosition>();
		position.ResetToBeginning();
		position.PlayForward();
		TweenAlpha alpha = GetComponent<TweenAlpha>();
		alpha.ResetToBeginning();
		alpha.PlayForward();
	}

	private void cityTrailStart(){
		TrailRenderer trail = GetComponent<TrailRenderer>();
		// Clearing the trail before enabling it drops points left from an earlier run.
		trail.Clear();
		trail.enabled = true;
	}

	private void citySmokeStart(){
		Transform partical = transform.FindChild("partical_system");
		if(partical != null){
			partical.gameObject.SetActive(true);
		}
	}

	private void hideObjects(){
		HexCell cell = transform.parent.GetComponent<HexCell>();
		if(cell != null){
			cell.HideCastleState();
		}
	}

	protected void cityTrailStop(){
		TrailRenderer trail = GetComponent<TrailRenderer>();
		trail.enabled = false;
	}

	protected void citySmokeStop(){
		Transform partical = transform.FindChild("partical_system");
		if(partical != null){
			partical.gameObject.SetActive(false);
		}
	}

	protected void resumeObjects(){
		HexCell cell = transform.parent.GetComponent<HexCell>();
		if(cell != null){
			cell.ShowCastleState();
		}
		isPlaying = false;
	}

	public void reset(){
		if(isPlaying){
			// Pending callbacks are cancelled so that none of them fires after the state is
			// restored below.
			if( IsInvoking("cityTrailStop") ){
				CancelInvoke("cityTrailStop");
			}
			
			if( IsInvoking("citySmokeStop") ){
				CancelInvoke("citySmokeStop");
			}
			
			if( IsInvoking("resumeObjects") ){
				CancelInvoke("resumeObjects");
			}

			TweenPosition position = GetComponent<TweenPosition>();
			// Both tweens are rewound and disabled so they stop partway instead of finishing on
			// their own.
			position.ResetToBeginning();
			position.enabled = false;
			TweenAlpha alpha = GetComponent<TweenAlpha>();
			alpha.ResetToBeginning();
			alpha.enabled = false;
			
			cityTrailStop();
			citySmokeStop();
			
			resumeObjects();

			isPlaying = false;
		}
	}
}
