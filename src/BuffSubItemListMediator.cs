/*
 * Fills the buff sub-item list when its content is created, reading the data argument as an int
 * mix type that picks the title and the buff definitions. It also keeps the list in step with game
 * notifications. Item changes refresh the matching visible cell's use or buy state, and worker
 * progress updates the progress bar and running-buff marker. Finished or cancelled workers hide
 * them and set the worker idle. Every handler returns early while the view is missing or inactive.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;

public class BuffSubItemListMediator : GKContentMediator
{
    public const string NAME = "BuffSubItemListMediator";

    public BuffSubItemListMediator(object viewComponent)
        : base(BuffSubItemListMediator.NAME, viewComponent)
    {
    }

	public override void OnRegister ()
	{
		base.OnRegister ();

	}

	public override void OnRemove ()
	{

		base.OnRemove ();
	}


	protected override void OnCreate(object data)
	{
		int mixType = Convert.ToInt32(data);

		SetTitle(BuffProxy.Instance.getBuffName(mixType));
		
		// Clearing first also empties the view's ID dictionary, whose Add would throw on an ID
		// already present when this content is created again.
		BuffSubItemList.clearData();

		BuffSubItemList.initData(BuffProxy.Instance.getBuffGDSList(mixType), mixType);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>(){
			
			{ "player_item_change", this.ChangePlayerItem },
			
			{ "worker_doing", this.DoingWork },						// 进度更新
			{ "finishworker", this.FinishWork },					// 结束工作
			{ "cancelWorker", this.CancelWork },					// 取消工作
		};
	}
	#region worker相关
	public void ChangePlayerItem(INotification obj)
	{
		if (BuffSubItemList == null || !BuffSubItemList.gameObject.activeSelf)
		{
			return;
		}
		
		ItemNotication n = (ItemNotication)obj;
		
		try
		{
			BuffSubItemList.setChangeItem(n.item);
		}
		catch
		{
			Debug.LogError("-----ChangePlayerItem error");
		}
	}
	
	private void DoingWork(INotification obj)
	{
		// UI还未创建的情况下不需要接收这个消息
		if (BuffSubItemList == null || !BuffSubItemList.gameObject.activeSelf)
		{
			return;
		}
		
		List<WelveLia.Worker> workers = BuffProxy.Instance.workers; 
		
		foreach(WelveLia.Worker worker in workers)
		{
			if(BuffSubItemList.isHasItem(worker.id)){
				if (worker.status == WorkerStatus.BUSY || worker.IsFinish)
				{
					BuffSubItemList.setBuffInfo(worker.id, worker.percent, worker.Lefttime);
					
					// A worker whose remaining time has reached 0 is set idle right after its last
					// progress is shown.
					if (worker.Lefttime == 0)
					{
						worker.status = WorkerStatus.IDLE;
					}
				}
			}
		}
	}
	
	private void FinishWork(INotification obj)
{
		// UI还未创建的情况下不需要接收这个消息
		if (BuffSubItemList == null || !BuffSubItemList.gameObject.activeSelf)
		{
			return;
		}
		
		WorkerNotication n = (WorkerNotication)obj;
		
		WelveLia.Worker worker = n.worker;


		// The worker is idled even when its ID is not in this list.
		if(BuffSubItemList.isHasItem(worker.id))
		{
			BuffSubItemList.hideBuffInfo(worker.id);
		}

		// 当前是空闲状态
		worker.Idle();
	}
	
	private void CancelWork(INotification obj)
	{
		// UI还未创建的情况下不需要接收这个消息
		if (BuffSubItemList == null || !BuffSubItemList.gameObject.activeSelf)
		{
			return;
		}
		
		WorkerNotication n = (WorkerNotication)obj;
		
		WelveLia.Worker worker = n.worker;

		
		if(BuffSubItemList.isHasItem(worker.id))
		{
			BuffSubItemList.hideBuffInfo(worker.id);
		}

		n.worker.Idle();
	}
	#endregion


    public new BuffSubItemListView BuffSubItemList
    {
        get { return ViewComponent as BuffSubItemListView; }
    }
}
