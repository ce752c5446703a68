/*
 * Connects the trap list view to the framework. When the content is created it clears and
 * initializes the view. On an "updateTraps" notification it refreshes the list through setDatas,
 * but only while the view's GameObject is active.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;

public class CityTrapInfoViewMediator : GKContentMediator
{
	public const string NAME = "CityTrapInfoViewMediator";
	
	public CityTrapInfoViewMediator(object viewComponent) : base(CityTrapInfoViewMediator.NAME, viewComponent)
	{
	}
	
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
		this.CityTrapInfoView.clearData();
		this.CityTrapInfoView.initData();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		Dictionary<string, Action<INotification>> dic = new Dictionary<string,Action<INotification>>{
			{"updateTraps", UpdateTroops}
		};
		return dic;
	}

	void UpdateTroops(INotification obj)
	{
		// Skips the refresh when the view is gone or its page is hidden, so a hidden tab does not
		// reload its list.
		if(CityTrapInfoView == null || !CityTrapInfoView.gameObject.activeSelf)
		{
			return;
		}
		CityTrapInfoView.setDatas();
	}
	
	public CityTrapInfoView CityTrapInfoView
	{
		get { return this.ViewComponent as CityTrapInfoView;}
	}
}
