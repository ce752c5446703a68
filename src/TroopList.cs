/*
 * The training screen for the troops of one building: a grid of troop items and a panel that shows
 * cost, time, instant-training gold and a count chosen by slider, text field or +/- buttons. The
 * mediator calls SetData, which reuses or creates items, finds the busy worker to mark the troop
 * in training, picks a selection and refreshes the panel. Clicking an item starts a flip tween,
 * and the panel is reloaded for the new troop in OnGroupTweenFinished, halfway through the flip.
 * SetTroopTrainNum recomputes every cost from trainNum and currentTroopVO, so OnTroopTrainClick
 * must set currentTroopVO first. Train, instant-train, cancel and info requests go out as events
 * that the mediator handles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;
using WelveLia;
using SELSAVIO.MVC;
using GKView;

[ContentID("trooplist"), SELSAVIO.MVC.Register(typeof(TroopListMediator)), RequireComponent(typeof(__RegisterMediator))]
public class TroopList : GKContent {
	//==================Init Attribute=====================
	public TroopListItem itemPrefab;
	public UIGrid troopGroup;
	public UILabel lblFood;
	public UILabel lblWood;
	public UILabel lblStone;
	public UILabel lblOre;
	public UILabel lblTrainNow;
	public UISprite goldContainer;
	public UISprite icoGold;
	public UILabel lblTrainGold;
	public UILabel lblTrain;
	//训练时间
	public UISprite timeContainer;
	public UISprite icoTime;
	public UILabel lblTrainTime;
	//info tip
	public UILabel lblTip;
	public GameObject group;
	public GameObject tip;
	public UISlider slider;
	public UIInput txtTroopNum;
	public UIButton btnTrain;
	public UIButton btnTrainNow;
	public GameObject trainGroup;
	public GameObject workerContent;
	public WorkerSpeedAndCancelBar workerBarPrefab;
	private WorkerSpeedAndCancelBar workerBar;
	private TroopVO currentTroopVO;
	private int trainNum;
	private bool isFoodEnough, isWoodEnough, isStoneEnough, isOreEnough;
	private int needTime;
	private int needFood, needWood, needStone, needOre;
	private List<TroopVO> troopList;
	/// <summary>
	/// -1 means nothing has been selected yet. SetData picks a default only in that case, so a
	/// selection made earlier survives list refreshes.
	/// </summary>
	private int currentSelectIndex = -1;
	/// <summary>
	/// Index of the troop whose training worker is busy, or -1 when none is training.
	/// </summary>
	private int isTraningIndex = -1;
	/// <summary>
	/// Index the panel was last flipped for. playGroupTween compares against it so that clicking
	/// the same item again does nothing.
	/// </summary>
	private int preSelectIndex = 0;
	/// <summary>
	/// True from the start of the forward flip until the reverse flip ends, so a second flip cannot
	/// start midway.
	/// </summary>
	private bool isTweenRotationPlay = false;
	private Worker worker;
	[HideInInspector]
	public List<TroopListItem> items = new List<TroopListItem>();

	/// <summary>
	/// The chosen training count. The mediator passes it back to SetTroopTrainNum when resources
	/// change.
	/// </summary>
	public int currentCount {
		get;
		set;
	}

	/// <summary>
	/// Set by SetTroopTrainNum. The mediator sends it with instant-training requests.
	/// </summary>
	public int instantTrainGold {
		get;
		set;
	}


	#region on Event
	public event Action<List<TroopVO>, int> OnInfoHandler;
	public event Action<TroopVO, int> OnTrainHandler;
	public event Action<TroopVO, int> OnTrainNowHandler;
	public event Action<TroopVO> OnTrainCancelHandler;
	#endregion

	#region Init
	/// <summary>
	/// Items are matched to troops by position. New ones are instantiated only when the list
	/// outgrows the pool, and pooled items past the list's length are left untouched.
	/// </summary>
	public void SetData(TroopTypeConstants troopType, List<TroopVO> troopList, bool isInit = false) {
		this.troopList = troopList;
		int index = 0;
		for (int i = 0; i < troopList.Count; i++) {
			TroopListItem item = null;
			if (i < items.Count) {
				item = items[i];
			} else {
				item = UnityEngine.Object.Instantiate(itemPrefab) as TroopListItem;
				items.Add(item);
			}
			item.OnSetItemData(i, troopList[i]);
			troopGroup.AddChild(item.transform);
			item.transform.Reset();

			// CanTrain is written by OnSetItemData through the item's requirement check, so this
			// test must follow that call. The loop leaves index at the last trainable troop, or at
			// 0 if none can train.
			if (item.TroopVO.CanTrain) {
				index = i;
			}
			//清除item的动画
			item.StopEffect();
		}
		troopGroup.Reposition();

		//显示正在训练的item的动画
		WorkerType workerType = CityProxy.Instance.GetWorkerTypeByTroop(troopType);
		List<Worker> workers = CityProxy.Instance.GetWorkers(workerType);
		// Only the first busy worker of the building's worker type is used. Its troop becomes the
		// default selection and shows the progress circle.
		worker = workers.Find(w => w.status == WorkerStatus.BUSY);
		isTraningIndex = -1;
		if (worker != null) {
			isTraningIndex = troopList.FindIndex(t => t.type_id == worker.troopWorker.t_type);
			index = isTraningIndex;
			items[index].PlayEffect(worker);
		}


		//打开界面
		if (currentSelectIndex == -1) {
			currentSelectIndex = index;
		}
		preSelectIndex = currentSelectIndex;
		items[currentSelectIndex].GetComponent<UIToggle>().value = true;
		//刷新信息区域
		if (isInit || (worker == null) || (worker != null && isTraningIndex != currentSelectIndex)) {
			OnTroopTrainClick(currentSelectIndex);
		} else {
			playSameGroupTween();
		}

		Utils.ConnectLabelAndIco(timeContainer.width, icoTime, lblTrainTime, 5);
	}


	public void OnTroopInfoClick(int index) {
		if (OnInfoHandler != null) {
			OnInfoHandler(troopList, index);
		}
	}

	public void OnTroopTrainCancel(TroopVO vo) {
		if(OnTrainCancelHandler != null) {
			OnTrainCancelHandler(vo);
		}
	}

	/// <summary>
	/// Puts the panel in one of three states: the worker bar for the troop in training, a
	/// requirement tip for a troop that cannot train yet, or the training controls with a default
	/// count.
	/// </summary>
	public void OnTroopTrainClick(int index) {
		currentSelectIndex = index;

		TroopVO vo = troopList[index];
		currentTroopVO = vo;

		if (index == isTraningIndex) {
			trainGroup.gameObject.SetActive(false);
			tip.SetActive(false);
			// The worker bar is created on first need and reused after that.
			if (workerBar == null) {
				workerBar = UnityEngine.Object.Instantiate(workerBarPrefab) as WorkerSpeedAndCancelBar;
				workerBar.transform.parent = workerContent.transform;
				workerBar.transform.Reset();
				workerBar.gameObject.SetActive(true);
			}
			workerContent.gameObject.SetActive(true);
			workerBar.UpdateWorker(worker, window, true);
			return;
		}

		trainGroup.gameObject.SetActive(true);
		if (workerBar != null) {
			workerContent.gameObject.SetActive(false);
		}
		tip.SetActive(false);
		if (!currentTroopVO.CanTrain) {
			trainGroup.gameObject.SetActive(false);
			tip.SetActive(true);
			lblTip.text = currentTroopVO.TrainTip;
			return;
		}

		// Normal training is turned off while any troop of this building is training.
		if (isTraningIndex < 0) {
			Utils.enabledButton(btnTrain);
		} else {
			Utils.disabledButton(btnTrain);
		}

		//最大训练数量
		int max = MaxTrainNum;
		if (vo.cost[CostConstants.COST_FOOD] > 0) {
			max = Mathf.Min(max, PlayerProxy.Instance.GetTrainNum(vo, CostConstants.COST_FOOD));
		}
		if (vo.cost[CostConstants.COST_WOOD] > 0) {
			max = Mathf.Min(max, PlayerProxy.Instance.GetTrainNum(vo, CostConstants.COST_WOOD));
		}
		if (vo.cost[CostConstants.COST_STONE] > 0) {
			max = Mathf.Min(max, PlayerProxy.Instance.GetTrainNum(vo, CostConstants.COST_STONE));
		}
		if (vo.cost[CostConstants.COST_ORE] > 0) {
			max = Mathf.Min(max, PlayerProxy.Instance.GetTrainNum(vo, CostConstants.COST_ORE));
		}
		
		currentCount = Mathf.Clamp(max, 1, MaxTrainNum);
		SetTroopTrainNum(currentCount);
		// Maps 1..MaxTrainNum onto 0..1; e.g. count 34 of max 100 gives 33/99 = 0.333. With max 1
		// the slider is set to 0.
		slider.value = MaxTrainNum > 1 ? (currentCount - 1) * 1.0f / (MaxTrainNum - 1) : 0;
	}
	#endregion

	#region on Click
	public void OnClickTroopItem(int index) {
		currentSelectIndex = index;
		playGroupTween();
	}

	/// <summary>
	/// The count is clamped to 1..MaxTrainNum, and each cost is the unit cost times the count; for
	/// example, a food cost of 50 with 4 troops gives 200. Time is adjusted by the training-speed
	/// property and then floored.
	/// </summary>
	public void SetTroopTrainNum(int trainNum) {
		trainNum = Mathf.Clamp(trainNum, 1, MaxTrainNum);
		this.trainNum = trainNum;

		needFood = currentTroopVO.cost[CostConstants.COST_FOOD] * trainNum;
		needWood = currentTroopVO.cost[CostConstants.COST_WOOD] * trainNum;
		needStone = currentTroopVO.cost[CostConstants.COST_STONE] * trainNum;
		needOre = currentTroopVO.cost[CostConstants.COST_ORE] * trainNum;
		float time = PropertyProxy.Instance.GetProperty1(PropertyConstants.TRAINING_SPEED, currentTroopVO.cost[CostConstants.COST_TIME] * trainNum);
		needTime = Mathf.FloorToInt(time);
		lblFood.text = needFood.ToString();
		lblWood.text = needWood.ToString();
		lblStone.text = needStone.ToString();
		lblOre.text = needOre.ToString();

		//兵种花费提示
		isFoodEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.FOOD, needFood);
		isWoodEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.WOOD, needWood);
		isStoneEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.STONE, needStone);
		isOreEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.ORE, needOre);
		ItemProxy.Instance.setResourceTextColor(lblFood, isFoodEnough);
		ItemProxy.Instance.setResourceTextColor(lblWood, isWoodEnough);
		ItemProxy.Instance.setResourceTextColor(lblStone, isStoneEnough);
		ItemProxy.Instance.setResourceTextColor(lblOre, isOreEnough);

		//训练数量
		txtTroopNum.value = trainNum.ToString();

		//训练
		lblTrain.text = I18n.T("common.train");
		lblTrainTime.text = Formatter.FormatTime(needTime);
		//立即训练
		lblTrainNow.text = I18n.T("common.trainnow");

		//gold计算
		int deltaFood = Mathf.Max(needFood - PlayerProxy.Instance.Food, 0);
		float goldFood = Utils.res2Gold("Food", deltaFood);
		int deltaWood = Mathf.Max(needWood - PlayerProxy.Instance.Wood, 0);
		float goldWood = Utils.res2Gold("Wood", deltaWood);
		int deltaStone = Mathf.Max(needStone - PlayerProxy.Instance.Stone, 0);
		float goldStone = Utils.res2Gold("Stone", deltaStone);
		int deltaOre = Mathf.Max(needOre - PlayerProxy.Instance.Ore, 0);
		float goldOre = Utils.res2Gold("Ore", deltaOre);
		float discountGold = Utils.getDiscountGold(Utils.res2Gold("Time", needTime));
		instantTrainGold = Utils.floorToInt(goldFood + goldWood + goldStone + goldOre + discountGold);
		lblTrainGold.text = instantTrainGold.FormatWithComma();
		Utils.ConnectLabelAndIco(goldContainer.width, icoGold, lblTrainGold, 5);
	}

	/// <summary>
	/// Reflects the flags from the last SetTroopTrainNum call, which the mediator reruns when
	/// resources change.
	/// </summary>
	public bool IsResourceEnough {
		get {
			return isFoodEnough && isWoodEnough && isStoneEnough && isOreEnough;
		}
	}

	public int totalFood {
		get {
			return needFood;
		}
	}

	public int totalWood {
		get {
			return needWood;
		}
	}

	public int totalStone {
		get {
			return needStone;
		}
	}

	public int totalOre {
		get {
			return needOre;
		}
	}

	public int totalTime {
		get {
			return needTime;
		}
	}

	public void TrainNow() {
		if (OnTrainNowHandler != null && currentTroopVO != null) {
			OnTrainNowHandler(currentTroopVO, trainNum);
		}
	}

	public void Train() {
		if (OnTrainHandler != null && currentTroopVO != null) {
			OnTrainHandler(currentTroopVO, trainNum);
		}
	}
	#endregion

	#region event handler
	/// <summary>
	/// Set while code writes the slider or recomputes costs, so OnChangeValue and OnSubmit ignore
	/// the events this raises.
	/// </summary>
	private bool isLock = false;
	public void OnChangeValue() {
		if (isLock) { return; }
		
		// For example, with a max of 100 and a slider at 0.333, the result is ceil(33.3) = 34,
		// which is then clamped to 1..MaxTrainNum.
		int count = Mathf.CeilToInt(MaxTrainNum * slider.value);
		currentCount = Mathf.Clamp(count, 1, MaxTrainNum);

		isLock = true;
		SetTroopTrainNum(currentCount);
		isLock = false;
	}

	public void OnInputChangeValue() {
	}

	/// <summary>
	/// Empty or unparsable text gives 0, which the clamp raises to 1. The slider is written under
	/// the lock so that OnChangeValue does not recompute the count a second time.
	/// </summary>
	public void OnSubmit() {
		if (isLock) { return; }
		if (string.IsNullOrEmpty(txtTroopNum.value)) {
			txtTroopNum.value = "0";
		}
		int count = 0;
		int.TryParse(txtTroopNum.value, out count);
		int value = Mathf.Clamp(count, 1, MaxTrainNum);
		currentCount = value;
		txtTroopNum.value = value.ToString();

		isLock = true;
		slider.value = MaxTrainNum > 1 ? (value - 1) * 1.0f / (MaxTrainNum - 1) : 0;
		isLock = false;

		isLock = true;
		SetTroopTrainNum(currentCount);
		isLock = false;
	}

	/// <summary>
	/// Reads currentTroopVO, so it is valid only after OnTroopTrainClick has chosen a troop.
	/// </summary>
	private int MaxTrainNum {
		get { return currentTroopVO.MaxTrainNum; }
	}

	public void OnAdd() {
		currentCount++;
		if (currentCount > MaxTrainNum) {
			currentCount = MaxTrainNum;
		}
		SetTroopTrainNum(currentCount);
	}

	public void OnSub() {
		currentCount--;
		if (currentCount < 1) {
			currentCount = 1;
		}
		SetTroopTrainNum(currentCount);
	}

	/// <summary>
	/// When the forward half ends, the panel is turned away, so its content is swapped for
	/// currentSelectIndex and the tween is played back. When the reverse half ends, the flip is
	/// marked as finished.
	/// </summary>
	public void OnGroupTweenFinished() {
		if (group.GetComponent<TweenRotation>().direction == AnimationOrTween.Direction.Forward) {
			OnTroopTrainClick(currentSelectIndex);
			group.GetComponent<TweenRotation>().PlayReverse();
		} else {
			isTweenRotationPlay = false;
		}
	}

	/// <summary>
	/// preSelectIndex moves to the new index even when the flip does not start because the group is
	/// inactive or already turning. The panel content is loaded only when a forward flip finishes.
	/// </summary>
	private void playGroupTween() {
		if (preSelectIndex == currentSelectIndex) {
			return;
		}
		preSelectIndex = currentSelectIndex;
		if (group.activeSelf && !isTweenRotationPlay) {
			group.GetComponent<TweenRotation>().PlayForward();
			isTweenRotationPlay = true;
		}
	}

	/// <summary>
	/// Used by SetData when the selected troop is the one training. It reuses the flip so that the
	/// worker bar is redrawn by OnGroupTweenFinished.
	/// </summary>
	private void playSameGroupTween() {
		if (preSelectIndex == currentSelectIndex && group.activeSelf && !isTweenRotationPlay) {
			group.GetComponent<TweenRotation>().PlayForward();
			isTweenRotationPlay = true;
		}
	}
	#endregion
}
