/*
 * Periodically shows an adviser tip. While the component is enabled, ShowTip runs every
 * intervalTime seconds and does nothing if a window is open or the toggle is off. Otherwise it
 * takes a tip from GetTip, sets the label, plays the show tweens and schedules HideTip after the
 * tip's TIME. GetTip collects config entries whose castle-level range and extra conditions match,
 * adds one generated entry per free helper worker, sorts the result, and cycles through it,
 * restarting from the first entry whenever the list of IDs changes. TweenComplete deactivates the
 * tip object after the tweens have played in reverse.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;
using System;
using WelveLia;

public class HelperTip : MonoBehaviour {
	public UILabel tipLabel;
	public GameObject tipObj;
	public TweenScale tweenScale;
	public TweenAlpha tweenAlpha;
	/// <summary>
	/// The last candidate list, in order. Each new list is compared against it by ID.
	/// </summary>
	private List<AdviserGDS> tipList = new List<AdviserGDS>();
	/// <summary>
	/// Index of the next tip to return from tipList.
	/// </summary>
	private int current=0;

	/// <summary>
	/// Seconds between tips; Awake replaces it with the value from HelperProxy.GetAdviserTime.
	/// </summary>
	private int intervalTime = 20;

	void Awake () {
		intervalTime = HelperProxy.GetAdviserTime ();
	}

	/// <summary>
	/// True means tips are shown. A missing key counts as true, and a stored 0 turns tips off.
	/// </summary>
	bool TipShut {
		get {
			if (PlayerPrefs.HasKey ("adviser_toggle")) {
				return Convert.ToBoolean (PlayerPrefs.GetInt ("adviser_toggle"));
			}
			return true;
		}

	}

	public  AdviserGDS GetTip () {
		BuildingVO castle = CityProxy.Instance.City.getCastleBuilding ();
		List<AdviserGDS> temp = GDSManager.Instance.adviserGDS;
		List<AdviserGDS> list = new List<AdviserGDS>();
		for (int i = 0; i < temp.Count; i++)
		{
			switch ((TaskType)temp[i].TYPE)
			{
				case TaskType.BUILDING:
					// The level range is half-open. For example, LEVEL_BEGIN 5 and LEVEL_OVER 10
					// match castle levels 5 through 9.
					if (castle.level >= temp[i].LEVEL_BEGIN && castle.level < temp[i].LEVEL_OVER)
					{
						list.Add(temp[i]);
					}
					break;
				case TaskType.JOIN_ALLIANCE:
					if (castle.level >= temp[i].LEVEL_BEGIN && castle.level < temp[i].LEVEL_OVER && AllianceProxy.Instance.HasAlliance == false)
					{
					    list.Add(temp[i]);
					}
					break;
				case TaskType.ACTIVE_VIP:
					if (castle.level >= temp[i].LEVEL_BEGIN && castle.level < temp[i].LEVEL_OVER && VIPProxy.Instance.isVipActive() == false)
					{
					    list.Add(temp[i]);
					}
					break;
			}
		}

		var helpers = HelperProxy.Instance.GetFreeHelperWorkers();
		int index = 1;
		for (int i = 0;i < helpers.Count;i++){
			AdviserGDS helper = new AdviserGDS();
			// Generated IDs continue after the ID of the last config entry: with a last ID of 100,
			// the helpers get 101, 102 and so on. This reads temp's last element, so the config
			// list must not be empty.
			helper.ID = temp[temp.Count-1].ID + index++;
			helper.LEVEL_BEGIN = HelperProxy.GetOpenLevel();
			// Helper entries use a fixed level range, priority 2 and a 5-second display. Their KEY
			// holds text that ShowTip displays without translating.
			helper.LEVEL_OVER = 30;
			helper.TYPE = (int)TaskType.HELPER;
			helper.KEY = helpers[i].detail;
			helper.PRIORITY = 2;
			helper.TIME = 5;

			list.Add(helper);
		}

		list.Sort ((AdviserGDS a, AdviserGDS b) => {
			if (a.PRIORITY < b.PRIORITY) {
				return -1;
			} else if (a.PRIORITY == b.PRIORITY) {
				return 0;
			} else {
				return 1;
			}
		});

		// Entries whose LEVEL_BEGIN equals the castle level come first; otherwise lower PRIORITY
		// comes first. Example at castle 8: a.BEGIN 8 and b.BEGIN 3 give distances 0 and 5, so a
		// sorts first. Swap them and the result is 1, which again puts the level-8 entry first.
		list.Sort ((AdviserGDS a, AdviserGDS b) => {
			if (a.LEVEL_BEGIN == castle.level || b.LEVEL_BEGIN == castle.level) {
				if (Mathf.Abs (castle.level - a.LEVEL_BEGIN) < Mathf.Abs (castle.level - b.LEVEL_BEGIN)) {
					return -1;
				} else if (Mathf.Abs (castle.level - a.LEVEL_BEGIN) == Mathf.Abs (castle.level - b.LEVEL_BEGIN)) {
					if (a.PRIORITY < b.PRIORITY) {
						return -1;
					} else if (a.PRIORITY == b.PRIORITY) {
						return 0;
					} else if (a.PRIORITY > b.PRIORITY) {
						return 1;
					}
				} else {
					return 1;
				}
			} 
			if (a.PRIORITY < b.PRIORITY) {
				return -1;
			} else if (a.PRIORITY == b.PRIORITY) {
				return 0;
			} else {
				return 1;
			}

		});


		// same stays true only when both lists have the same length and the same IDs in the same
		// order.
		bool same = true;
		if (tipList.Count != list.Count) {
			same = false;
		} else {
			for (int i = 0; i < tipList.Count; i++) {
				if (tipList [i].ID != list [i].ID) {
					same = false;
					break;
				}
			}
		}

		// With no candidates, tipList and current are left unchanged and ShowTip shows nothing.
		if (list.Count == 0) {
			return null;
		}

		if (same) {
			// current wraps to 0 past the end and then advances after each return, so repeated
			// calls with an unchanged list cycle A, B, C, A.
			if (current > tipList.Count - 1) {

				current = 0;

			}
			return tipList [current++];		
		} else {
			
			tipList.Clear();
			// A changed list replaces the old one and the rotation restarts at its first entry.
			tipList = list;

			current = 0;

			return tipList [current++];
		} 
	}

	void ShowTip () {
		if (MainGame.Instance.frame.HaveOpenWindows)
		{
			return;
		}
		if (TipShut)
		{
			AdviserGDS vo = GetTip();
			if (vo == null) {
				return;
			}
			tipObj.SetActive(true);
			// Helper tips already hold display text; every other tip's KEY is translated through
			// I18n.
			if (vo.TYPE == (int)TaskType.HELPER){
				tipLabel.text = vo.KEY;
			}else{
				tipLabel.text = I18n.T(vo.KEY);
			}

			Invoke("HideTip", vo.TIME);
			tweenScale.PlayForward();
			tweenAlpha.PlayForward();
		}
	}

	void HideTip () {

		tweenScale.PlayReverse ();
		tweenAlpha.PlayReverse ();
	}

	/// <summary>
	/// Acts only when the tweens were playing in reverse, so finishing the forward play leaves the
	/// tip visible.
	/// </summary>
	public void TweenComplete()
	{
		if (tweenScale.direction == AnimationOrTween.Direction.Reverse)
		{
			tipObj.SetActive(false);
		}
	}

	void OnEnable() {
		// The first tip appears after intervalTime seconds. OnDisable cancels the schedule, so
		// re-enabling does not stack a second one.
		InvokeRepeating ("ShowTip", intervalTime, intervalTime);
	}

	void OnDisable () {
		if (IsInvoking ("ShowTip")) {
			CancelInvoke("ShowTip");
		}
	}
}
