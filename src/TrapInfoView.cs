/*
 * Drives the trap detail panel. SetData fills the stats from a TroopVO, starts an asynchronous
 * avatar load, and looks up the busy trap worker to decide whether this trap is being built.
 * checkTrapTrain then shows the worker progress bar, the training controls, or a warning (capacity
 * full, or research missing with a research button). The slider, the text input and the plus/minus
 * buttons all lead to SetTrapTrainNum, which recomputes resource costs, build time and the gold
 * price for an instant build. Build requests leave through OnTrainHandler and OnTrainNowHandler,
 * and the mediator then reads the cost totals, IsCanTrain and instantTrainGold back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GKView;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;
using SELSAVIO;
using WelveLia;
using I18N = SELSAVIO.I18N;

[RegisterAttribute(typeof(TrapInfoViewMediator))]
[ContentIDAttribute("trap_info_content")]
public class TrapInfoView : GKContent
{
    public GameObject indictor;

    public UILabel lblAttack;
    public UILabel lblAttackName;
    public UILabel lblPower;
    public UILabel lblPowerName;
    public UILabel lblHpName;
    public UILabel lblHp;
    public UILabel lblSpeedName;
    public UILabel lblSpeed;
    public UILabel lblDefenseName;
    public UILabel lblDefense;
    public UILabel lblLoadName;
    public UILabel lblLoad;
    public UILabel lblUpKeepName;
    public UILabel lblUpKeep;
    public UILabel lblOwnerName;
    public UILabel lblOwner;

    public UILabel lblTrapDesc;

    //当不够科技时候需要增加警告框
    public UILabel lblWaringInfo;

    public UITexture icon;

    //科技不够时候的提示内容
    public GameObject warningGroup;

    public UILabel lblFood;
    public UILabel lblWood;
    public UILabel lblStone;
    public UILabel lblOre;
    public UISprite goldContainer;
    public UISprite icoGold;
    public UILabel lblTrainGold;
    public UISprite timeContainer;
    public UISprite icoTime;
    public UILabel lblTrainTime;

    //正常训练时
    public UILabel lblTrain;
    public UILabel lblTrainNow;
    public UISlider slider;
    public UIInput txtTroopNum;
    public UIButton researchBtn;
    public UILabel lblResearch;

    public GameObject trainGroup;

    public GameObject workerGroup;
    public WorkerSpeedAndCancelBar workerBarPrefab;
    /// <summary>
    /// Created from workerBarPrefab the first time this trap is shown as training, then kept and
    /// updated on later refreshes.
    /// </summary>
    WorkerSpeedAndCancelBar workerBar;

    //训练按钮
    public UIButton btnTrain;

    //上下文group
    public GameObject group;

    //slider训练个数
    int currentCount;
    /// <summary>
    /// The count last applied by SetTrapTrainNum after clamping; both train events send this value.
    /// </summary>
    int trainNum;

    //总的花费
    public int instantTrainGold { get; set; }

    //是否是资源充足，可以按钮训练,如果otherwise，走全局，快速后去资源界面
    private bool isFoodEnough;
    private bool isWoodEnough;
    private bool isStoneEnough;
    private bool isOreEnough;

    //训练时间
    int needTime;

    //训练需要的花费
    private int needFood;
    private int needWood;
    private int needStone;
    private int needOre;

    Worker worker;
    bool isTrain;
    /// <summary>
    /// Set while OnSubmit or OnSliderChangeValue updates the slider or the cost. While it is set, a
    /// slider change notification raised by that update returns early instead of recomputing the
    /// count.
    /// </summary>
    bool isLock;

    public event Action<TroopVO, int> OnTrainHandler;
    public event Action<TroopVO, int> OnTrainNowHandler;

    private TroopVO _troopVO;
    public void SetData(object data, bool isInit = false)
    {
        _troopVO = data as TroopVO;
        // The title joins the trap name, the string from asciiToString, the translated level
        // prefix and the level number.
        this.window.head.lblTitle.text = _troopVO.name + Utils.asciiToString("32") + I18N.I18n.T("common.lv") + _troopVO.Level.ToString();
        NetIndicatorManager.Instance.ShowIndicator("troop_img", new NetIndicatorVO()
        {
            trigger = indictor,
            POS = INDICATOR_POS.CUSTOM,
            Mask = false
        });
        icon.gameObject.SetActive(false);
        string troopName = "troop_avatar_" + _troopVO.type_id;
        Bundles.Instance.LoadAsset(this, troopName, typeof(Texture2D), obj =>
        {
            // Drops a late result: if SetData has since switched to another trap type, the
            // captured name no longer matches and the stale texture is not shown.
            if (troopName != "troop_avatar_" + _troopVO.type_id) return;
            icon.gameObject.SetActive(true);
            icon.mainTexture = obj as Texture2D;
            NetIndicatorManager.Instance.HideIndicator("troop_img");
        });
        lblAttack.text = Utils.CeilingAfterPoint(_troopVO.Attack, 2).ToString();
        lblPower.text = _troopVO.Power.FormatWithComma();
        lblOwner.text = _troopVO.count.FormatWithComma();
        lblHp.text = _troopVO.HP.FormatWithComma();
        lblSpeed.text = Utils.CeilingAfterPoint(_troopVO.Speed, 2).ToString();
        lblUpKeep.text = Utils.CeilingAfterPoint(_troopVO.Upkeep, 2).ToString();
        lblDefense.text = Utils.CeilingAfterPoint(_troopVO.Defsense, 2).ToString();
        lblLoad.text = Utils.CeilingAfterPoint(_troopVO.Load, 2).ToString();

        lblAttackName.text = I18N.I18n.T("common.attack") + ": ";
        lblPowerName.text = I18N.I18n.T("common.power") + ": ";
        lblOwnerName.text = I18N.I18n.T("common.owner") + ": ";
        lblHpName.text = I18N.I18n.T("common.hp") + ": ";
        lblDefenseName.text = I18N.I18n.T("common.defense") + ": ";
        lblLoadName.text = I18N.I18n.T("common.load") + ": ";
        lblSpeedName.text = I18N.I18n.T("common.speed") + ": ";
        lblUpKeepName.text = I18N.I18n.T("common.upkeep") + ": ";

        lblResearch.text = I18N.I18n.T("common.research");

        Utils.ConnectLabel(lblAttackName, lblAttack);
        Utils.ConnectLabel(lblSpeedName, lblSpeed);
        Utils.ConnectLabel(lblDefenseName, lblDefense);
        Utils.ConnectLabel(lblLoadName, lblLoad);
        Utils.ConnectLabel(lblHpName, lblHp);
        Utils.ConnectLabel(lblUpKeepName, lblUpKeep);
        Utils.ConnectLabel(lblOwnerName, lblOwner);
        Utils.ConnectLabel(lblPowerName, lblPower);

        lblTrapDesc.text = _troopVO.desc;

        // Cached once per SetData. MaxTrainNum subtracts this from capacity, so traps added since
        // then count only after the next SetData.
        _currentTrapsTotalCount = CityProxy.Instance.getTotalCityTrap();

        //查询所有进行训练的worker
        // 陷阱单独处理,职工类型为ALL会在其他类型中显示，所以这里排除ALL陷阱
        List<Worker> list = CityProxy.Instance.GetWorkers(WorkerType.TRAP);

        //只能拿到List然后遍历查找其中是否有正在训练的陷阱
        worker = list.Find(w => w.status == WorkerStatus.BUSY);
        // Only the first busy trap worker is kept. isTrain is true only when that worker builds
        // this same type_id, and a busy worker on another type still disables the build button in
        // checkTrapTrain.
        if (worker != null && worker.troopWorker.t_type == _troopVO.type_id)
        {
            isTrain = true;
        }
        else
        {
            isTrain = false;
        }

        // The first display, or a refresh while a different trap is being built, redraws at once.
        // Every other refresh goes through the flip tween, which calls checkTrapTrain when its
        // forward play ends.
        if (isInit || (worker != null && !isTrain))
        {
            checkTrapTrain();
        }
        else
        {
            playSameGroupTween();
        }

        Utils.ConnectLabelAndIco(goldContainer.width, icoGold, lblTrainGold, 5);
        Utils.ConnectLabelAndIco(timeContainer.width, icoTime, lblTrainTime, 5);
    }

    void checkTrapTrain()
    {
        if (isTrain)
        {
            researchBtn.gameObject.SetActive(false);
            trainGroup.gameObject.SetActive(false);
            warningGroup.gameObject.SetActive(false);

            if (workerBar == null)
            {
                workerBar = Instantiate(workerBarPrefab) as WorkerSpeedAndCancelBar;
                workerBar.transform.parent = workerGroup.transform;
                workerBar.transform.Reset();
                workerBar.gameObject.SetActive(true);
            }
            workerGroup.gameObject.SetActive(true);
            // Called on every refresh while training, not only when the bar is created, so the bar
            // follows the current worker.
            workerBar.UpdateWorker(worker, window, true);
        }
        else
        {
            if (workerBar != null)
            {
                workerGroup.gameObject.SetActive(false);
            }

            if (_troopVO.CanTrain)
            {
                // Resources are not checked here. With room for at least one trap the controls
                // appear, and SetTrapTrainNum colors the costs the player cannot meet.
                if (MaxTrainNum > 0)
                {
                    updateCostData();
                    trainGroup.SetActive(true);
                    warningGroup.SetActive(false);
                    researchBtn.gameObject.SetActive(false);
                }
                else
                {
                    trainGroup.SetActive(false);
                    warningGroup.SetActive(true);
                    researchBtn.gameObject.SetActive(false);
                    lblWaringInfo.text = I18N.I18n.T("train.trap.max");
                }
            }
            else
            {
                trainGroup.SetActive(false);
                warningGroup.SetActive(true);
                researchBtn.gameObject.SetActive(true);
                Dictionary<string, object> tDictionary = new Dictionary<string, object>();
                tDictionary["name"] = _troopVO.name;
                lblWaringInfo.text = I18N.I18n.T("train.trap.unlock", tDictionary);
            }
            // btnTrain is enabled only when no busy trap worker was found, whichever trap that
            // worker builds.
            if (worker == null)
            {
                Utils.enabledButton(btnTrain);
            }
            else
            {
                Utils.disabledButton(btnTrain);
            }
        }
    }

    public void updateCostData()
    {
        //根据资源计算，可以训练的最大数量
        int count = MaxTrainNum;
        // Each resource this trap costs lowers the cap to what the player can afford; a resource
        // with zero cost is skipped. For example, Max 20 with food affording 7 and wood affording
        // 12 gives 7.
        if (_troopVO.cost[CostConstants.COST_FOOD] > 0)
        {
            count = Mathf.Min(count, PlayerProxy.Instance.GetTrainNum(_troopVO, CostConstants.COST_FOOD));
        }
        if (_troopVO.cost[CostConstants.COST_WOOD] > 0)
        {
            count = Mathf.Min(count, PlayerProxy.Instance.GetTrainNum(_troopVO, CostConstants.COST_WOOD));
        }
        if (_troopVO.cost[CostConstants.COST_STONE] > 0)
        {
            count = Mathf.Min(count, PlayerProxy.Instance.GetTrainNum(_troopVO, CostConstants.COST_STONE));
        }
        if (_troopVO.cost[CostConstants.COST_ORE] > 0)
        {
            count = Mathf.Min(count, PlayerProxy.Instance.GetTrainNum(_troopVO, CostConstants.COST_ORE));
        }
        // The lower bound of 1 keeps one trap selected even when nothing is affordable; costs can
        // then exceed stock and are colored by setResourceTextColor as not enough.
        currentCount = Mathf.Clamp(count, 1, MaxTrainNum);
        SetTrapTrainNum(currentCount);
        // The slider maps 1..Max onto 0..1. With Max 1 the slider is set to 0.
        slider.value = (MaxTrainNum > 1) ? ((float)(currentCount - 1)) / (MaxTrainNum - 1) : 0;
    }

    private void SetTrapTrainNum(int trainNum)
    {
        // Every count change passes through here: it clamps again and recomputes all cost fields.
        // For example, a food cost of 10 with trainNum 3 gives needFood 30.
        this.trainNum = Mathf.Clamp(trainNum, 1, MaxTrainNum);
        needFood = _troopVO.cost[CostConstants.COST_FOOD] * this.trainNum;
        needWood = _troopVO.cost[CostConstants.COST_WOOD] * this.trainNum;
        needStone = _troopVO.cost[CostConstants.COST_STONE] * this.trainNum;
        needOre = _troopVO.cost[CostConstants.COST_ORE] * this.trainNum;

        // Base time is the per-trap time times the count, passed through the TRAP_BUILD_SPEED
        // property and floored to an int for needTime.
        float buildTime = PropertyProxy.Instance.GetProperty1(PropertyConstants.TRAP_BUILD_SPEED, _troopVO.cost[CostConstants.COST_TIME] * this.trainNum);
        needTime = Mathf.FloorToInt(buildTime);

        lblFood.text = needFood.ToString();
        lblWood.text = needWood.ToString();
        lblStone.text = needStone.ToString();
        lblOre.text = needOre.ToString();

        isFoodEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.FOOD, needFood);
        isWoodEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.WOOD, needWood);
        isStoneEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.STONE, needStone);
        isOreEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.ORE, needOre);

        ItemProxy.Instance.setResourceTextColor(lblFood, isFoodEnough);
        ItemProxy.Instance.setResourceTextColor(lblWood, isWoodEnough);
        ItemProxy.Instance.setResourceTextColor(lblStone, isStoneEnough);
        ItemProxy.Instance.setResourceTextColor(lblOre, isOreEnough);

        txtTroopNum.value = trainNum.ToString();

        lblTrain.text = I18N.I18n.T("common.build");

        lblTrainTime.text = Formatter.FormatTime(needTime, false);

        lblTrainNow.text = I18N.I18n.T("common.buildnow");

        // Only the shortfall is priced. With needFood 30 and 20 food owned, extFood is 10 and only
        // that goes to res2Gold; a surplus gives 0.
        int extFood = Mathf.Max(needFood - PlayerProxy.Instance.Food, 0);
        float extFoodGold = Utils.res2Gold("Food", extFood);

        int extWood = Mathf.Max(needWood - PlayerProxy.Instance.Wood, 0);
        float extWoodGold = Utils.res2Gold("Wood", extWood);

        int extStone = Mathf.Max(needStone - PlayerProxy.Instance.Stone, 0);
        float extStoneGold = Utils.res2Gold("Stone", extStone);

        int extOre = Mathf.Max(needOre - PlayerProxy.Instance.Ore, 0);
        float extOreGold = Utils.res2Gold("Ore", extOre);

        // The whole build time is priced, with getDiscountGold applied to the time part alone. The
        // sum of all parts is floored once into instantTrainGold.
        float extTimeGold = Utils.getDiscountGold(Utils.res2Gold("Time", needTime));

        instantTrainGold = Utils.floorToInt(extFoodGold + extWoodGold + extStoneGold + extOreGold + extTimeGold);

        lblTrainGold.text = instantTrainGold.FormatWithComma();
    }

    public void onTrainTrap()
    {
        if (OnTrainHandler != null && _troopVO != null)
        {
            OnTrainHandler(_troopVO, trainNum);
        }
    }

    public void onTrainTrapNow()
    {
        if (OnTrainNowHandler != null && _troopVO != null)
        {
            OnTrainNowHandler(_troopVO, trainNum);
        }
    }

    private int MaxTrainNum
    {
        get
        {
            // Room left is total capacity minus the cached current total, capped by
            // getBuildTrapNumber. For example, capacity 500, current 480 and a build limit of 50
            // give 20. The result is 0 or negative when storage is full.
            int count1 = (int)CityProxy.Instance.getTotalTrapCapacity() - _currentTrapsTotalCount;
            int count2 = (int)CityProxy.Instance.getBuildTrapNumber();
            return Mathf.Min(count1, count2);
        }
    }

    public bool IsCanTrain
    {
        get
        {
            // Reflects the last SetTrapTrainNum call; the flags start false, so this is false
            // before any count has been applied.
            return isFoodEnough && isWoodEnough && isStoneEnough && isOreEnough;
        }
    }

    public int totalFood
    {
        get { return needFood; }
    }

    public int totalWood
    {
        get { return needWood; }
    }

    public int totalStone
    {
        get { return needStone; }
    }

    public int totalOre
    {
        get { return needOre; }
    }

    public int totalTime
    {
        get { return needTime; }
    }

    public TroopVO trap
    {
        get { return _troopVO; }
    }

    private int _currentTrapsTotalCount;

    //个数设置
    public void OnSliderChangeValue()
    {
        if (isLock)
        {
            return;
        }
        // Multiplies Max by the slider value and rounds up, then clamps to at least 1; for
        // example, Max 10 at 0.33 gives 4.
        int count = Mathf.CeilToInt(MaxTrainNum * slider.value);
        currentCount = Mathf.Clamp(count, 1, MaxTrainNum);
        isLock = true;
        SetTrapTrainNum(currentCount);
        isLock = false;
    }

    public void onInputChangeValue()
    {
    }

    public void OnSubmit()
    {
        if (isLock)
        {
            return;
        }

        // Empty input becomes 0, which the clamp below raises to 1. Unparseable text also leaves
        // count at 0 and ends as 1.
        if (string.IsNullOrEmpty(txtTroopNum.value))
        {
            txtTroopNum.value = "0";
        }

        int count = 0;
        int.TryParse(txtTroopNum.value, out count);
        int currentCount = Mathf.Clamp(count, 1, MaxTrainNum);

        this.currentCount = currentCount;

        // Writes the clamped value back, so the field shows the count actually used.
        txtTroopNum.value = currentCount.ToString();
        isLock = true;

        // isLock is held while the slider moves, so its change handler does not replace the typed
        // count with one derived from the slider position.
        slider.value = (MaxTrainNum > 1) ? ((float)(currentCount - 1)) / (MaxTrainNum - 1) : 0;
        isLock = false;

        isLock = true;
        SetTrapTrainNum(currentCount);
        isLock = false;
    }

    public void onAddValue()
    {
        // Steps by one and caps at Max; these buttons do not move the slider.
        currentCount++;
        if (currentCount > MaxTrainNum)
        {
            currentCount = MaxTrainNum;
        }
        SetTrapTrainNum(currentCount);
    }

    //添加士兵递减
    public void onSubValue()
    {
        currentCount--;
        if (currentCount < 1)
        {
            currentCount = 1;
        }
        SetTrapTrainNum(currentCount);
    }

    public void onResearch()
    {
        window.ShowContent("researchcitydefview_content");
    }

    #region 处理tween动画显示训练界面后面的进度条

    void playSameGroupTween()
    {
        // Runs only when the group is visible and no flip is running, so a refresh during a flip
        // is dropped and does not restart it.
        if (group.activeSelf && !isTweenRotationPlay)
        {
            group.GetComponent<TweenRotation>().PlayForward();
            isTweenRotationPlay = true;
        }
    }

    bool isTweenRotationPlay = false;

    public void OnGroupTweenFinished()
    {
        // The end of the forward play rebuilds the panels through checkTrapTrain and starts the
        // reverse play. The end of the reverse play clears isTweenRotationPlay so the next refresh
        // can flip again.
        if (group.GetComponent<TweenRotation>().direction == AnimationOrTween.Direction.Forward)
        {
            checkTrapTrain();
            group.GetComponent<TweenRotation>().PlayReverse();
        }
        else
        {
            isTweenRotationPlay = false;
        }
    }

    #endregion
}
