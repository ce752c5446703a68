/*
 * Mediator for the troop navigation content. When the content is created, it sets the window title
 * to the localized troop info text and then builds the tabs through initData.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;


public class CityTroopInfoNavigationMediator : GKContentMediator
{
	public const string NAME = "CityTroopInfoNavigationMediator";
	
	public CityTroopInfoNavigationMediator(object viewComponent) : base(CityTroopInfoNavigationMediator.NAME, viewComponent)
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
		SetTitle (I18n.T ("common.troopinfo"));
		this.CityTroopInfoNavigation.initData ();
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		// The empty dictionary means this mediator handles no notifications. The list views'
		// mediators declare their own update notifications.
		Dictionary<string, Action<INotification>> dic = new Dictionary<string, Action<INotification>>();
		return dic;
	}
	
	public CityTroopInfoNavigation CityTroopInfoNavigation
	{
		get {return this.ViewComponent as CityTroopInfoNavigation;}
	}
}
