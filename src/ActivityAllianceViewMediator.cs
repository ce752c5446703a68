/*
 * Mediator that gives the alliance point list to its ActivityAllianceView when the content is
 * created. It subscribes to no notifications, and on register and remove it only calls the base
 * mediator.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;

public class ActivityAllianceViewMediator : GKContentMediator {

	public new const string NAME = "ActivityAllianceViewMediator";
	
	public ActivityAllianceViewMediator(object viewComponent) : base(NAME, viewComponent) {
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
		// The as cast turns data of any other type into null, and that null is still passed to
		// UpdateList.
		view.UpdateList(data as List<GKView.Activity_PaymentAlliancePointVO>);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		var dic = new Dictionary<string, Action<INotification>>();
		return dic;
	}
	
	public new ActivityAllianceView view
	{
		get {
			return (ViewComponent as ActivityAllianceView);
		}
	}
}
