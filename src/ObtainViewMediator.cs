/*
 * Mediator for ObtainView. On creation the data is cast to GKView.ObtainViewVO and passed to
 * InitUI. The window's custom close handler is pointed at OnClose, so closing goes through the
 * view's tween logic.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using UnityEngine;

public class ObtainViewMediator : GKContentMediator
{
	public new const string NAME = "ObtainViewMediator";

	public ObtainViewMediator(object viewComponent) : base(ObtainViewMediator.NAME, viewComponent){
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

    public ObtainView ObtainView
    {
		get {
			return this.ViewComponent as ObtainView;
		}
    }

	protected override void OnCreate (object data)
	{
		//传打开的界面
		this.ObtainView.InitUI (data as GKView.ObtainViewVO);
		// Registered after InitUI, so OnClose can rely on vo being set.
		this.ObtainView.window.OnCustomCloseHandler += this.ObtainView.OnClose;
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		// Empty, so no notifications reach this view.
		var dic = new Dictionary<string, Action<INotification>>();

		return dic;
	}
}
