/*
 * Connects the log view to the network layer. It requests page 1 of an activity's log when the
 * view raises RequestData. When the "get_payment_activity_log" notification arrives, it passes the
 * received list back to the view.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class ActivityTabLogViewMediator : Mediator
{
	public new const string NAME = "ActivityTabLogViewMediator";

	public ActivityTabLogViewMediator(object viewComponent) : base("ActivityTabLogViewMediator", viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		this.view.RequestData += new Action<long>(this.RequestLogData);
	}

	public override void OnRemove()
	{
		base.OnRemove();
		// A new delegate for the same method and target compares equal, so this removes the
		// subscription added in OnRegister.
		this.view.RequestData -= new Action<long>(this.RequestLogData);
	}

	private void RequestLogData(long obj)
	{
		// The indicator is attached to the list with a mask while the request is pending.
		NetProxy.Instance.OnGetActivityLog(obj, 1, new NetIndicatorVO
		{
			trigger = this.view.listView.gameObject,
			POS = INDICATOR_POS.LIST,
			Mask = true
		});
	}

	public void UpdateList(INotification noti)
	{
		ActivityNotification activityNotification = noti as ActivityNotification;
		this.view.UpdateList(activityNotification.log.list);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>
		{
			{
				"get_payment_activity_log",
				new Action<INotification>(this.UpdateList)
			}
		};
	}

	public ActivityTabLogView view
	{
		get
		{
			return base.ViewComponent as ActivityTabLogView;
		}
	}
}
