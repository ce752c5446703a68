/*
 * Runs the build/upgrade detail dialog: it builds a preview of the building's next level, decides
 * whether an upgrade or instant build can start, and sends the matching network request. OnCreate
 * fills the title and stores the current and next-level VOs. The view's build, build-now and goto
 * events come back through the handlers that OnRegister attaches. A build click goes through
 * doClickBuildingUpgrade, which either sends the request directly or opens the quick shop to cover
 * missing resources or a busy worker. Resource-change notifications redraw the view from the two
 * stored VOs.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using I18N = SELSAVIO.I18N;
using WelveLia;

public class BuildDetailMediator : GKContentMediator {
	public const string NAME = "BuildDetailMediator";

	/// <summary>
	/// Current building as passed to OnCreate; it is reused on each resource refresh.
	/// </summary>
	private WelveLia.BuildingVO buildVO;
	/// <summary>
	/// Preview of the building one level up, or null at max level; the view gets it alongside
	/// buildVO.
	/// </summary>
	private WelveLia.BuildingVO nextBuildVO;
	/// <summary>
	/// Required item id and count recorded by IsItemEnough, both reset to 0 when the building needs
	/// no item; the quick shop reads them.
	/// </summary>
	private int itemId;
	private int itemCount;

	public BuildDetailMediator(object viewComponent) : base(NAME, viewComponent) {
	}

	public override void OnRegister() {
		base.OnRegister();
		this.BuildDetail.OnBuildHandler += new Action<WelveLia.BuildingVO>(OnBuildHandler);
		this.BuildDetail.OnBuildNowHandler += new Action<WelveLia.BuildingVO>(OnBuildNowHandler);
		this.BuildDetail.OnGotoHandler += new Action<int>(OnGotoHandler);
	}

	/// <summary>
	/// The removals use new delegates over the same instance methods, which compare equal to the
	/// ones added in OnRegister, so the view's events are really detached.
	/// </summary>
	public override void OnRemove() {
		base.OnRemove();
		this.BuildDetail.OnBuildHandler -= new Action<WelveLia.BuildingVO>(OnBuildHandler);
		this.BuildDetail.OnBuildNowHandler -= new Action<WelveLia.BuildingVO>(OnBuildNowHandler);
		this.BuildDetail.OnGotoHandler -= new Action<int>(OnGotoHandler);
	}

	protected override void OnCreate(object data) {
		buildVO = data as WelveLia.BuildingVO;
		// Title choice: an unbuilt building (level 0) shows its plain name, a maxed one shows the
		// max-level text, and anything else shows the upgrade title with the target level, e.g.
		// level 3 gives "level" = 4.
		if (buildVO.level > 0)
		{
			if (buildVO.level < buildVO.maxLevel) {
				var paramsParam = new Dictionary<string, object> ();
				paramsParam ["build"] = I18N.I18n.T("building." + buildVO.type_name + ".name");
				paramsParam ["level"] = buildVO.level + 1;
				SetTitle(I18N.I18n.T("dialogs.building.upgrade.title", paramsParam));
			} else {
				SetTitle(I18N.I18n.T("common.maxlevel"));
			}
		}
		else
		{
			SetTitle(SELSAVIO.I18N.I18n.T("building." + buildVO.type_name + ".name"));
		}
		// Only id, type, slot, city and level are copied into the preview; level 0 with maxLevel
		// 21 gives a preview at level 1.
		if (buildVO.level < buildVO.maxLevel) {
			nextBuildVO = new WelveLia.BuildingVO(buildVO.city);
			nextBuildVO.id = buildVO.id;
			nextBuildVO.type_id = buildVO.type_id;
			nextBuildVO.level = buildVO.level + 1;
			nextBuildVO.slot = buildVO.slot;
		} else {
			nextBuildVO = null;
		}
		this.BuildDetail.SetData(buildVO, nextBuildVO);
	}

	/// <summary>
	/// A castle at level 6 must be confirmed in a warning dialog first; cancelling sends nothing.
	/// </summary>
	private void OnBuildHandler(WelveLia.BuildingVO obj) {
		// 首次升级城堡提示
		if (obj.level == 6 && obj.type_id == (int)BuildingConstants.CASTLE) {
			GKAlert.Show(I18N.I18n.T ("alert.warning.newplayer.upgrade.castle"), 
				I18N.I18n.T ("common.warning"), WelveLia.ALERT_LEVEL.WARNING, 
				6, I18N.I18n.T ("common.confirm"), () => {
				doClickBuildingUpgrade (obj);
			}, null, I18N.I18n.T ("common.cancel"), NGUIText.Alignment.Center);
		} else {
			doClickBuildingUpgrade (obj);
		}
	}

	void OnBuildNowHandler (WelveLia.BuildingVO vo){
		// Instant build sends the view's current gold price for the building and then closes the
		// window.
		Action<WelveLia.BuildingVO> fun = (WelveLia.BuildingVO arg) => { 
			var parms = new Dictionary<string, object>();
			parms.Add("buildingId", arg.id);

			NetProxy.Instance.OnBuildingInstantConstruct(arg, BuildDetail.instantBuildingGold);

			GKFrameManager.Instance.Hide(this.BuildDetail.window.id);
		};

		// 首次升级城堡提示
		if (vo.level == 6 && vo.type_id == (int)BuildingConstants.CASTLE) {
			GKAlert.Show (I18N.I18n.T ("alert.warning.newplayer.upgrade.castle"),I18N.I18n.T ("common.warning"), WelveLia.ALERT_LEVEL.WARNING, 6, I18N.I18n.T ("common.confirm"), () => {
				fun.Invoke (vo);
			}, null, I18N.I18n.T ("common.cancel"), NGUIText.Alignment.Center);
		} else {
			fun.Invoke (vo);
		}

	}

	/// <summary>
	/// Jumps to the highest-level building of the given type. Ties keep the earliest one, e.g.
	/// levels [3,5,5] pick index 1. With no match the slot sent is -1. The window is closed either
	/// way.
	/// </summary>
	void OnGotoHandler (int type_id)
	{
		var list = CityProxy.Instance.City.FindBuildingsByType (type_id);
		var id = -1;
		if (list != null && list.Count > 0) {
			var index = 0;
			if (list.Count > 1) {
				for (var i = 1; i < list.Count; i++) {
					if (list [i].level > list [index].level) {
						index = i;
					}
				}
			}
			id = list [index].slot;
		}

		SendNotification (new GotoSlotNotication (id));
		GKFrameManager.Instance.Hide (this.BuildDetail.window.id);
	}

	/// <summary>
	/// Only a HALLOFWAR building is reported short of items. For other types the result stays true,
	/// but the item id and required count are still recorded for the quick shop.
	/// </summary>
	private bool IsItemEnough(WelveLia.BuildingVO obj)
	{
		var result = true;
		itemId = itemCount = 0;
		if (obj.needItemID > 0)
		{
			var needCount = obj.cost [CostConstants.COST_ITEM];
			if (needCount > 0 && ItemProxy.Instance.getPlayerItemCount (obj.needItemID) < needCount)
			{
				var type = (BuildingConstants)obj.type_id;
				if(type == BuildingConstants.HALLOFWAR)
					result = false;
			}
			itemId = obj.needItemID;
			itemCount = needCount;
		}
		return result;
	}

	/// <summary>
	/// A level of 1 is treated as new construction and anything higher as a level-up. Missing
	/// resources or items, or a busy building worker, send the player to the quick shop instead of
	/// sending a request.
	/// </summary>
	private void doClickBuildingUpgrade(WelveLia.BuildingVO obj)
	{
		var isResourceEnough = BuildingProxy.Instance.IsEnoughResource(obj);
		var isItemEnough = IsItemEnough(obj);
		var isEnough = isResourceEnough && isItemEnough;
		//workerbusy快捷购买
		var busyWorker = obj.city.IsWorkersBusy(WorkerType.BUILDING);
		//资源不足
		if (!isEnough || busyWorker != null) {
			//配置显示
			var vo = new GKView.QuickShopVO ( 
				busyWorker,
				obj.costFood, obj.costWood, obj.costStone, obj.costOre, (data, gold) => {
				// Inside the quick-shop callback, gold is checked first and the shortfall amounts
				// plus the gold price are sent with the request; item_id is read from the field
				// when the callback runs.
				if (PlayerProxy.Instance.HasEnoughGold (gold, true)) {
					var worker = CityProxy.Instance.FindIdleWorkers (obj, false);
					var param = new Dictionary<string, int> { 
						{ "food", data.DiffFood }, 
						{ "wood", data.DiffWood }, 
						{ "stone", data.DiffStore }, 
						{ "ore", data.DiffOre },
						{ "gold", gold },
						{ "item_id", itemId },
						{ "item_count", data.DiffItemCount }
					};
					if (obj.level == 1)
						NetProxy.Instance.OnBuildingConstruct (worker.id, obj, param);
					else
						NetProxy.Instance.OnBuildingLevelup (worker.id, obj, param);
					GKFrameManager.Instance.Hide (this.BuildDetail.window.id);
				}
			}, itemId, itemCount);
			QuickWindow.instance.Show ("quick_shop", vo);
		}
		//可以建造
		else {
			// When no idle worker is found, a worker-full alert is shown, no request is sent, and
			// the window still closes.
			var wk = CityProxy.Instance.FindIdleWorkers (obj, false);
			if (wk == null) {
				GKAlert.Show (I18N.I18n.T ("worker.full"));
			} else if (obj.level == 1)
				NetProxy.Instance.OnBuildingConstruct (wk.id, obj);
			else
				NetProxy.Instance.OnBuildingLevelup(wk.id, obj);
			GKFrameManager.Instance.Hide (this.BuildDetail.window.id);
		}

	}

	/// <summary>
	/// Maps notification names to handlers; resource_change redraws the dialog so the shown costs
	/// follow the player's stock.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> () {
			{"worker_doing", DoingWork },
			{"resource_change", ChangeResource }
		};
	}

	void DoingWork(INotification obj)
	{
		if (nextBuildVO != null) {
		}
	}

	void ChangeResource(INotification noti)
	{
		// Redraws only while the view is active and the first-time experience is complete.
		if (this.BuildDetail.gameObject.activeSelf && PlayerProxy.Instance.FTEComplete) {
			this.BuildDetail.SetData(buildVO, nextBuildVO);
		}
	}

	public BuildDetail BuildDetail
	{
		get { return ViewComponent as BuildDetail; }
	}
}
