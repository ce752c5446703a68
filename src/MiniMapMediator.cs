/*
 * Mediator for the MiniMap view, registered under the name MiniMapMediator and listening for
 * enterworldNotification. The MiniMap property casts the view component with as, so it is null for
 * any other type.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using UnityEngine;

public class MiniMapMediator : Mediator
{
    public new const string NAME = "MiniMapMediator";

    public MiniMapMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
    }

    private void CloseHandler()
    {
        // Sends exit_mini_map to the notification system.
        SendNotification(new DefaultNotication("exit_mini_map"));
    }

    public override void OnRemove()
    {
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
			{"enterworldNotification", UpdateData},
        };
    }

    private void UpdateData(INotification noti)
    {
    }

    public MiniMap MiniMap
    {
        get { return ViewComponent as MiniMap; }
    }
}
