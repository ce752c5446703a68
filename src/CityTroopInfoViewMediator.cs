/*
 * Drives the troop list view. When the content is created it runs initData. On an "updateTroops"
 * notification it refreshes both the list and the overview numbers, skipping the refresh while the
 * view is missing or inactive.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;

public class CityTroopInfoViewMediator : GKContentMediator
{
	public const string NAME = "CityTroopInfoViewMediator";

	public CityTroopInfoViewMediator(object viewComponent) : base(CityTroopInfoViewMediator.NAME, viewComponent)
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
		this.CityTroopInfoView.initData();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		Dictionary<string, Action<INotification>> dic = new Dictionary<string,Action<INotification>>{
			{"updateTroops", UpdateTroops}
		};
		return dic;
	}

	void UpdateTroops(INotification obj)
	{
		if(CityTroopInfoView == null || !CityTroopInfoView.gameObject.activeSelf)
		{
			return;
		}
		// Both calls are needed: setDatas rebuilds the rows, and setOverview rewrites the totals
		// shown above them.
		CityTroopInfoView.setDatas();
		CityTroopInfoView.setOverview();
	}

	public CityTroopInfoView CityTroopInfoView
	{
		get { return this.ViewComponent as CityTroopInfoView;}
	}
}
