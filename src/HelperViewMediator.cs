/*
 * Connects HelperView to HelperProxy. OnCreate sets the title and fills the view with the helper
 * workers. While registered, the mediator handles the view's Goto requests by closing the window
 * and then calling HelperProxy.Goto. It listens to no notifications.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using System;
using SELSAVIO.I18N;

public class HelperViewMediator : GKContentMediator
{
	public new const string NAME = "HelperViewMediator";

	public HelperViewMediator( object viewComponent )
		: base( NAME, viewComponent )
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		// Paired with the unsubscribe in OnRemove, so a removed mediator no longer receives Goto
		// calls.
		HelperView.GotoHandler += Goto;
	}

	public override void OnRemove()
	{
		base.OnRemove();
		HelperView.GotoHandler -= Goto;
	}

	private void Goto(GKView.HelperVO vo)
	{
		HelperView.window.CloseWindow();
		HelperProxy.Instance.Goto(vo);
	}

	protected override void OnCreate( object data )
	{
		SetTitle(I18n.T("dialog.helper.title"));
		HelperView.UpdateData(HelperProxy.Instance.GetHelperWorkers());
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		var map = new Dictionary<string,Action<INotification>>();

		return map;
	}


	public HelperView HelperView
	{
		get
		{
			return ViewComponent as HelperView;
		}
	}
}
