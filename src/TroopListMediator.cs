/*
 * Connects the TroopList view to the game proxies and to network requests. OnCreate parses the
 * building type id from its data, sets the title and loads the list with isInit. Worker start and
 * finish and troop-update notifications reload the list through UpdateTroopList. A resource change
 * recomputes the costs for the current count. The view's events are subscribed in OnRegister and
 * removed in OnRemove. They become NetProxy calls, the quick shop, or the troop info content.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;
using GKView;

public class TroopListMediator : GKContentMediator {
	public new const string NAME = "TroopListMediator";
	private TroopTypeConstants troopType;
	private int typeid;

	public TroopListMediator(object viewComponent) : base(NAME, viewComponent) {
	}

	public override void OnRegister() {
		base.OnRegister();

		TroopList.OnInfoHandler += OnInfoHandler;
		TroopList.OnTrainHandler += OnTrainHandler;
		TroopList.OnTrainNowHandler += OnTrainNowHandler;
		TroopList.OnTrainCancelHandler += OnTrainCancelHandler;
	}

	/// <summary>
	/// Finds the training worker whose troop type matches this troop and sends the cancel. It then
	/// reloads the list right away and broadcasts cancelWorker with that worker.
	/// </summary>
	private void OnTrainCancelHandler(TroopVO obj) {
		List<Worker> workers = CityProxy.Instance.GetTrainWorkers();
		Worker worker = workers.Find(w => w.troopWorker != null && w.troopWorker.t_type == obj.type_id);
		NetProxy.Instance.OnTrainCancel(worker.id);

		FinishTrain(null);

		SendNotification(new WorkerNotication("cancelWorker", worker));
	}

	/// <summary>
	/// Sends the gold last computed by SetTroopTrainNum. The train-now button acts as the request
	/// indicator's trigger.
	/// </summary>
	private void OnTrainNowHandler(TroopVO obj, int trainNum) {
		NetProxy.Instance.OnInstantTrain(trainNum, obj, TroopList.instantTrainGold, new NetIndicatorVO() { trigger = TroopList.btnTrainNow.gameObject });
	}

	/// <summary>
	/// With enough resources, training starts at once on an idle worker. Otherwise the quick shop
	/// opens with the full resource totals. Its callback trains only if the player has the gold,
	/// and sends the missing amounts and the gold as extras. Before the first-time experience is
	/// complete, both paths hide the trainTroops frame.
	/// </summary>
	private void OnTrainHandler(TroopVO obj, int trainNum) {
		if (TroopList.IsResourceEnough) {
			//进行训练
			Worker worker = CityProxy.Instance.FindIdleWorkers(obj, trainNum);
			NetProxy.Instance.OnTrain(worker.id, trainNum, obj);

			if (!PlayerProxy.Instance.FTEComplete) {
				GKFrameManager.Instance.Hide("trainTroops");
			}
		} else {
			var vo = new QuickShopVO(null, TroopList.totalFood, TroopList.totalWood, TroopList.totalStone, TroopList.totalOre, (vo2, gold) =>
			{
				if (PlayerProxy.Instance.HasEnoughGold(gold)) {
					Worker worker = CityProxy.Instance.FindIdleWorkers(obj, trainNum);
					var extra = new Dictionary<string, int>();
					extra.Add("food", vo2.DiffFood);
					extra.Add("wood", vo2.DiffWood);
					extra.Add("stone", vo2.DiffStore);
					extra.Add("ore", vo2.DiffOre);
					extra.Add("gold", gold);

					//进行训练
					NetProxy.Instance.OnTrain(worker.id, trainNum, obj, extra);

					if (!PlayerProxy.Instance.FTEComplete) {
						GKFrameManager.Instance.Hide("trainTroops");
					}
				}
			});
			QuickWindow.instance.Show("quick_shop", vo);
		}
	}

	private void OnInfoHandler(List<TroopVO> troopList, int currentIndex) {
		Debug.Log("curretIndex" + currentIndex);
		Dictionary<string, object> p = new Dictionary<string, object>();
		p["troops"] = troopList;
		p["index"] = currentIndex;
		TroopList.window.ShowContent("troopinfo", p);
	}

	public override void OnRemove() {
		base.OnRemove();

		TroopList.OnInfoHandler -= OnInfoHandler;
		TroopList.OnTrainHandler -= OnTrainHandler;
		TroopList.OnTrainNowHandler -= OnTrainNowHandler;
		TroopList.OnTrainCancelHandler -= OnTrainCancelHandler;
	}

	/// <summary>
	/// The data must be the building type id as text, or int.Parse throws. The same id gives the
	/// title key, through BuildingConstants, and the troop type.
	/// </summary>
	protected override void OnCreate(object data) {
		typeid = int.Parse(data.ToString());
		string building_name = I18n.T(string.Format("building.{0}.name", ((BuildingConstants)typeid).ToString().ToLower()));
		SetTitle(building_name);

		troopType = TroopProxy.Instance.GetTroopTypeByBuildingType(typeid);
		UpdateTroopList(true);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		return new Dictionary<string, Action<INotification>>() {
			{ "worker_start", StartTrain },
			{ "worker_doing", DoingTrain },
			{ "finishworker", FinishTrain },
			{ "updateTroops", UpdateTroops },
			{ "resource_change", ChangeResource },
		};
	}

	private void StartTrain(INotification obj) {
		UpdateTroopList();
	}

	private void DoingTrain(INotification obj) {
	}

	private void FinishTrain(INotification obj) {
		UpdateTroopList();
	}

	private void UpdateTroops(INotification obj) {
		UpdateTroopList();
	}

	/// <summary>
	/// Fetches a new troop list for the building each time. isInit is true only from OnCreate,
	/// which makes SetData rebuild the panel.
	/// </summary>
	private void UpdateTroopList(bool isInit = false) {
		List<TroopVO> troopList = TroopProxy.Instance.FindTroopListByBuildingType(typeid);
		TroopList.SetData(troopType, troopList, isInit);
	}

	/// <summary>
	/// Runs only while the view is active. It refreshes the cost colours, the enough-resource flags
	/// and the instant gold for the new stock.
	/// </summary>
	private void ChangeResource(INotification noti) {
		if (TroopList.gameObject.activeSelf) {
			TroopList.SetTroopTrainNum(TroopList.currentCount);
		}
	}
	#region Properties
	public GDSManager GDSManager {
		get { return Facade.RetrieveProxy("GDSManager") as GDSManager; }
	}

	public new TroopList TroopList {
		get { return ViewComponent as TroopList; }
	}
	#endregion
}
