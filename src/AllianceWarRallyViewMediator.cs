/*
 * Connects AllianceWarRallyView to the MVC notification system. OnCreate titles the window from
 * the data type and rebuilds the view from scratch, and OnRemove destroys its items. Rally march
 * and status notifications both call refreshRallyList, which re-fetches the list and either
 * refreshes the view or backs out of it. Show and close notifications for the selecttroops frame
 * hide and restore the castle slot.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

/**
 *  召集期间即可打开界面查看信息
 */
public class AllianceWarRallyViewMediator : GKContentMediator
{
    public new const string NAME = "AllianceWarRallyViewMediator";
    public AllianceWarRallyViewMediator(object viewComponent)
        : base(AllianceWarRallyViewMediator.NAME, viewComponent)
    {

    }
    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();

        this.AllianceWarRallyView.clearData();
    }

    /// <summary>
    /// A merged rally is titled battle details and other attack rallies war rally. clearData runs
    /// before initData so items from a previously shown rally are not reused.
    /// </summary>
    protected override void OnCreate(object data)
    {
        if (data is GKServer.RallyAttackVO)
        {
            GKServer.RallyAttackVO rallyAttackVO = (GKServer.RallyAttackVO)data;
            bool isMasterBattle = rallyAttackVO.a_march_type == (int)AllianceProxy.AttackMarchSubType.MERGED_RALLY;
            SetTitle(isMasterBattle ? I18n.T("common.battle.details") : I18n.T("common.war_rally"));
            this.AllianceWarRallyView.clearData();
            this.AllianceWarRallyView.initData(rallyAttackVO);
        }
        else if (data is GKServer.RallyDefendVO)
        {
            GKServer.RallyDefendVO rallyDefendVO = (GKServer.RallyDefendVO)data;
            SetTitle(I18n.T("common.war.defense"));
            this.AllianceWarRallyView.clearData();
            this.AllianceWarRallyView.initData(rallyDefendVO);
        }
    }

    /// <summary>
    /// All seven march and start/cancel events refresh from the server. Only the status events
    /// check here that the view is active; the march events rely on refreshRallyList checking it
    /// after the response.
    /// </summary>
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
            {
                { "update_rally_march", UpdateRallyMarch},
                { "rally_attackNotification", UpdateRallyMarch},
                { "rally_defendNotification", UpdateRallyMarch},
                { "rally_attack_startNotification", updateRallyStatus},
                { "rally_defend_startNotification", updateRallyStatus},
                { "rally_attack_cancelNotification", updateRallyStatus},
                { "rally_defend_cancelNotification", updateRallyStatus},
                {"CloseWindowNotication", CloseView},
                {"ShowFrameNotication", ShowView},
            };
    }


    //引用
    public AllianceWarRallyView AllianceWarRallyView
    {
        get
        {
            // Null when the view component is not an AllianceWarRallyView, which every handler
            // checks before use.
            return ViewComponent as AllianceWarRallyView;
        }
    }

    private void UpdateRallyMarch(SELSAVIO.MVC.INotification noti)
    {
        if (AllianceWarRallyView != null)
        {
            this.AllianceWarRallyView.refreshRallyList();
        }
    }
    void updateRallyStatus(SELSAVIO.MVC.INotification noti)
    {
        if (AllianceWarRallyView != null && AllianceWarRallyView.gameObject.activeSelf)
        {
            this.AllianceWarRallyView.refreshRallyList();
        }
    }

    void CloseView(SELSAVIO.MVC.INotification noti)
    {
        // The cast assumes every notification sent under this name is a CloseWindowNotication.
        // Only the selecttroops frame affects the castle slot.
        CloseWindowNotication closeWindowNotification = (CloseWindowNotication)noti;
        if (AllianceWarRallyView != null && closeWindowNotification.ID == "selecttroops")
        {
            AllianceWarRallyView.showCastleSlot();
        }
    }

    void ShowView(SELSAVIO.MVC.INotification noti)
    {
        ShowFrameNotication showFrameNotification = (ShowFrameNotication)noti;
        if (AllianceWarRallyView != null && showFrameNotification.ID == "selecttroops")
        {
            AllianceWarRallyView.hideCastleSlot();
        }
    }

}
