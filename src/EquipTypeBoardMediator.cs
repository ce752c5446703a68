/*
 * Connects the EquipTypeBoard to game-wide notifications. Each handler returns early unless the
 * board exists and is active. A silver change refreshes the silver label. The first busy
 * worker_doing notice shows the worker group. A finish or end-time notice closes the window and
 * moves to the blacksmith slot. Any other equipment worker notice marks the worker idle, clears
 * the latch and rebuilds the worker display.
 */
using System.Collections.Generic;
using System;
using SELSAVIO.MVC;
using WelveLia;

public class EquipTypeBoardMediator: GKContentMediator
{
	public const string NAME = "EquipTypeBoardMediator";
	/// <summary>
	/// Latched after the first busy worker_doing, so later ones do not call setWorker again until
	/// the worker is cancelled.
	/// </summary>
	private bool isDoingWork = false;
	
	public EquipTypeBoardMediator(object viewComponent)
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
		SetTitle(SELSAVIO.I18N.I18n.T("common.crafting_recipes"));
		this.EquipTypeBoard.initData();	
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>> {
			{ "resource_change", UpdateResourceChange },
			{ "worker_doing", DoingWork},
			{ "finishworker", UpdateWork},
			{ "cancelWorker", UpdateWork},
			{ WorkerNotication.WORKER_REACH_ENDTIME, UpdateWork},	
		};
	}
	
	private void UpdateResourceChange(INotification noti)
	{
		if(EquipTypeBoard != null && EquipTypeBoard.gameObject.activeSelf)
		{
			EquipTypeBoard.setSliverValue();
		}
	}
	
	private void DoingWork(INotification obj)
	{
		if(EquipTypeBoard == null || !EquipTypeBoard.gameObject.activeSelf) return;
		if(!isDoingWork)
		{
			Worker worker = CityProxy.Instance.getEquipCraftWorker();
			// The flag is set only for a BUSY worker with an equipWorker. Otherwise the flag is
			// left unset and the check runs again on the next notice.
			if(worker != null && worker.equipWorker != null && worker.status == WorkerStatus.BUSY)
			{
				EquipTypeBoard.setWorker();
				isDoingWork = true;
			}
		}
	}
	
	private void UpdateWork(INotification obj)
	{
		if(EquipTypeBoard == null || !EquipTypeBoard.gameObject.activeSelf) return;
		// This cast expects every notification routed here to be a WorkerNotication.
		WorkerNotication notication = (WorkerNotication)obj;
		Worker worker = notication.worker;
		if(worker.type == WorkerType.EQUIPMENT)
		{
			if(notication.Name == "finishworker"||notication.Name == WorkerNotication.WORKER_REACH_ENDTIME)
			{
				GKFrameManager.Instance.Hide(EquipTypeBoard.window.id);
				BuildingVO blacksmith = CityProxy.Instance.City.FindBlackSmithBuilding();
				if(blacksmith != null)
				{
					SendNotification(new MoveSlotNotication(blacksmith.slot));
				}
			}else{
				// Only cancelWorker reaches this branch. The worker is marked IDLE before
				// setWorker re-reads it, and clearing the flag lets the next busy worker_doing
				// notice show the group again.
				worker.status = WorkerStatus.IDLE;
				isDoingWork = false;
				EquipTypeBoard.setWorker();
			}
		}
	}

	public EquipTypeBoard EquipTypeBoard
	{
		get { return ViewComponent as EquipTypeBoard; }
	}
	
}
