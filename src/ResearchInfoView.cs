/*
 * Fills a research detail panel from a ResearchNode and sends the requests to start research.
 * initData is the single entry point. It copies the node into mainResearch and reads current and
 * next-level data from ResearchProxy. It then fills the rank, XP, power and cost widgets and picks
 * one bottom state: requirements, max level, or research buttons. After that it centres the lock
 * or max icon beside the requirement text, and it overrides the bottom area when a research worker
 * is busy. It stores nextResearchVO and instantResearchGold, which OnClickResearch and
 * OnClickInstantResearch read later, so initData must run before either button acts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;
using GKView;


/// <summary>
/// The content id names this panel inside its window, and the Register attribute pairs it with
/// ResearchInfoViewMediator, which is what calls initData.
/// </summary>
[ContentID("researchinfoview_content")]
[Register(typeof(ResearchInfoViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ResearchInfoView : GKContent
{

    /// <summary>
    /// Display tile inside the panel. initData sets it with isChangeColor false, so its icon and
    /// level colors never go gray here.
    /// </summary>
    public ResearchNode mainResearch;
    public UILabel researchDescLabel;
    public UILabel thisRankLabel;
    public UILabel nextRankLabel;
    public UIProgressBar thisRankProgress;
    public UIProgressBar nextRankProgress;
    public UILabel nextExpLabel;
    public UILabel nextExpNumberLabel;
    public UILabel nextPowerLabel;
    public UILabel nextPowerNumberLabel;
    public UILabel requirementLabel;
    public UILabel researchLabel;
    public UISprite timeContainer;
    public UILabel researchTimeLabel;
    public UISprite icoTime;
    public UILabel instantResearchLabel;
    public UISprite goldContainer;
    public UILabel instantResearchGoldLabel;
    public UISprite icoGold;
    public GameObject buttonsGO;
    public GameObject requirementGO;
    public GameObject nextsGO;
    /// <summary>
    /// Awake replaces this reference with a clone parented under the panel, so later SetActive and
    /// SetData calls act on that copy.
    /// </summary>
    public BuildCost cost;
    public UISprite icoLock;
    public UISprite icoMax;
    public GameObject workerGroup;
    public UILabel busyObject;
    public WorkerSpeedAndCancelBar workerBarPrefab;
    public GameObject detailButton;

    /// <summary>
    /// Computed only in the research-button branch of initData. In other states it keeps its
    /// previous value, which OnClickInstantResearch sends as the gold amount.
    /// </summary>
    public int instantResearchGold { get; set; }
    /// <summary>
    /// Created once on first need and reused by every later initData call.
    /// </summary>
    private WorkerSpeedAndCancelBar workerBar;
    /// <summary>
    /// Data for the level that the next research would reach, or null at max level. At level 0 the
    /// entry fetched for level 0 itself is used as this next step.
    /// </summary>
    private ResearchVO nextResearchVO;
    /// <summary>
    /// First busy research worker found by the latest initData call.
    /// </summary>
    private Worker worker;

    public void Awake()
    {
        nextExpLabel.text = I18n.T("common.xp") + ": ";
        nextPowerLabel.text = I18n.T("common.power") + ": ";
        busyObject.text = I18n.T("common.busy");
        thisRankProgress.gameObject.SetActive(true);
        nextRankProgress.gameObject.SetActive(true);
        // Instantiate copies the assigned object, and Reset plus the fixed local position place
        // the copy inside this panel.
        cost = Instantiate<BuildCost>(cost);
        cost.transform.parent = transform;
        cost.transform.Reset();
        cost.transform.localPosition = new Vector3(466.8f, -305.3f, 0);
    }


    public void initData(ResearchNode main)
    {
        // Reset on every call because the lock layout below may switch to ResizeHeight with a
        // two-line cap. With ResizeFreely the label width measured for centering reflects the full
        // text.
        requirementLabel.overflowMethod = UILabel.Overflow.ResizeFreely;        

        requirementLabel.text = string.Empty;
        // Default is lock icon shown and max icon hidden. Only the max branch swaps them, and the
        // layout code further down keys off whichever is active.
        icoMax.gameObject.SetActive(false);
        icoLock.gameObject.SetActive(true);

        // Counts as max when the level reaches or passes maxLevel.
        bool max = main.Level >= main.maxLevel;
        int state = main.researchState;

        ResearchVO mainVo = ResearchProxy.Instance.getResearchVO(main.ID, main.Level);

        nextResearchVO = null;
        mainResearch.set(main.ID, main.Level, main.Type, false, false);
        researchDescLabel.text = ResearchProxy.Instance.getResearchDesc(main.ID);

        // The detail button only makes sense for research that has more than one level.
        detailButton.SetActive(mainVo.ResearchGDS.MAX_LEVEL > 1);

        int unit = 0;
        float thisRank = 0;
        float nextRank = 0;
        int nextExp = 0;
        int nextPower = 0;
        // Three cases: unresearched (only a next rank), maxed (only a current rank), or in between
        // (both ranks plus the XP and power deltas).
        if (mainResearch.Level == 0)
        { 
            nextResearchVO = mainVo;
            unit = nextResearchVO.reqEffect1;
            thisRank = 0;
            // Rank values are shown as absolute, so an effect value of -15 displays as 15.
            nextRank = Mathf.Abs(nextResearchVO.reqEffect1Value);

            nextExp = nextResearchVO.rewardXP;
            nextPower = nextResearchVO.rewardPower;
        }
        else if (max)
        {
            unit = mainVo.reqEffect1;
            thisRank = Mathf.Abs(mainVo.reqEffect1Value);
        }
        else
        {
            unit = mainVo.reqEffect1;
            thisRank = Mathf.Abs(mainVo.reqEffect1Value);

            nextResearchVO = ResearchProxy.Instance.getResearchVO(main.ID, main.Level + 1);
            nextRank = Mathf.Abs(nextResearchVO.reqEffect1Value);

            nextExp = nextResearchVO.rewardXP;
            // XP shows the full reward of the next level, while power shows only the gain; for
            // example, 200 now and 350 next displays +150.
            nextPower = nextResearchVO.rewardPower - mainVo.rewardPower;
        }
        // The suffix is "%" or empty and decides both the label unit and whether the progress bars
        // fill.
        string type = unitType(unit);
        if (max)
        {
            thisRankLabel.text = I18n.T("this.rank") + ": " + thisRank + type;
            // Only percentage units fill the bar, so 25% gives a value of 0.25. Other units leave
            // the bar empty.
            if (type == "%")
            {
                thisRankProgress.value = thisRank / 100f;
            }
            else
            {
                thisRankProgress.value = 0;
            }

            // At max there is no next rank or cost to show.
            nextsGO.SetActive(false);
            cost.gameObject.SetActive(false);
        }
        else
        {
            thisRankLabel.text = I18n.T("this.rank") + ": " + thisRank + type;
            if (type == "%")
            {
                thisRankProgress.value = thisRank / 100f;
            }
            else
            {
                thisRankProgress.value = 0;
            }

            // In this branch nextResearchVO is set, so its cost and rewards can be read.
            nextsGO.gameObject.SetActive(true);
            nextRankLabel.text = I18n.T("next.rank") + ": " + nextRank + type;
            if (type == "%")
            {
                nextRankProgress.value = nextRank / 100f;
            }
            else
            {
                nextRankProgress.value = 0;
            }

            nextExpNumberLabel.text = "+" + nextExp.FormatWithComma();
            nextPowerNumberLabel.text = "+" + nextPower.FormatWithComma();
            ItemProxy.Instance.setAddTextColor(nextExpNumberLabel);
            ItemProxy.Instance.setAddTextColor(nextPowerNumberLabel);

            Utils.ConnectLabel(nextExpLabel, nextExpNumberLabel, 0, false);
            Utils.ConnectLabel(nextPowerLabel, nextPowerNumberLabel, 0, false);

            cost.gameObject.SetActive(true);
            cost.SetData(nextResearchVO.cost);
        }

        // Locked and blocked states (on the node) show requirements instead of buttons.
        // This branch reads nextResearchVO, which is only set when the research is not at max
        // level.
        if (state == ResearchProxy.RESEARCHSTATE_LOCK || state == ResearchProxy.RESEARCHSTATE_BLOCK)
        {
            buttonsGO.SetActive(false);
            requirementGO.SetActive(true);
            requirementLabel.fontSize = 24;
            
            string text = I18n.T("common.and");
            // The building-level requirement always comes first. Each part gets its own color tag
            // depending on whether that requirement still blocks.
            bool isBuildingLock = ResearchProxy.Instance.isBuildingLock(nextResearchVO);
            string buildingText = (isBuildingLock ? "[ce8100]" : "[c5b5b3]") + string.Format(I18n.T("college.requirement.collegelevel"), nextResearchVO.reqBuilding1LV);

            string tech = string.Empty;

            // Each of up to three science requirements is appended only when its id is nonzero.
            // From the second appended item on, the localized "and" word joins them; if only
            // reqScience2 is set, no "and" precedes it.
            if (nextResearchVO.reqScience1 != 0)
            {
                bool isLock = ResearchProxy.Instance.isScience1Lock(nextResearchVO);
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["name"] = ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience1.ToString());
                dict["level"] = nextResearchVO.reqScience1LV;
                tech += " " + (isLock ? "[ce8100]" : "[c5b5b3]") + I18n.T("college.requirement.tech", dict);
            }
            if (nextResearchVO.reqScience2 != 0)
            {
                bool isLock = ResearchProxy.Instance.isScience2Lock(nextResearchVO);
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["name"] = ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience2.ToString());
                dict["level"] = nextResearchVO.reqScience2LV;
                if (tech.Length > 0)
                {
                    tech += " [c5b5b3]" + text;
                }
                tech += " " + (isLock ? "[ce8100]" : "[c5b5b3]") + I18n.T("college.requirement.tech", dict);
            }
            if (nextResearchVO.reqScience3 != 0)
            {
                bool isLock = ResearchProxy.Instance.isScience3Lock(nextResearchVO);
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["name"] = ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience3.ToString());
                dict["level"] = nextResearchVO.reqScience3LV;
                if (tech.Length > 0)
                {
                    tech += " [c5b5b3]" + text;
                }
                tech += " " + (isLock ? "[ce8100]" : "[c5b5b3]") + I18n.T("college.requirement.tech", dict);
            }

            // When any science requirement exists, the building text is followed by "and
            // technology" before the list.
            if (tech.Length > 0)
            {
                buildingText += " [c5b5b3]" + text + " " + I18n.T("common.technology");
            }

            // Final shape: building requirement, optional technology list, then the "required"
            // suffix.
            buildingText += tech + " [c5b5b3]" + I18n.T("common.required");

            requirementLabel.text = buildingText;
        }
        else if (max)
        {
            buttonsGO.SetActive(false);
            requirementGO.SetActive(true);
            requirementLabel.fontSize = 28;
            requirementLabel.text = I18n.T("common.maxlevel");
            icoMax.gameObject.SetActive(true);
            icoLock.gameObject.SetActive(false);
        }
        else
        {
            buttonsGO.SetActive(true);
            requirementGO.SetActive(false);
            researchLabel.text = I18n.T("common.research");

            // Base research time adjusted by the player's research-speed property, then floored
            // for display.
            float time = PropertyProxy.Instance.GetProperty1(PropertyConstants.RESEARCH_SPEED, nextResearchVO.costTime);
            researchTimeLabel.text = Formatter.FormatTime(Mathf.FloorToInt(time));

            instantResearchLabel.text = I18n.T("common.instant.research");   

            // Only the shortfall is charged. With costFood 1000 and 400 food held, 600 is
            // converted to gold; holding 1200 gives 0.
            int costFood = Mathf.Max(nextResearchVO.costFood - PlayerProxy.Instance.Food, 0);
            float costFoodGold = Utils.res2Gold("Food", costFood);


            int costWood = Mathf.Max(nextResearchVO.costWood - PlayerProxy.Instance.Wood, 0);
            float costWoodGold = Utils.res2Gold("Wood", costWood); ;

            int costStone = Mathf.Max(nextResearchVO.costStone - PlayerProxy.Instance.Stone, 0);
            float costStoneGold = Utils.res2Gold("Stone", costStone); ;

            int costOre = Mathf.Max(nextResearchVO.costOre - PlayerProxy.Instance.Ore, 0);
            float costOreGold = Utils.res2Gold("Ore", costOre); ;


            // The time part is converted to gold and discounted; the resource parts are not
            // discounted.
            float time2Gold = Utils.getDiscountGold(Utils.res2Gold("Time", Convert.ToInt32(time)));
            // All five gold amounts are summed and then floored once.
            instantResearchGold = Utils.floorToInt(costFoodGold + costWoodGold + costStoneGold + costOreGold + time2Gold);
            instantResearchGoldLabel.text = instantResearchGold.FormatWithComma();
            
            
        }

        // Runs in every branch, placing each icon beside its label within the container width.
        Utils.ConnectLabelAndIco(goldContainer.width, icoGold, instantResearchGoldLabel, 5);
        Utils.ConnectLabelAndIco(timeContainer.width, icoTime, researchTimeLabel, 5);

        Vector3 pos = Vector3.zero;
        // Gap in pixels between the icon's right edge and the label.
        float indentWithIco = 10;
        // Width in pixels of the band within which the icon and label pair is centered.
        int maxWidth = 900;

        Vector3 labelPos = requirementLabel.transform.localPosition;

        // Centers icon plus label in the band. With icon 40 and label 300, the gap is 280, so the
        // icon sits at 50+280+20=350 and the label at 350+20+10=380.
        if (icoMax.gameObject.activeInHierarchy)
        {
            float gapX = (maxWidth - (icoMax.width + requirementLabel.width)) / 2f;
            float width = gapX + icoMax.width / 2f;
            pos = icoMax.transform.localPosition;
            pos.x = 50 + width;
            icoMax.transform.localPosition = pos;

            labelPos.x = icoMax.transform.localPosition.x + icoMax.width / 2f + indentWithIco;
            requirementLabel.transform.localPosition = labelPos;
            requirementLabel.color = NGUIText.ParseColor("FF5900", 0);
        }     

        if (icoLock.gameObject.activeInHierarchy)
        {
            requirementLabel.color = NGUIText.ParseColor("FFFFFF", 0);
            float gapX = (maxWidth - (icoLock.width + requirementLabel.width)) / 2f;
            // When icon plus text exceed the band, the gap drops to 0 and the label grows in
            // height instead, capped at two lines.
            if (gapX <= 0)
            {
                gapX = 0;
                requirementLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
                requirementLabel.width = maxWidth - icoMax.width;
                requirementLabel.maxLineCount = 2;               
            }
            float width = gapX + icoLock.width / 2f;
            pos = icoLock.transform.localPosition;
            pos.x = 50 + width;
            icoLock.transform.localPosition = pos;

            labelPos.x = icoLock.transform.localPosition.x + icoLock.width / 2f + indentWithIco;
            requirementLabel.transform.localPosition = labelPos;
        }

        // The busy label is hidden by default and is shown only when another research occupies the
        // worker.
        busyObject.gameObject.SetActive(false);
        {
            List<Worker> list = CityProxy.Instance.GetWorkers(WorkerType.RESEARCH);
            // Only the first busy research worker is considered.
            worker = list.Find((Worker w) => { return w.isBusy; });
            if (worker != null)
            {
                // The worker's target id is compared as a string with the node id.
                if (worker.researchWorker.t_id.ToString() == main.ID)
                {                    
                    if (workerBar == null)
                    {
                        workerBar = Instantiate<WorkerSpeedAndCancelBar>(workerBarPrefab);
                        workerBar.transform.parent = workerGroup.transform;
                        workerBar.transform.Reset();
                        workerBar.gameObject.SetActive(true);
                    }
                    // This research is in progress, so the progress bar replaces both the
                    // requirements and the buttons.
                    requirementGO.gameObject.SetActive(false);
                    buttonsGO.gameObject.SetActive(false);
                    workerGroup.gameObject.SetActive(true);
                    workerBar.UpdateWorker(worker, window);
                }
                else
                {
                    // Another research is running. The busy label is shown, and the buttons keep
                    // whatever state the branches above set.
                    busyObject.gameObject.SetActive(true);
                    workerGroup.gameObject.SetActive(false);
                }
            }
            else
            {
                workerGroup.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickResearch()
    {
        // Checks resources and worker availability against nextResearchVO as stored by the last
        // initData.
        bool isEnough = ResearchProxy.Instance.isEnoughResource(nextResearchVO);
        Worker hasBusyWorker = CityProxy.Instance.City.IsWorkersBusy(WorkerType.RESEARCH);

        // A resource shortfall or a busy worker routes through the quick shop. The shop's callback
        // buys the gap with gold and then starts the research.
        if (!isEnough || hasBusyWorker != null)
        {
            // The callback gets the gold price and per-resource differences from the shop. It
            // sends a request only if the player has that much gold.
            QuickShopVO vo = new QuickShopVO(hasBusyWorker, nextResearchVO.costFood, nextResearchVO.costWood, nextResearchVO.costStone, nextResearchVO.costOre, (QuickShopVO qsvo, int gold) =>
            {
                if (PlayerProxy.Instance.HasEnoughGold(gold, true))
                {
                    Worker idleWorker = CityProxy.Instance.FindIdleWorkers(nextResearchVO);

                    Dictionary<string, int> resDict = new Dictionary<string, int>();
                    resDict.Add("food", qsvo.DiffFood);
                    resDict.Add("wood", qsvo.DiffWood);
                    resDict.Add("stone", qsvo.DiffStore);
                    resDict.Add("ore", qsvo.DiffOre);
                    resDict.Add("gold", gold);

                    // The button stays disabled until the server callback runs, which blocks
                    // repeat requests.
                    Utils.disabledButton(timeContainer.gameObject.GetComponent<UIButton>());
                    NetProxy.Instance.OnStudyResearch(mainResearch.ID, mainResearch.Level, idleWorker.id, resDict, () =>
                    {
                        // The Unity null check covers the panel being destroyed before the
                        // response arrives.
                        if (this != null && timeContainer != null)
                        {
                            Utils.enabledButton(timeContainer.gameObject.GetComponent<UIButton>());
                        }
                    });

                    // While the first-time flow is incomplete, the research board dialog is hidden
                    // once the request is sent.
                    if (!PlayerProxy.Instance.FTEComplete)
                        GKFrameManager.Instance.Hide("researchboardview_dialog");
                }
            });

            QuickWindow.instance.Show("quick_shop", vo);
        }
        else
        {
            Worker idleWorker = CityProxy.Instance.FindIdleWorkers(nextResearchVO);
            if (idleWorker == null)
            {
                // Enough resources but no idle worker means the research queue is full.
                GKAlert.Show(I18n.T("warnning.research.queue.full"));
            }
            else
            {
                Utils.disabledButton(timeContainer.gameObject.GetComponent<UIButton>());
                NetProxy.Instance.OnStudyResearch(mainResearch.ID, mainResearch.Level, idleWorker.id, null, () =>
                {
                    if (this != null && timeContainer != null)
                    {
                        Utils.enabledButton(timeContainer.gameObject.GetComponent<UIButton>());
                    }
                });

                if (!PlayerProxy.Instance.FTEComplete)
                    GKFrameManager.Instance.Hide("researchboardview_dialog");
            }
        }
    }

    public void OnClickInstantResearch()
    {
        Utils.disabledButton(goldContainer.gameObject.GetComponent<UIButton>());
        // Sends the gold computed by initData; the button is re-enabled in the response callback
        // if the panel still exists.
        NetProxy.Instance.OnInstantStudyResearch(mainResearch.ID, mainResearch.Level, instantResearchGold, () =>
        {
            if (this != null && goldContainer != null)
            {
                Utils.enabledButton(goldContainer.gameObject.GetComponent<UIButton>());
            }
        });        
    }


    /// <summary>
    /// Opens the details content in the same window for the displayed research.
    /// </summary>
    public void OnClickResearchInfo()
    {
        window.ShowContent("buildinginfodetails", mainResearch);
    }

    /// <summary>
    /// Treats effect ids that are multiples of ten as percentages: 120 gives "%", and 123 gives an
    /// empty string.
    /// </summary>
    private string unitType(int effectID)
    {
       return effectID % 10 == 0 ? "%" : string.Empty;
    }
}
