/*
 * Progress bar for one worker, usually a march, that tracks elapsed time or gathered resources
 * against server time. Create stores the worker, computes the starting fraction and picks the
 * background and icon. After that, Update recalculates the fraction every frame and adds local
 * frame time between server-time changes so the bar moves smoothly. It also refreshes the button
 * and progress labels. When the bar reaches 1, Update stops itself and raises FinishHandler once.
 * Clicks on the bar and its button are sent up the hierarchy with the worker attached.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;

/// <summary>
/// 战局工人条
/// </summary>
public class WorkerBar : MonoBehaviour
{
    public UISprite icoType;
    public UISlider slider;
    public UILabel lblProgress;
    public UISprite sliderbg;

    /// <summary>
    /// 处理按钮文本
    /// </summary>
    public UILabel lblBtn;

    public Worker worker;

    /// <summary>
    /// Gates Update: Create sets it and a full bar clears it, so FinishHandler fires once per
    /// Create.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// Last fraction taken from server time; if the same value comes back next frame, the server
    /// clock has not moved.
    /// </summary>
    private float percent;
    /// <summary>
    /// Seconds of frame time added since the server-time fraction last changed.
    /// </summary>
    private float passedTime;

	public void Awake()
	{
		// Default icon, replaced when Create finds march data with a listed type.
		icoType.spriteName = "ico_marching";
	}

    public void OnClick() 
    {
        // SendMessageUpwards calls OnWorkerBarClick on this object and its parents, passing the
        // worker.
        SendMessageUpwards("OnWorkerBarClick", worker);
    }

    public void OnButtonClick()
    {
        SendMessageUpwards("OnWorkerBarButtonClick", worker);
    }

    /// <summary>
    /// Gathering marches are identified by sub_type GATHER.
    /// </summary>
    private bool IsGatheringWorker
    {
        get
        {
            return this.worker.sub_type == (int)MarchSubType.GATHER;
        }
    }

    public void Create(Worker worker)
    {
        this.worker = worker;
        if (IsGatheringWorker)
        {
            // Gathering progress counts resources: speed is res_amount per second of duration, and
            // the fraction is resources already got plus elapsed seconds times speed, over
            // res_total. E.g. 1000 over 500 s gives 2 per second; 200 got and 100 s elapsed give
            // 400 of a 1000 total, which is 0.4.
            float speed = (float)worker.marchWorker.res_amount / worker.duration;
            percent = (worker.marchWorker.res_amount_got + (Settings.ServerTime - worker.start_time) * speed) / worker.marchWorker.res_total;
            sliderbg.spriteName = "lvtiao";
        }
        else
        {
            // Other workers use elapsed time over duration, e.g. 30 s of 120 s gives 0.25; a zero
            // duration yields a float infinity or NaN, not an exception.
            percent = (Settings.ServerTime - worker.start_time) * 1f / worker.duration;
            sliderbg.spriteName = "lantiao";
        }
        slider.value = percent;
        isInit = true;

        ChangeIco();
    }

    /// <summary>
    /// 根据行军的状态改变工人条
    /// </summary>
    private void ChangeIco()
    {
        // The icon follows marchWorker.march_type, while the rest of the bar uses worker.sub_type;
        // without march data, and for types not listed below, the current icon stays.
        if (this.worker.marchWorker == null) return;

        switch ((MarchSubType)worker.marchWorker.march_type)
        {
            case MarchSubType.GATHER:
                {
                    icoType.spriteName = "ico_march_gathering";
                    break;
                }
            case MarchSubType.RALLY_RESIDE:
                {
                    icoType.spriteName = "ico_march_rallyside";
                    break;
                }
            case MarchSubType.REINFORCE_RESIDE:
                {
                    icoType.spriteName = "ico_march_reinforce";
                    break;
                }
            case MarchSubType.RESIDE:
                {
                    icoType.spriteName = "ico_march_reside";
                    break;
                }
            case MarchSubType.ATTACK:
            case MarchSubType.BACK:
            case MarchSubType.REINFORCE:
            case MarchSubType.TRANSPORT:
            case MarchSubType.SPY:
            case MarchSubType.RALLY_JOIN:
            case MarchSubType.RALLY_ATTACK_SLAVE:
            case MarchSubType.RALLY_ATTACK_DONE:
            case MarchSubType.BUILD_FOG_TOWER:
            {
                    icoType.spriteName = "ico_marching";
                    break;
                }
            case MarchSubType.RALLY_STARTUP:
                {
                    icoType.spriteName = "ico_march_rallyside";
                     break;
                }
           
        }
    }

    public void Update()
    {
        if (!isInit)
        {
            return;
        }

       // Rally-resident and rally slave marches measure the rally window and its remaining time
       // instead of the march's own times.
       if (worker.type == WorkerType.MARCH)
       {
           switch ((MarchSubType)this.worker.sub_type)
           {
               case MarchSubType.RALLY_RESIDE:
               case MarchSubType.RALLY_ATTACK_SLAVE:
                   UpdateSlider(this.worker.marchWorker.rally_start_time,this.worker.marchWorker.rally_duration,true);
                   break;

               case MarchSubType.GATHER:
                   {
                       UpdateGatherSlider();
                       break;
                   }
               default:
                   UpdateSlider(this.worker.start_time, this.worker.duration);                 
                   break;
           }
       }
       else
       {
           UpdateSlider(this.worker.start_time, this.worker.duration);
       }

		// Reaching 1 stops further updates and reports the worker once to FinishHandler
		// subscribers.
		if (slider.value >= 1f)
		{
			isInit = false;
			if (FinishHandler != null)
			{
				FinishHandler(this.worker);
			}
		}
    }

    private void UpdateSlider(int start_time, int duration,bool isRally = false)
    {
        // When this fraction equals the stored one, the server clock has not advanced, so frame
        // time is added: (duration × fraction + passedTime) / duration. E.g. duration 100,
        // fraction 0.30 and 0.4 s passed give 0.304. A new server fraction is stored and the
        // accumulated time is reset.
        float percent = (float)(Settings.ServerTime - start_time) / duration;
        if (Math.Abs(this.percent - percent) < 0.000001f)
        {
            passedTime += Time.deltaTime;
            percent = ((float)duration * percent + passedTime) / duration;
        }
        else
        {
            this.percent = percent;
            passedTime = 0;
        }
        slider.value = percent;
        if (isRally)
        {
            UpdateViewState(worker.RallyLefttime);
        }
        else
        {
            UpdateViewState(worker.Lefttime);
        }
    }

    private void UpdateGatherSlider()
    {
        float speed = (float)worker.marchWorker.res_amount / worker.duration;
        float percent = (worker.marchWorker.res_amount_got + (Settings.ServerTime - worker.start_time) * speed) / worker.marchWorker.res_total;
        if (Math.Abs(this.percent - percent) < 0.000001f)
        {
            passedTime += Time.deltaTime;
            // Gathering smoothing adds resources rather than seconds: e.g. total 1000, fraction
            // 0.4, speed 2 and 0.5 s passed give (400 + 1) / 1000 = 0.401.
            percent = ((float)worker.marchWorker.res_total * percent + passedTime * speed) / worker.marchWorker.res_total;
        }
        else
        {
            this.percent = percent;
            passedTime = 0;
        }
        slider.value = percent;
        UpdateViewState(worker.Lefttime);
    }

   

    /// <summary>
    /// 更新显示状态
    /// </summary>
    /// <param name="leftTime">剩余时间</param>
    private void UpdateViewState(int leftTime)
    {
        // Only march workers get label text; other worker types only move the slider.
        switch (worker.type)
        {
            case WorkerType.MARCH:
                {
                    ProcessMarchWorker(leftTime);
                    break;
                }
        }
    }

    private void ProcessMarchWorker(int leftTime)
    {
        // Labels follow worker.sub_type; sub-types not listed leave both labels as they were.
        MarchSubType marchType = (MarchSubType)worker.sub_type;
        switch (marchType)
        {
            case MarchSubType.ATTACK:
            case MarchSubType.REINFORCE:
            case MarchSubType.TRANSPORT:
            case MarchSubType.SPY:
            case MarchSubType.RALLY_JOIN:
            case MarchSubType.RALLY_ATTACK_MASTER:
            case MarchSubType.RALLY_ATTACK_DONE:
            case MarchSubType.BUILD_FOG_TOWER:
                    {
                        lblBtn.text = I18n.T("common.speedup");
                        // Moving marches show their target coordinates and the remaining time.
                        lblProgress.text = string.Format("To x:{0} y:{1}\n{2}", worker.marchWorker.end_x, worker.marchWorker.end_y, Formatter.FormatTime(leftTime, false));
                        break;
                    }
            case MarchSubType.BACK:
                    {
                        lblBtn.text = I18n.T("common.speedup");
                        lblProgress.text = string.Format( I18n.T("common.returning") + "\n{0}", Formatter.FormatTime(leftTime, false));
                        break;
                    }
            case MarchSubType.GATHER:
                    {
                        lblBtn.text = I18n.T("common.return");
                        lblProgress.text = string.Format( I18n.T("common.gathering") + "\n{0}", Formatter.FormatTime(leftTime, false));
                        break;
                    }
            case MarchSubType.RESIDE:
                    {
                        lblBtn.text = I18n.T("common.return");
                        // Stationed marches show their position instead of a time, and leave the
                        // progress text unchanged when no march data exists.
                        if (worker.marchWorker != null)
                            lblProgress.text = string.Format(I18n.T("common.camping") + "\nx:{0} y:{1}", worker.marchWorker.end_x, worker.marchWorker.end_y);
                        break;
                    }
            case MarchSubType.REINFORCE_RESIDE:
                    {
                        lblBtn.text = I18n.T("common.return");
                        if (worker.marchWorker != null)
                            lblProgress.text = string.Format( I18n.T("common.reinforcing") + "\nx:{0} y:{1}", 
							                                 worker.marchWorker.end_x, worker.marchWorker.end_y);
                        break;
                    }
                
            case MarchSubType.RALLY_STARTUP:
                {
                    // Rally start-up and rally-resident bars offer a view button with the rally
                    // countdown.
                    lblBtn.text = I18n.T("common.view");
                    lblProgress.text = string.Format( I18n.T("common.rallying") + "\n{0}", Formatter.FormatTime(leftTime, false));
                    break;
                }
            case MarchSubType.RALLY_RESIDE:
                    {
                        lblBtn.text = I18n.T("common.view");
                        lblProgress.text = string.Format( I18n.T("common.rallying") + "\n{0}", Formatter.FormatTime(leftTime, false));
                        break;
                    }
            case MarchSubType.RALLY_ATTACK_SLAVE:
                {
                    lblBtn.text = I18n.T("common.speedup");
                    lblProgress.text = string.Format("To x:{0} y:{1}\n{2}", worker.marchWorker.end_x,
                                                     worker.marchWorker.end_y, Formatter.FormatTime(leftTime, false));
                    break;
                }
        }
    }

   

    /// <summary>
    /// 获取部队总的数量
    /// </summary>
    /// <returns></returns>
    private int GetTotalTroop()
    {
        // Sums the Value of each troop entry; returns 0 when the march data or its troops are
        // missing.
        int totalTroop = 0;
        if (worker.marchWorker != null && worker.marchWorker.troops != null)
        {
            foreach (var unit in worker.marchWorker.troops)
            {
                totalTroop += unit.Value;
            }
        }
        return totalTroop;
    }

    public event Action<Worker> FinishHandler;
}
