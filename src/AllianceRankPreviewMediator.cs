/*
 * Mediator for the alliance rank preview content: on creation it sets the localized title and
 * initializes the view, and it adds no notification interests beyond those of the base class.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;
using WelveLia;

public class AllianceRankPreviewMediator : GKContentMediator {

    public const string NAME = "AllianceRankPreviewMediator";

    public AllianceRankPreviewMediator(object viewComponent)
        : base(NAME, viewComponent) {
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
        SetTitle(I18n.T("rank.ui.alliancerank"));
        AllianceRankPreview.init();
    }


    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, Action<INotification>> maps = base.ListNotificationInterests();

        return maps;
    }

    /// <summary>
    /// Casts the view component to the preview; yields null if the registered view is another type.
    /// </summary>
    AllianceRankPreview AllianceRankPreview
    {
        get
        {
            return ViewComponent as AllianceRankPreview;
        }
    }
}
