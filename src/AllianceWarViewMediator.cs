/*
 * Mediator for the alliance war view. On create it titles the view, clears it and loads data for
 * one rally type. It refreshes the rally list whenever one of six rally notifications arrives.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

public class AllianceWarViewMediator : GKContentMediator {
    public const string NAME = "AllianceWarViewMediator";
    public AllianceWarViewMediator(object viewComponent):base(NAME, viewComponent) {
    }
    public override void OnRegister() {
        base.OnRegister();
    }

    public override void OnRemove() {
        base.OnRemove();
    }

    protected override void OnCreate(object data) {
        // A non-zero type already stored on the view wins; otherwise data must unbox to an int.
        // For example, view type 0 with data 2 loads type 2, while view type 3 loads type 3
        // whatever data holds.
        int type = WarRallyView.type == 0 ? (int)data : WarRallyView.type;

        SetTitle(I18N.T("common.alliancebattles"));
        // Clearing before initData keeps stale rows from a previous opening out of the new list.
        WarRallyView.clearData();
        WarRallyView.initData(type);
    }

    /// <summary>
    /// Attack and defend updates, starts and cancels all map here; both handlers perform the same
    /// list refresh.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>>() {
            {"rally_attackNotification",updateRally}
                ,{"rally_defendNotification",updateRally}

                ,{"rally_attack_startNotification",updateRallyStatus}
                ,{"rally_defend_startNotification",updateRallyStatus}
                
                ,{"rally_attack_cancelNotification",updateRallyStatus}
                ,{"rally_defend_cancelNotification",updateRallyStatus}
                
        };
    }
    public AllianceWarView WarRallyView {
        get {
            return ViewComponent as AllianceWarView;
        }
    }

    private void updateRally(INotification noti) {
        // The refresh runs only while the view exists and is active, so a hidden view does no
        // work.
        if(WarRallyView != null && WarRallyView.gameObject.activeSelf) {
            WarRallyView.refreshRallyList();
        }
    }

    private void updateRallyStatus(INotification noti) {
        if (WarRallyView != null && WarRallyView.gameObject.activeSelf) {
            WarRallyView.refreshRallyList();
        }
    }
}
