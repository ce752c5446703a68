/*
 * Links RankView to RankProxy and NetProxy. Registration subscribes to the view's events and
 * starts the proxy countdown, and removal reverses both. A tab request goes to the server when the
 * proxy allows it, otherwise it uses the proxy's stored list. Notifications reload the list from
 * the proxy, update the refresh time, or request the current type again.
 */
using System;
using WelveLia;
using SELSAVIO;
using System.Collections.Generic;
using UnityEngine;
using MVC = SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

public class RankViewMediator : GKContentMediator
{
    public new const string NAME = "RankViewMediator";
    /// <summary>
    /// Last requested category; a second request for the same category is dropped.
    /// </summary>
    private int CurrentType;

    public RankViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        RankView.OnGetRankList += HandleOnGetRankList;
        RankView.OnGetUserInfo += HandleOnGetUserInfo;
        RankProxy.Instance.StartCountDown();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        RankView.OnGetRankList -= HandleOnGetRankList;
        RankView.OnGetUserInfo -= HandleOnGetUserInfo;
        RankProxy.Instance.EndCountDown();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18N.T("common.rank"));
        RankView.InitData();
    }

    public override IDictionary<string, Action<MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<MVC.INotification>>
        {
            {"update_rank_list", UpdateRankList},
            {"update_rank_time", UpdaterRankTime},
            {"refresh_entire_time", EntireRefresh},
        };
    }

    private void HandleOnGetRankList(int Type, GameObject obj)
    {
        if (CurrentType == Type)
        {
            return;
        }
        CurrentType = Type;

        // When the proxy refuses a server call, the stored RankStruct is shown if one exists, and
        // nothing changes otherwise.
        if (RankProxy.Instance.CanRequestServer(Type))
        {
            NetProxy.Instance.OnGetRankList(Type, new NetIndicatorVO { trigger = obj, POS = INDICATOR_POS.LIST, Mask = true });
        }
        else
        {
            RankStruct rank = RankProxy.Instance.getRankListByType(Type);
            if (rank != null)
            {
                RankView.UpdateRankList(rank.myRank, rank.rankList);
            }
        }
    }


    private void HandleOnGetUserInfo(int obj)
    {

    }

    private void UpdateRankList(MVC.INotification noti)
    {
        RankNotification rn = noti as RankNotification;
        RankStruct rank = RankProxy.Instance.getRankListByType(rn.m_Type);
        RankView.UpdateRankList(rank.myRank, rank.rankList);

    }

    private void EntireRefresh(MVC.INotification noti)
    {
        // Re-requests the current category with no indicator data.
        NetProxy.Instance.OnGetRankList(CurrentType,null);
    }

    private void UpdaterRankTime(MVC.INotification noti)
    {
        RankNotification rn = noti as RankNotification;
        RankView.UpdateTime(rn.time);
    }

    /// <summary>
    /// Null when the view component is not a RankView.
    /// </summary>
    public RankView RankView
    {
        get { return ViewComponent as RankView; }
    }
}
