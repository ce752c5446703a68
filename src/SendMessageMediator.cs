/*
 * Mediator for the SendMessage content. OnCreate casts the creation data to SendMessageVO and
 * forwards it to the view's SetData, and the SendMessage property casts ViewComponent back to the
 * view. The remaining overrides only defer to the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKView;

public class SendMessageMediator : GKContentMediator
{
    /// <summary>
    /// new hides the base NAME constant, and this value is what the constructor passes to the base.
    /// </summary>
    new public const string NAME = "SendMessageMediator";

    private SendMessageVO messageVO;

    public SendMessage SendMessage
    {
        get
        {
            return (this.ViewComponent as SendMessage);
        }
    }

    public SendMessageMediator(object viewComponent)
        : base(NAME, viewComponent)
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
        // Data that is not a SendMessageVO becomes null, which SetData ignores, leaving the labels
        // set in the view's Awake.
        this.messageVO = data as SendMessageVO;
        SendMessage.SetData(this.messageVO);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var dict = base.ListNotificationInterests();
        return dict;
    }
}
