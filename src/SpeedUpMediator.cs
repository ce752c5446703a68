/*
 * Mediator for the speed-up view, registered under the name SpeedUpMediator. It does nothing on
 * register or remove, and its interest map is empty, so it receives no notifications.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;

public class SpeedUpMediator : Mediator
{
	public new const string NAME = "SpeedUpMediator";
	
	public SpeedUpMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}


	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{

	}
	
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
	{
		var interests = new Dictionary<string, System.Action<INotification>>();

		return interests;
	}
}
