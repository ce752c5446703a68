/*
 * Mediator for the level-up popup. OnCreate casts its creation data to an int target level, so any
 * other type throws, then clears and refills the view for that level. OnRemove saves that level
 * through PlayerProxy and sends CHECK_NEXT_LEVELUP with the player's current level. It listens to
 * no notifications.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PlayerLevelupViewMediator : GKContentMediator
{
    public const string NAME = "PlayerLevelupViewMediator";

    public PlayerLevelupViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public PlayerLevelupView PlayerLevelupView { get { return (ViewComponent) as PlayerLevelupView; } }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        PlayerProxy.Instance.savePlayerLevel(PlayerLevelupView.to);
        SendNotification(new PlayerLevelupNotication(PlayerLevelupNotication.CHECK_NEXT_LEVELUP, PlayerProxy.Instance.Level));
    }

    protected override void OnCreate(object data)
    {
        int to = (int)data;
        PlayerLevelupView.clearData();
        PlayerLevelupView.initData(to);
    }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        Dictionary<string, Action<SELSAVIO.MVC.INotification>> dic = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>();
      
        return dic;
    }

}
