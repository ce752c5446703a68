/*
 * Mediator that fills ActivityPreDetailView from an activity object and sets the window title. It
 * also handles the view's link clicks, opening only URLs that start with http in the system
 * browser. The click subscription is added on register and removed on remove.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;
using UnityEngine;

public class ActivityPreDetailViewMediator : GKContentMediator {

	public new const string NAME = "ActivityPreDetailViewMediator";
	
	public ActivityPreDetailViewMediator(object viewComponent) : base(NAME, viewComponent) {
	}
	
	public override void OnRegister () {
		base.OnRegister ();
		view.OnClickHandler += OnClickHandler;
	}
	
	public override void OnRemove ()
	{
		base.OnRemove();
		view.OnClickHandler -= OnClickHandler;
	}
	
	protected override void OnCreate (object data)
	{
		var vo = data as WelveLia.ActivityVO;
		
		// Data of any other type leaves both the title and the view unchanged.
		if(vo != null)
		{
			SetTitle(vo.activity_title);
			view.SetData(data as WelveLia.ActivityVO);
		}
	}
	
	private void OnClickHandler(string url)
	{
		// Links without this prefix are ignored; "https" also passes the check.
		if(url.StartsWith("http"))
		{
			Application.OpenURL(url);	
		}
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		var dic = new Dictionary<string, Action<INotification>>();
		return dic;
	}
	
	public ActivityPreDetailView view {
		get {
			return (ViewComponent as ActivityPreDetailView);
		}
	}
}
