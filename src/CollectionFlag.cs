using System;
using UnityEngine;
using WelveLia;

/// <summary>
/// A flag floating over a city building. A resource or troop flag (buildVO set) fills with the
/// collectable amount and a tap collects it; a help flag (worker set) asks the alliance for help;
/// a free flag (worker and the help callbacks set) shows only while the build can be finished for
/// free, and a tap finishes it.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class CollectionFlag : MonoBehaviour
{
	public BuildingVO buildVO;
	public Worker worker;
	public Action showHelpCallBack;
	public Action removeHelpCallBack;

	public UISlider progress;
	public UITexture ico;

	private int freeState = -1;

	public virtual void SetPrecent(float percent)
	{
		progress.value = Mathf.Clamp01(percent);
	}

	/// <summary>
	/// Free flags only. While the job is too long to finish for free the alliance help flag is
	/// shown instead; once it fits, the help flag goes and the free mark shows.
	/// </summary>
	public void SetFreeStatus()
	{
		bool canFree = worker != null && worker.isBusy && worker.Lefttime <= ItemProxy.Instance.getBuildingFreeTime();
		int state = canFree ? 1 : 0;
		if (state == freeState) return;
		freeState = state;
		ico.gameObject.SetActive(canFree);
		if (canFree)
		{
			if (removeHelpCallBack != null) removeHelpCallBack();
		}
		else if (showHelpCallBack != null)
		{
			showHelpCallBack();
		}
	}

	private bool IsFreeFlag
	{
		get { return showHelpCallBack != null || removeHelpCallBack != null; }
	}

	public void OnCollection()
	{
		if (IsFreeFlag)
		{
			if (freeState == 1) CityProxy.Instance.PressFreeJob(worker);
		}
		else if (worker != null)
		{
			SendMessageUpwards("OnAllianceHelpClick", worker);
		}
		else if (buildVO != null)
		{
			// The castle flag is the fire on the castle: a tap opens its durability view.
			if (buildVO.type_id == (int)BuildingConstants.CASTLE)
				SendMessage("OnClickCastleFire", SendMessageOptions.DontRequireReceiver);
			else
				SendMessageUpwards("OnCollectionClick", buildVO);
		}
	}

	public void OnClick()
	{
		OnCollection();
	}
}
