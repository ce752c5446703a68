/*
 * Drives the alliance help view. It fetches the help list on creation, sends single and bulk help
 * actions, and reloads when the update_notice_tip notification arrives. Every path ends the same
 * way: it fetches the list again, converts the raw list through GetHelps, and passes it with the
 * current and maximum points to SetData. After a help action it also asks AllianceTipProxy for the
 * tip list, and the pressed button stays disabled until the refreshed list has been applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelveLia;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

public class AllianceHelpMediator : GKContentMediator
{
    #region member properties
    public const string NAME = "AllianceHelpMediator";

    #endregion

    #region constructor and override methods
    public AllianceHelpMediator(object viewComponent) : base(NAME, viewComponent)
    {
        
    }

    public override void OnRegister()
    {
        base.OnRegister();

        // The view raises these delegates from its buttons, and they are attached once here when
        // the mediator registers.
        AllianceHelp.helpHandler += HelpHandler;
        AllianceHelp.helpAllHandler += HelpAllHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        base.OnCreate(data);
        SetTitle(I18N.I18n.T("dialogs.alliancehelp.title"));
        NetIndicatorManager.Instance.ShowIndicator(16064, new NetIndicatorVO()
        {
            trigger = AllianceHelp.listView.gameObject,
            POS = INDICATOR_POS.LIST,
            Mask = true
        });
        AllianceHelpProxy.Instance.GetAllianceHelpList((helpVOs) => {
            if (AllianceHelp != null)
            {
                var list = AllianceHelpProxy.Instance.GetHelps(helpVOs.list);
                AllianceHelp.SetData(helpVOs.cur_point, helpVOs.max_point, list);
            }
        });
    }

    #endregion

    private void HelpHandler(long workerId, UIButton btnHelp)
    {
        // Stays disabled for the whole round trip of the help request and the refetch that
        // follows, which blocks repeat clicks on the same request.
        Utils.disabledButton(btnHelp);
        // The list is fetched again after helping rather than edited locally, so progress and
        // points come from the server.
        AllianceHelpProxy.Instance.HelpMembers(workerId, () => {
            AllianceHelpProxy.Instance.GetAllianceHelpList((helpVOs) => {
                if (AllianceHelp != null)
                {
                    var list = AllianceHelpProxy.Instance.GetHelps(helpVOs.list);
                    AllianceHelp.SetData(helpVOs.cur_point, helpVOs.max_point, list);
                    AllianceTipProxy.Instance.GetTipList();
                    // Re-enabled only when the view is still present.
                    Utils.enabledButton(btnHelp);
                }
            });
        });
    }

    private void HelpAllHandler()
    {
        Utils.disabledButton(AllianceHelp.btnHelpAll);
        AllianceHelpProxy.Instance.HelpAll(() => {
            AllianceHelpProxy.Instance.GetAllianceHelpList((helpVOs) => {
                if (AllianceHelp != null)
                {
                    var list = AllianceHelpProxy.Instance.GetHelps(helpVOs.list);
                    AllianceHelp.SetData(helpVOs.cur_point, helpVOs.max_point, list);
                    AllianceTipProxy.Instance.GetTipList();
                    Utils.enabledButton(AllianceHelp.btnHelpAll);
                }
            });
        });
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var result = base.ListNotificationInterests();
        // Adds this mediator's interest on top of the base class entries, and the handler simply
        // refetches and redraws the list.
        result.Add("update_notice_tip", RefreshHelpList);
        return result;
    }

    private void RefreshHelpList(INotification obj)
    {
        AllianceHelpProxy.Instance.GetAllianceHelpList((helpVOs) => {
            if(AllianceHelp != null)
            {
                var list = AllianceHelpProxy.Instance.GetHelps(helpVOs.list);
                AllianceHelp.SetData(helpVOs.cur_point, helpVOs.max_point, list);
            }
        });
    }

    #region properties

    AllianceHelp AllianceHelp
    {
        get
        {
            return this.ViewComponent as AllianceHelp;
        }
    }

    #endregion
}
