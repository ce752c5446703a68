/*
 * Research board that labels six category buttons and, while a research worker is busy, shows that
 * worker's research name, time left, progress and matching effect, refreshed once a second through
 * Unity's InvokeRepeating. Each category button opens its own research content with that worker
 * and keeps the opened ResearchView, so playerResearchChange, driven by the mediator's
 * notification, can redraw it while it is active. initData must run before the click handlers,
 * since they all read the worker field.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using System;
using SELSAVIO.I18N;
using WelveLia;


[ContentID("researchboardview_content")]
[SELSAVIO.MVC.RegisterAttribute(typeof(ResearchBoardViewMediator))]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class ResearchBoardView : GKContent
{
    public UILabel resource;
    public UILabel cityDev;
    public UILabel military;
    public UILabel cityDef;
    public UILabel abilities;
    public UILabel fog;
    public GameObject workerGroup;
    public UILabel lblDesc;
    public UILabel lblTime;
    public UILabel lblDetails;
    public UISlider progressBar;
    public Transform effects;
    public void Awake()
    {
        resource.text = I18n.T("common.resource");
        cityDev.text = I18n.T("city.development");
        military.text = I18n.T("common.military");
        cityDef.text = I18n.T("city.defense");
        abilities.text = I18n.T("common.abilities");
        fog.text = I18n.T("common.fog");
    }

    private ResearchView researchView;
    private WelveLia.Worker worker;
    /// <summary>
    /// Static predicate handed to List.Find: the first worker whose status is BUSY is chosen, and
    /// any later busy workers are ignored.
    /// </summary>
    private static Predicate<WelveLia.Worker> isBusy = (WelveLia.Worker w) =>
    {
        return w.status == WorkerStatus.BUSY;
    };
    public void initData()
    {
        List<WelveLia.Worker> workers = CityProxy.Instance.GetWorkers(WorkerType.RESEARCH);
        worker = workers.Find(isBusy);

        // Cancels the earlier once-a-second loop, so calling initData again does not stack a
        // second InvokeRepeating schedule.
        if (IsInvoking("UpdateTimeLeft"))
        {
            CancelInvoke("UpdateTimeLeft");
        }
        if (worker != null)
        {
            workerGroup.gameObject.SetActive(true);
            UpdateWorker();
            
        }
        else
        {
            workerGroup.gameObject.SetActive(false);
        }
    }
    private void UpdateWorker()
    {
        setEffect();
        // A delay of 0 fills the labels at once. The call then repeats every second until
        // UpdateTimeLeft cancels itself, initData restarts it, or OnDestroy stops it.
        InvokeRepeating("UpdateTimeLeft", 0, 1);
    }
    private void SelectResearchItem()
    {
        int researachId = worker.researchWorker.t_id;
        switch ((ResearchType)ResearchProxy.Instance.getResearchType(researachId.ToString()))
        {
            case ResearchType.MILITARY:

                break;
            case ResearchType.EDUCATION:

                break;
            case ResearchType.CONSTRUCTION:
                break;
            case ResearchType.FOG:
                break;
            case ResearchType.ABILITY:
                break;
        }
    }
    private void UpdateTimeLeft()
    {
        // When the time left reaches zero, or the worker or its research is gone, the loop cancels
        // itself and hides the group; only a later initData shows it again.
        if (worker != null && worker.Lefttime > 0 && worker.researchWorker != null)
        {
            lblDesc.text = ResearchProxy.Instance.getResearchName(worker.researchWorker.t_id.ToString());
            lblTime.text = Formatter.FormatTime(worker.Lefttime, false);
            progressBar.value = worker.percent;
        }
        else
        {
            CancelInvoke("UpdateTimeLeft");
            workerGroup.gameObject.SetActive(false);
        }
    }
    public void clearData()
    {
        // Forgets the earlier sub-panel, so playerResearchChange stops redrawing it until another
        // category is opened.
        researchView = null;
    }
    public void OnDestroy()
    {
        CancelInvoke("UpdateTimeLeft");
    }
    public void onDetailsClick()
    {
        // Reads worker.researchWorker without a check, so it relies on initData having found a
        // busy worker.
        String id = worker.researchWorker.t_id.ToString();
        // to_level is the level under research, so the details show the level below it: research
        // toward level 4 opens details for level 3.
        int afterLv = worker.researchWorker.to_level - 1;
        int tp = ResearchProxy.Instance.getResearchType(id);

        ResearchNode itemVo = new ResearchNode();
        itemVo.set(id, afterLv, tp, false, true);
        window.ShowContent("researchinfoview_content", itemVo);
    }
    public void onResourceClick()
    {
        window.ShowContent("researchresview_content", worker);
        // Keeps the newly current content for playerResearchChange. The explicit cast throws
        // InvalidCastException if that content is not a ResearchView.
        researchView = (ResearchView)window.getCurrentContent();
    }
    public void onCityDevClick()
    {
        window.ShowContent("researchcitydevview_content", worker);
        researchView = (ResearchView)window.getCurrentContent();

    }
    public void onMilitaryClick()
    {
        window.ShowContent("researchmilitaryview_content", worker);
        researchView = (ResearchView)window.getCurrentContent();
    }
    public void onCityDefClick()
    {
        window.ShowContent("researchcitydefview_content", worker);
        researchView = (ResearchView)window.getCurrentContent();
    }
    public void onAbilitiesClick()
    {
        window.ShowContent("researchabilitiesview_content", worker);
        researchView = (ResearchView)window.getCurrentContent();
    }
    public void onFogClick()
    {
        window.ShowContent("researchfogview_content", worker);
        researchView = (ResearchView)window.getCurrentContent();
    }
    public void playerResearchChange()
    {
        // Redraws only a sub-panel that is still active, using the worker from the last initData
        // and the panel's own type, so the same category is shown again.
        if (researchView != null && researchView.gameObject.activeSelf == true)
            researchView.setData(worker, researchView.type);
    }

    private void setEffect()
    {
        if (worker != null && worker.researchWorker != null)
        {
            string id = worker.researchWorker.t_id.ToString();

            string tp = ResearchProxy.Instance.getResearchType(id).ToString();

            // Effect children are named after research type numbers. The child whose name equals
            // the current type is shown and all others are hidden; for example, type 3 shows the
            // child named "3". With no busy worker, the children keep their current state.
            int count = effects.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform trans = effects.GetChild(i);
                if (trans.name == tp)
                {
                    trans.gameObject.SetActive(true);
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
        }
    }
}
