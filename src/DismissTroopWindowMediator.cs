/*
 * Opens the dismiss window. The data handed to OnCreate is cast to TroopVO and passed to initData,
 * and no notifications are handled.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;

public class DismissTroopWindowMediator : GKContentMediator
{
	public const string NAME = "DismissTroopWindowMediator";

	public DismissTroopWindowMediator(object viewComponent) : base(DismissTroopWindowMediator.NAME, viewComponent)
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
		// A direct cast, so data of any other type throws here. The list views pass the clicked
		// row's TroopVO.
		TroopVO tvo = (TroopVO)data;
		this.DismissTroopWindow.initData(tvo);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		Dictionary<string, Action<INotification>> dic = new Dictionary<string,Action<INotification>>();
		return dic;
	}

	public DismissTroopWindow DismissTroopWindow
	{
		get { return this.ViewComponent as DismissTroopWindow;}
	}
}
