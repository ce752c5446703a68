/*
 * Mediator that gives the reward list to ActivityRewardDisplayView on creation. It adds nothing on
 * register or remove and subscribes to no notifications.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;

public class ActivityRewardDisplayViewMediator : GKContentMediator {

	public new const string NAME = "ActivityRewardDisplayViewMediator";
	
	public ActivityRewardDisplayViewMediator(object viewComponent) : base(NAME, viewComponent) {
	}
	
	public override void OnRegister () {
		base.OnRegister ();
	}
	
	public override void OnRemove ()
	{
		base.OnRemove();
	}
	
	protected override void OnCreate (object data)
	{
		// Data of any other type reaches UpdateList as null because of the as cast.
		view.UpdateList(data as List<GKView.Activity_PaymentRewardViewVO>);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		var dic = new Dictionary<string, Action<INotification>>();
		return dic;
	}
	
	public new ActivityRewardDisplayView view
	{
		get {
			return (ViewComponent as ActivityRewardDisplayView);
		}
	}
}
