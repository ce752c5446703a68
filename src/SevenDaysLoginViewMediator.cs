/*
 * Connects the seven-day login view to NetProxy. On create it fills the view from the passed data
 * or requests the list. A claim from the view becomes a claim request whose callback plays the
 * rewards effect and marks the day claimed. UPDATE_SEVEN_DAY_LIST notifications refresh the view.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SevenDaysLoginViewMediator : GKContentMediator
{
    new public const string NAME = "SevenDaysLoginViewMediator";

    public SevenDaysLoginViewMediator(object viewComponent) : base(NAME, viewComponent) { }

    /// <summary>
    /// Called when the Mediator is registered
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();

        View.OnClaimHandler += OnClaim;
    }

    /// <summary>
    /// Called when the Mediator is removed.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();

        View.OnClaimHandler -= OnClaim;
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("dialog.sevendaylogin.title"));
        if (data != null)
        {
            View.UpdateData(data as GKView.SevenDaysViewVO);
        }
        else
        {
            // No data was given, so the list is requested with a dialog mask and the claim button
            // in mutexArray. The view stays unfilled until UpdateData runs.
            NetProxy.Instance.OnGetSevenDaysList(new NetIndicatorVO()
            {
                Mask = true,
                trigger = View.gameObject,
                POS = INDICATOR_POS.DIALOG,
                mutexArray = new GameObject[] { View.btnClaim.gameObject }
            });
        }
    }

    void OnClaim(int Day)
    {
        NetProxy.Instance.OnClaimSevenDaysItem(Day, (rewards) => {
            // The request can finish after the mediator or view is gone; this check stops the
            // callback from touching them.
            if (this == null || null == View) {
                return;
            }

            // GetFlyPos is read before Claimed redraws the row, so the effect starts from the cell
            // being claimed.
            SendNotification(new OpenRewardsEffectNotication(View.GetFlyPos(), rewards, null));
            View.Claimed();
        }, new NetIndicatorVO()
        {
            trigger = View.btnClaim.gameObject,
            POS = INDICATOR_POS.BUTTON
        });
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>() {
            {"UPDATE_SEVEN_DAY_LIST",Update7Days}
        };
    }

    void Update7Days(INotification noti)
    {
        var data = noti as SevenDaysNotification;
        View.UpdateData(data.sevenVO);
    }

    public SevenDaysLoginView View { get { return (ViewComponent as SevenDaysLoginView); } }
}
