/*
 * Mediator for QuickShop. OnCreate keeps the QuickShopVO passed as data, and UpdateData refreshes
 * every row, the gold cost and the description from it. UpdateData runs again on each
 * resource_change and worker_doing notification. Buying with a busy worker first goes through
 * QuickShopProxy's instant-job call; DoWorker then invokes the VO's callback and hides the quick
 * window.
 */
using SELSAVIO.MVC;
using WelveLia;
using System.Collections.Generic;
using SELSAVIO.I18N;
using System;

public class QuickShopMediator : GKContentMediator
{
	public const string NAME = "QuickShopMediator";

	public QuickShopMediator(object viewComponent)
		: base(NAME, viewComponent)
	{

	}

	public QuickShop QuickShop { get { return (ViewComponent) as QuickShop; } }

	public override void OnRegister()
	{
		base.OnRegister();

		QuickShop.BuyHandler += BuyHandler;
	}

	public override void OnRemove()
	{
		QuickShop.BuyHandler -= BuyHandler;

		base.OnRemove();
	}

	/// <summary>
	/// Must be non-null before UpdateData runs; it is set only in OnCreate.
	/// </summary>
	GKView.QuickShopVO quickshopVO;

	protected override void OnCreate(object data)
	{
		base.OnCreate(data);

		quickshopVO = data as GKView.QuickShopVO;
		UpdateData();
	}

	void UpdateData()
	{
		QuickShop.UpdateTime(quickshopVO.busyWorker);
		QuickShop.UpdateItem(quickshopVO.GetItemPath, quickshopVO.DiffItemCount);
		QuickShop.UpdateResources(quickshopVO.DiffFood, quickshopVO.DiffWood, quickshopVO.DiffStore, quickshopVO.DiffOre);
		// Total gold is store price times missing item count, plus gold for the missing resources,
		// plus discounted gold for the worker's remaining time, floored at the end. For example,
		// price 10 for 3 missing items gives 30 before resources and time.
		float cost = CostItemGold() + CostResGold();
		if (null != quickshopVO.busyWorker && quickshopVO.busyWorker.Lefttime > 0)
			cost += Utils.getDiscountGold(Utils.res2Gold("Time", quickshopVO.busyWorker.Lefttime));
		QuickShop.UpdateGold(Utils.floorToInt(cost));

		// True when only worker time is lacking: no missing item count and no missing resource.
		bool reqNull = (quickshopVO.DiffItemCount <= 0 &&
			quickshopVO.DiffFood <= 0 &&
			quickshopVO.DiffWood <= 0 &&
			quickshopVO.DiffStore <= 0 &&
			quickshopVO.DiffOre <= 0);

		if (null != quickshopVO.busyWorker && quickshopVO.busyWorker.Lefttime > 0)
		{
			// The description payload depends on the worker kind: building type and target level,
			// research name and target level, or equipment name.
			var b = quickshopVO.busyWorker.buildingWorker;
			var r = quickshopVO.busyWorker.researchWorker;
			Dictionary<string, object> payload = new Dictionary<string, object>();
			if (null != b)
			{
				payload["type"] = I18n.T("quickshop.type.building");
				payload["building"] = I18n.T("building." + GDSManager.Instance.FindBuildingType(b.b_type) + ".name");
				payload["level"] = b.to_level;
			}
			else if (null != r)
			{
				payload["type"] = I18n.T("quickshop.type.research");
				payload["building"] = ResearchProxy.Instance.getResearchName(r.t_id.ToString());
				payload["level"] = r.to_level;
			}
			else if (quickshopVO.busyWorker.equipWorker != null)
			{
				payload["name"] = EquipProxy.Instance.getEquipName(quickshopVO.busyWorker.equipWorker.equip_type);
			}
			// Worker time plus missing items or resources uses the combined text; time alone uses
			// the equipment-busy or general busy text.
			if (!reqNull)
				QuickShop.lblDesc.text = I18n.T("quickshop.job.and.rss", payload);
			else if (quickshopVO.busyWorker.type == WorkerType.EQUIPMENT) {
				QuickShop.lblDesc.text = I18n.T("quickshop.job.equipment_busy", payload);
			}
			else
				QuickShop.lblDesc.text = I18n.T("quickshop.job.busy", payload);
		}
		else if (!reqNull)
		{
			QuickShop.lblDesc.text = I18n.T("quickshop.rss.missing");
		}
	}

	int CostItemGold()
	{
		// A zero or negative missing count gives a cost of zero or less.
		return StoreProxy.Instance.getStorePrice(quickshopVO.itemId) * quickshopVO.DiffItemCount;
	}

	float CostResGold()
	{
		float foodgold = Utils.res2Gold("Food", quickshopVO.DiffFood);
		float woodgold = Utils.res2Gold("Wood", quickshopVO.DiffWood);
		float storegold = Utils.res2Gold("Stone", quickshopVO.DiffStore);
		float oregold = Utils.res2Gold("Ore", quickshopVO.DiffOre);
		return foodgold + woodgold + storegold + oregold;
	}

	#region 消息响应
	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
	{
		var set = base.ListNotificationInterests();
		set.Add("resource_change", ResourceChange);
		set.Add("worker_doing", UpdateWorker);
		return set;
	}

	void UpdateWorker(SELSAVIO.MVC.INotification obj)
	{
		UpdateData();
	}

	void ResourceChange(SELSAVIO.MVC.INotification obj)
	{
		UpdateData();
	}
	#endregion

	#region 交互
	void BuyHandler()
	{
		WelveLia.Worker busyWorker = quickshopVO.busyWorker;
		if (busyWorker != null){
            // The first callback continues to DoWorker; the second only hides the quick window.
            QuickShopProxy.Instance.OnInstantJob(busyWorker, () => {
                DoWorker();
            }, () =>
            {
                QuickWindow.instance.Hide();
            });
		}
		else{
			DoWorker();
		}
	}

	void DoWorker()
	{
        // The cost passed to the callback covers the item and resources only; the worker-time gold
        // is not included.
        if (null != quickshopVO.callback) quickshopVO.callback.Invoke(quickshopVO, Utils.floorToInt(CostItemGold() + CostResGold()));
		QuickWindow.instance.Hide();
	}

	#endregion
}
