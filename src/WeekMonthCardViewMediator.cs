using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System;

/// <summary>
/// Mediator for the card view. On creation it sets the title, initializes the view and asks
/// PaymentProxy to set up IAP for the UI. The purchaseComplete and purchaseUIInitialzed
/// notifications both redraw both cards, and removal cancels the view's timers.
/// </summary>
public class WeekMonthCardViewMediator : GKContentMediator
{
	/** 卡片界面中介 */
	public new const string NAME = "WeekMonthCardViewMediator";

	public WeekMonthCardViewMediator(object viewComponent):base(NAME, viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}
	public override void OnRemove(){
		base.OnRemove();
		// CancelInvoke with no name stops both card timers, which would otherwise keep ticking.
		this.WeekMonthCardView.CancelInvoke();
	}
	protected override void OnCreate(object data)
	{
		SetTitle(I18n.T("ship.income.name"));
		
		this.WeekMonthCardView.clearData();
		this.WeekMonthCardView.initData();
		UpdateIapList ();
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>> 
		{
			{ "purchaseComplete",      PurchaseComplete              },
			{ "purchaseUIInitialzed",    InitIapList							}
		};
	}

	private void PurchaseComplete(INotification noti){
		// The view may already be gone when a notification arrives; the as-cast getter then
		// returns null.
		if(this.WeekMonthCardView != null)
		{
			this.WeekMonthCardView.updateWeekCardStatus();
			this.WeekMonthCardView.updateMonthCardStatus();
		}
	}
	void InitIapList(INotification noti = null){
		if(this.WeekMonthCardView != null)
		{
			this.WeekMonthCardView.updateWeekCardStatus();
			this.WeekMonthCardView.updateMonthCardStatus();
		}
	}
	void UpdateIapList (INotification noti = null){
		PaymentProxy.Instance.InitIAPForUI ();
	}

	public WeekMonthCardView WeekMonthCardView
	{
		// Returns null if the view component is not a WeekMonthCardView.
		get { return (ViewComponent as WeekMonthCardView); }
	}

}
