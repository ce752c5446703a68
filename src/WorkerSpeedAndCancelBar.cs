/*
 * Bar for a running job that refreshes once per second with the remaining time, a progress value
 * and a job description, and offers cancel and speed-up actions. UpdateWorker stores the worker
 * and window and restarts the repeating UpdateLeftTime call. That call stops when time runs out
 * and hides the window if isAutoClose is set. For research and hospital jobs that have not yet
 * sent alliance help, the speed-up button is relabelled as alliance help, and OnSpeedUp sends a
 * help request instead of speeding the job up.
 */
using SELSAVIO;
using UnityEngine;
using WelveLia;
using I18N = SELSAVIO.I18N.I18n;
using System.Collections.Generic;

public class WorkerSpeedAndCancelBar : MonoBehaviour
{
	public UIButton btnCancel;
	
	public UIButton btnSpeedup;

    public UILabel lblSpeedup;
	
	public UISlider progressBar;
	
	public UILabel lblDesc;
	
	public UILabel lblTime;
	
	Worker worker;

    GKWindow window;
	
	bool isAutoClose = true;

    public void UpdateWorker(Worker worker, GKWindow window, bool isAutoClose = true)
	{
		this.worker = worker;
        this.window = window;
		this.isAutoClose = isAutoClose;
		UpdateLeftTime();
		// Cancels any earlier repeat, so calling UpdateWorker again does not leave two timers
		// running.
		if(IsInvoking("UpdateLeftTime"))
		{
			CancelInvoke("UpdateLeftTime");
		}
		
		InvokeRepeating("UpdateLeftTime", 0, 1);
	}

	void UpdateLeftTime()
	{
        if (!AllianceHelpProxy.Instance.HaveSendHelp(worker))
        {
            if (worker.type == WorkerType.RESEARCH || worker.type == WorkerType.HOSPITAL)
            {
                lblSpeedup.text = I18N.T("common.alliancehelp");
            }
            else
            {
                lblSpeedup.text = I18N.T("common.speedup");
            }
        }
        else
        {
            lblSpeedup.text = I18N.T("common.speedup");
        }
		if(worker.Lefttime > 0)
		{
			UpdateDesc();
			lblTime.text = Formatter.FormatTime(worker.Lefttime, false);
			// Any percent whose integer part is 1, from 1.0 up to just below 2, shows an empty bar
			// instead of a full one.
			if((int)worker.percent == 1)
			{
				progressBar.value = 0;
			}
			else
			{
				progressBar.value = worker.percent;
			}
		}
		else
		{
			CancelInvoke("UpdateLeftTime");
			if(isAutoClose)
			{
				GKFrameManager.Instance.Hide(window.id);
			}
		}
	}

	void UpdateDesc()
	{
		lblDesc.text = string.Empty;
		string buildingName = string.Empty;
		int count = 0;
		
		switch(worker.type)
		{
		case WorkerType.BUILDING:
			// When no building has the job's id, the description stays empty. Otherwise it shows
			// the translated building name followed by the level prefix and to_level.
			var building = CityProxy.Instance.City.FindBuildingById(worker.buildingWorker.b_id);
			if(building != null)
			{
				var typename = CityProxy.Instance.City.FindBuildingById(worker.buildingWorker.b_id).type_name;
				buildingName = I18N.T("building." + typename + ".name");
				int level = worker.buildingWorker.to_level;
				lblDesc.text = buildingName + " " + I18N.T("common.lv") + level.ToString();
			}
			
			break;
		case WorkerType.BARRACKS:
		case WorkerType.RANGE:
		case WorkerType.STABLES:
		case WorkerType.CHAIOT:
        case WorkerType.TRAP:
			// Troop jobs show the troop name and count, such as the name followed by x20.
			buildingName = TroopProxy.Instance.GetTroopVOById(worker.troopWorker.t_type).name;
			count = worker.troopWorker.t_count;
			lblDesc.text = buildingName + " x" + count;
			break;
		case WorkerType.RESEARCH:
			lblDesc.text = string.Empty;
			break;
		case WorkerType.EQUIPMENT:
			lblDesc.text = string.Empty;
			break;
		case WorkerType.HOSPITAL:
			count = 0;
			// Adds up every count in the heal list, so 30 and 15 give 45, and passes the sum as
			// the num argument of the translated text.
			if(worker.healTroops != null && worker.healTroops.troop_list != null)
            {
                foreach (KeyValuePair<string, int> item in worker.healTroops.troop_list)
                {
                    count += item.Value;
                }
            }

            Dictionary<string, object> args = new Dictionary<string, object>();
            args["num"] = count;
            lblDesc.text = I18N.T("common.hospital.healing_troops_number", args);
			break;
		}
	}

    public void OnCancel()
	{
		switch(worker.type)
		{
		case WorkerType.BUILDING:
			// Building jobs are cancelled at once with a BuildingVO made from the city, its id set
			// to the job's building. Troop, research and equipment jobs ask for confirmation first
			// and send the cancel only from the yes callback. Other types, such as hospital, do
			// nothing here.
			var buildingVO = new BuildingVO(CityProxy.Instance.City);
			buildingVO.id = worker.buildingWorker.b_id;
			NetProxy.Instance.OnBuildingCancelJob(worker, buildingVO);
			break;
		case WorkerType.BARRACKS:
		case WorkerType.RANGE:
		case WorkerType.STABLES:
		case WorkerType.CHAIOT:
        case WorkerType.TRAP:
            GKAlert.Show(I18N.T("alert.notice.cancel_train"), I18N.T("common.notice"), ALERT_LEVEL.NOTICE, ALERT_TYPE.ALERT_OK_CANCEL, I18N.T("common.yes"), delegate() {
                NetProxy.Instance.OnTrainCancel(worker.id);
            }, null, I18N.T("common.no"), NGUIText.Alignment.Center);
			break;
		case WorkerType.RESEARCH:
            GKAlert.Show(I18N.T("alert.notice.cancel_research"), I18N.T("common.notice"), ALERT_LEVEL.NOTICE, ALERT_TYPE.ALERT_OK_CANCEL, I18N.T("common.yes"), delegate() {
                NetProxy.Instance.OnCancelResearch(worker.id);
            }, null, I18N.T("common.no"), NGUIText.Alignment.Center);
			break;
		case WorkerType.EQUIPMENT:
            GKAlert.Show(I18N.T("alert.notice.cancel_equipment"), I18N.T("common.notice"), ALERT_LEVEL.NOTICE, ALERT_TYPE.ALERT_OK_CANCEL, I18N.T("common.yes"), delegate() {
                NetProxy.Instance.OnEquipmentCancelCraft(worker.id);
            }, null, I18N.T("common.no"), NGUIText.Alignment.Center);
			break;
		}
	}

	public void OnSpeedUp()
	{
        if (!AllianceHelpProxy.Instance.HaveSendHelp(worker))
        {
            if (worker.type == WorkerType.RESEARCH || worker.type == WorkerType.HOSPITAL)
            {
                // The help job is removed before the request is sent. The first callback removes
                // it for good, and the second shows it again.
                CityProxy.Instance.RemoveHelpJob(worker.id);
                AllianceHelpProxy.Instance.SendAllianceHelp(worker.id, delegate ()
                {
                    CityProxy.Instance.RemoveHelpJobFinal(worker.id);
                }, delegate ()
                {
                    CityProxy.Instance.ShowHelpJobFinal(worker.id);
                });
            }
            else
            {
                WorkerProxy.Instance.SpeedUp(worker);
            }
        }
        else
        {
            WorkerProxy.Instance.SpeedUp(worker);
        }
	}
}
