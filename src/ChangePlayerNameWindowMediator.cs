/*
 * Connects the rename window to the MVC framework: when the content is created it casts the passed
 * data to GetAndUseItemData and hands it to the window's initData. Its notification list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;

/**
 * @brief 改名mediator
 */
public class ChangePlayerNameWindowMediator : GKContentMediator
{
	//mediator name
	new public const string NAME = "ChangePlayerNameWindowMediator";
	
	public ChangePlayerNameWindowMediator(object viewComponent)
		:base(NAME,viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister ();
	}

	public override void OnRemove()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		// The cast throws InvalidCastException if the creator passes anything other than
		// GetAndUseItemData.
		GetAndUseItemData itemData = (GetAndUseItemData)data;
		ChangePlayerNameWindow.initData(itemData);
	}

	/**
	 * @brief 获取消息
	 */
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> notifications = new Dictionary<string, Action<INotification>> ();
		return notifications;
	}

	public ChangePlayerNameWindow ChangePlayerNameWindow
	{
		get
		{
			// Yields null when the view component is not a ChangePlayerNameWindow.
			return ViewComponent as ChangePlayerNameWindow;
		}
	}
}
