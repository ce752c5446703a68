/*
 * Mediator for ActivityPaymentView. On creation it sets the window title from the payment data's
 * activity title and hands the data to the view. On back it reopens whichever tab was current.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;

public class ActivityPaymentViewMediator : GKContentMediator {

	public new const string NAME = "ActivityPaymentViewMediator";
	
	public ActivityPaymentViewMediator(object viewComponent) : base(NAME, viewComponent) {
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
		var vo = data as GKView.Activity_PaymentDataVO;
		
		// vo is null if data is null or of another type, so this line needs a payment data object
		// with info set.
		SetTitle(vo.info.activity_title);
		
		ActivityPaymentView.SetData(vo);
	}
	
	protected override void OnBack (object data)
	{
		ActivityPaymentView.OpenPage();
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		var dic = new Dictionary<string, Action<INotification>>();
		return dic;
	}
	
	public ActivityPaymentView ActivityPaymentView {
		get {
			return (ViewComponent as ActivityPaymentView);
		}
	}
}
