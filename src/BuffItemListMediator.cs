/*
 * Mediator for the player buff list: on creation it sets the title and rebuilds the list from the
 * buff store. Each of its five notification handlers does nothing unless the view exists and is
 * active. A changed buff patches its entry, and worker progress updates the progress bars. Finish
 * and cancel hide a bar and idle the worker, and a castle update rebuilds the whole list.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using GKView;

public class BuffItemListMediator : GKContentMediator
{	
	public new const string NAME = "BuffItemListMediator";
	
	public BuffItemListMediator(object viewComponent) : base(NAME, viewComponent) {}
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	public override void OnRemove()
	{
		base.OnRemove();
	}

	protected override void OnCreate(object data)
	{
        SetTitle(I18n.T("city.buff.info"));
		// The list is cleared first, so rebuilding does not add onto the previous rows.
		BuffItemListView.clearData();
		BuffItemListView.initData(BuffProxy.Instance.getAllPlayerBuffs());
	}

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
	{
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>> {
             {"buff_item_change", this.ChangeBuffItem},
             {"worker_doing", this.DoingWork},
             {"finishworker", this.FinishWork},
			 {"cancelWorker", this.CancelWork},
			 {"UpdateBuildingNotication", this.UpdateBuilding},
        };
	}

    public void ChangeBuffItem(SELSAVIO.MVC.INotification obj)
    {
		if (BuffItemListView != null && BuffItemListView.gameObject.activeSelf)
		{
			BuffNotication n = (BuffNotication)obj;
			if (n.item != null)
			{
				BuffItemListView.setChangeItem(n.item);
			}
		}
    }
	
	private void DoingWork(SELSAVIO.MVC.INotification obj)
	{
		if (BuffItemListView == null || !BuffItemListView.gameObject.activeSelf)
		{
			return;
		}
		
		List<WelveLia.Worker> list = BuffProxy.Instance.workers;
		foreach(WelveLia.Worker w in list)
		{
			// Busy or finished workers update the bar of the cell with their combined type.
			if (w.status == WorkerStatus.BUSY || w.IsFinish)
			{
				int type = BuffProxy.Instance.getMixType(w.sub_type);
				BuffItemListView.setPercent(type, w.percent, w.Lefttime);
				if (w.Lefttime == 0)
				{
					// Setting IDLE means the loop skips this worker on later ticks unless its
					// status changes again.
					w.status = WorkerStatus.IDLE;
				}
			}
		}
	}

	private void FinishWork(SELSAVIO.MVC.INotification obj)
	{
		if (BuffItemListView == null || !BuffItemListView.gameObject.activeSelf)
		{
			return;
		}
		WorkerNotication n = (WorkerNotication)obj;
		WelveLia.Worker worker = n.worker;
		int mixType = BuffProxy.Instance.getMixType(worker.sub_type);
		// The bar is hidden before the worker is idled.
		BuffItemListView.hidePercent(mixType);
		worker.Idle();
	}

    private void CancelWork(SELSAVIO.MVC.INotification obj)
	{
        if (BuffItemListView == null || !BuffItemListView.gameObject.activeSelf)
		{
			return;
		}
		WorkerNotication n = (WorkerNotication)obj;
		int mixType = BuffProxy.Instance.getMixType(n.worker.sub_type); 
		BuffItemListView.hidePercent(mixType);
        n.worker.Idle();
    }

	private void UpdateBuilding(SELSAVIO.MVC.INotification obj)
	{
        if (BuffItemListView != null && BuffItemListView.gameObject.activeSelf)
        {
            if (obj != null)
            {
                UpdateBuildingNotication n = (UpdateBuildingNotication)obj;
                if (n.BuildingVO != null)
                {
                    // Only a castle update rebuilds the list; any other building type is ignored.
                    if (n.BuildingVO.type_id == (int)BuildingConstants.CASTLE)
                    {
                        BuffItemListView.clearData();
                        BuffItemListView.initData(BuffProxy.Instance.getAllPlayerBuffs());
                    }
                }
            }
        }
        
	}

	public BuffItemListView BuffItemListView { get {return ViewComponent as BuffItemListView;} }
}
