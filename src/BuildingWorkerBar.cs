using System;
using UnityEngine;
using SELSAVIO.I18N;
using WelveLia;

/// <summary>
/// A builder's bar in the chrome: the job's icon, progress and time left, and a "free" mark once
/// the job is short enough to finish for free. A tap raises OnJobHandler with the worker (null
/// while the builder has no job).
/// </summary>
[RequireComponent(typeof(UIButton))]
public class BuildingWorkerBar : MonoBehaviour
{
	public event Action<Worker> OnJobHandler;

	public Worker worker;
	public UISprite ico;
	public UISlider slider;
	public UILabel lblTime;
	public GameObject free;

	void Awake()
	{
		Refresh();
	}

	void Update()
	{
		Refresh();
	}

	public void AddWorker(Worker worker)
	{
		this.worker = worker;
		Refresh();
	}

	public void RemoveWorker(Worker worker)
	{
		if (this.worker != null && worker != null && this.worker.id == worker.id)
		{
			this.worker = null;
			Refresh();
		}
	}

	public void OnClick()
	{
		if (OnJobHandler != null) OnJobHandler(worker);
	}

	private void Refresh()
	{
		bool busy = worker != null && worker.isBusy;
		slider.value = busy ? worker.percent : 0f;
		lblTime.text = busy ? Formatter.FormatTime(worker.Lefttime, false) : I18n.T("common.idle");
		ico.spriteName = busy ? worker.workerico : "ico_builder";
		free.SetActive(busy && worker.Lefttime <= ItemProxy.Instance.getBuildingFreeTime());
	}
}
