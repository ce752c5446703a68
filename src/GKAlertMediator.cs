/*
 * Mediator for the alert content. It receives the alert data on creation and passes it to the
 * view. The title comes from the data, or from the "common.notice" text when that title is null or
 * empty.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

public class GKAlertMediator : GKContentMediator
{
	public new const string NAME = "GKAlertMediator";

	public GKAlertMediator(object viewComponent) : base("GKAlertMediator", viewComponent)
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
		base.OnCreate(data);
		WelveLia.AlertVO alertVO = data as WelveLia.AlertVO;
		this.Alert.SetData(alertVO);
		this.SetTitle((!string.IsNullOrEmpty(alertVO.title)) ? alertVO.title : I18N.I18n.T("common.notice", null));
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return base.ListNotificationInterests();
	}

	public GKAlert Alert
	{
		get
		{
			return base.ViewComponent as GKAlert;
		}
	}
}
