/*
 * Base mediator for content screens. Registering subscribes OnCreate and OnBack to the view's
 * GKContent events, and removal unsubscribes them. By default OnBack calls OnCreate again, so
 * subclasses treat returning to the screen as creation. The title and header helpers act on the
 * content window's head and do nothing when it is absent; getTitleLabel does not make this check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;
using System;

/// <summary>
/// content类element的基类，处理通用的外围元素的显示和隐藏
/// </summary>
public class GKContentMediator : Mediator
{
    public new const string NAME = "GKContentMediator";

    public GKContentMediator(string NAME, object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        // Subclass overrides call base.OnRegister first, so these subscriptions are in place
        // before their own handlers.
        GKContent.OnCreate += OnCreate;
        GKContent.OnBack += OnBack;
    }

    public override void OnRemove()
    {
        GKContent.OnCreate -= OnCreate;
        GKContent.OnBack -= OnBack;
    }

    protected virtual void OnCreate(object data)
    {

    }

    protected virtual void OnBack(object data)
    {
        OnCreate(data);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, Action<INotification>> dic = new Dictionary<string, Action<INotification>>();
        return dic;
    }

    protected void SetTitle(string title)
    {
        if (GKContent.window.head != null)
        {
            GKContent.window.head.title = title;
        }
    }

    /// <summary>
    /// Requires window.head to be set, unlike SetTitle and HideHeader.
    /// </summary>
    protected UILabel getTitleLabel()
    {
        return GKContent.window.head.lblTitle;
    }

    /// <summary>
    /// 隐藏header
    /// </summary>
    protected void HideHeader()
    {
        if (GKContent.window.head != null)
        {
            GKContent.window.head.Hide();
        }
    }

    public GKContent GKContent
    {
        get
        {
            return ViewComponent as GKContent;
        }
    }

}
