/*
 * Mediator that titles the join-alliance content and resets, then initializes, the view each time
 * the content is created. It listens to no notifications.
 */
using SELSAVIO;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

public class JoinAllianceViewMediator : GKContentMediator {
	public const string NAME = "JoinAllianceViewMediator";
	
	public JoinAllianceViewMediator(object viewComponent) : base(NAME, viewComponent) {

	}

	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}

	protected override void OnCreate(object data) {
		
		SetTitle(I18N.T("common.join") + " " + I18N.T("common.alliance"));
		// clearData empties the rows and stops the search animation first, so a reopened view
		// starts from page 1 with no stale rows.
		JoinAllianceView.clearData();
		JoinAllianceView.initData();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		Dictionary<string, Action<INotification>> mappings = new Dictionary<string, Action<INotification>>();
		return mappings;
	}

	public JoinAllianceView JoinAllianceView {
		get {
			return ViewComponent as JoinAllianceView;
		}
	}
}
