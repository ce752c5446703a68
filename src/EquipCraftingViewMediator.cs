/*
 * Connects the crafting view for one piece of equipment to game-wide notifications. OnCreate sets
 * the window title and hands the EquipVO passed as data to the view. After that, resource, worker
 * and item notifications refresh the view, but each handler returns early unless the view exists
 * and its game object is active. Worker notifications follow the single equipment crafting worker
 * from CityProxy. A finish or end-time notice closes the window and moves the camera to the
 * blacksmith slot, while a cancel for this view's equipment class sets up the craft state again.
 * The view's isDoingWork flag, set in DoingWork, stops later worker_doing notices from acting.
 */
using System.Collections.Generic;
using System;
using SELSAVIO.MVC;
using WelveLia;

public class EquipCraftingViewMediator: GKContentMediator
{
	public const string NAME = "EquipCraftingViewMediator";

	public EquipCraftingViewMediator(object viewComponent)
		:base(NAME, viewComponent)
	{
	}
	
	public override void OnRegister() {
		base.OnRegister();
	}

	public override void OnRemove() {
		base.OnRemove();
	}
	
	protected override void OnCreate(object data)
	{
		SetTitle(SELSAVIO.I18N.I18n.T("common.craft_equipment"));
		// A null data value passes this cast, but a value of any other type throws
		// InvalidCastException.
		EquipCraftingView.initData((EquipVO)data);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>> {
			{ "resource_change", UpdateResourceChange },
			{ "worker_doing", DoingWork},
			{ "finishworker", UpdateWork},
			{ "cancelWorker", UpdateWork},
			{ WorkerNotication.WORKER_REACH_ENDTIME, UpdateWork},	
			{ "player_item_change", ChangePlayerItem},	
		};
	}
	
	private void UpdateResourceChange(INotification noti)
	{
		if(EquipCraftingView != null && EquipCraftingView.gameObject.activeSelf)
		{
			EquipCraftingView.setSliverValue();
		}
	}

	private void DoingWork(INotification obj)
	{
		if(EquipCraftingView == null || !EquipCraftingView.gameObject.activeSelf) return;
		// Once the flag is set, nothing in this mediator clears it, so only the first qualifying
		// worker_doing notice does any work.
		if(!EquipCraftingView.isDoingWork)
		{
			Worker worker = CityProxy.Instance.getEquipCraftWorker();
			if(worker != null && worker.equipWorker != null)
			{
				// A worker crafting a different equipment class sets the flag at once, so this
				// view stops checking. A worker on the same class sets it only when BUSY, so a
				// non-busy worker is checked again on the next notice.
				if(worker.equipWorker.equip_type == EquipCraftingView.equipVO.EquipClass)
				{
					if(worker.status == WorkerStatus.BUSY)
					{
						EquipCraftingView.setCraft();
						EquipCraftingView.isDoingWork = true;
					}
				}else{
					EquipCraftingView.isDoingWork = true;
				}
			}
		}
	}

	private void UpdateWork(INotification obj)
	{
		if(EquipCraftingView == null || !EquipCraftingView.gameObject.activeSelf) return;
		// All three names routed here are expected to carry a WorkerNotication; any other
		// notification type would make this cast throw.
		WorkerNotication notication = (WorkerNotication)obj;
		Worker worker = notication.worker;
		if(worker.type == WorkerType.EQUIPMENT)
		{
			if(notication.Name == "finishworker"||notication.Name == WorkerNotication.WORKER_REACH_ENDTIME)
			{
				GKFrameManager.Instance.Hide(EquipCraftingView.window.id);
				BuildingVO blacksmith = CityProxy.Instance.City.FindBlackSmithBuilding();
				if(blacksmith != null)
				{
					SendNotification(new MoveSlotNotication(blacksmith.slot));
				}
			}else if(worker.equipWorker != null && worker.equipWorker.equip_type == EquipCraftingView.equipVO.EquipClass) 
			{
				// Only a cancel gets here. The worker is marked IDLE before setCraft runs, and
				// only when it was crafting this view's equipment class.
				worker.status = WorkerStatus.IDLE;
				EquipCraftingView.setCraft();
			}
		}
	}
	
	public void ChangePlayerItem(INotification obj)
	{
		if(EquipCraftingView == null || !EquipCraftingView.gameObject.activeSelf) return;
		EquipCraftingView.updateCraftingMaterials();
	}

	/// <summary>
	/// Returns null when ViewComponent is not an EquipCraftingView, which is what the null checks
	/// in every handler test for.
	/// </summary>
	public EquipCraftingView EquipCraftingView
	{
		get { return ViewComponent as EquipCraftingView; }
	}
	
}
