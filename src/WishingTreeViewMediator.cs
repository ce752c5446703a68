/*
 * Connects the wishing tree view to the proxies. OnRegister subscribes to the view's events, and
 * OnCreate hooks the window's custom close handler and starts the slide-in. The end of the
 * slide-in raises OnInitData, which fills the view from WishingTreeProxy. A wish goes out through
 * NetProxy; the later update_wishing_tree notification redraws the view and plays the collection
 * effect, and castle building updates recheck which resource items show.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;
using UnityEngine;
using SELSAVIO.I18N;

public class WishingTreeViewMediator : GKContentMediator
{
    public new const string NAME = "WishingTreeViewMediator";

    public WishingTreeViewMediator ( object viewComponent ) : base(NAME, viewComponent)
    { }

    public WishingTreeView WishingTreeView
    {
        get
        { return ViewComponent as WishingTreeView; }
    }

    public override void OnRegister ()
    {
        base.OnRegister();

        WishingTreeView.OnClickDetail += OnClickDetail;
        WishingTreeView.OnRequestData += OnRequestData;
        WishingTreeView.OnWish += OnWish;
        WishingTreeView.OnInitData += OnInitData;
        WishingTreeView.OnCloseNotifaction += OnClose;

    }


    public override void OnRemove ()
    {
        base.OnRemove();

        WishingTreeView.OnClickDetail -= OnClickDetail;
        WishingTreeView.OnRequestData -= OnRequestData;
        // Removes the close handler that OnCreate attached to the window.
        WishingTreeView.window.OnCustomCloseHandler -= WishingTreeView.OnCloseWin;
        WishingTreeView.OnInitData -= OnInitData;
        WishingTreeView.OnCloseNotifaction -= OnClose;

    }

    protected override void OnCreate ( object data )
    {
        SetTitle(I18n.T("common.wishingtree"));
        WishingTreeView.window.OnCustomCloseHandler += WishingTreeView.OnCloseWin;

		// begin animation
		WishingTreeView.HandleAnimation();
    }

    private void OnClose()
    {
        SendNotification(new WishingTreeNotifaction("close_wish_view"));
    }

    private void OnInitData()
    {
        WishingTreeView.InitData(WishingTreeProxy.Instance.wishVO);
        // Sent after the view has its data, marking that the opening tween has finished.
        SendNotification(new DefaultNotication("tween_wish_tree_ok_fte"));
    }

    private void OnRequestData()
    {
        WishingTreeView.UpdateWishTree(WishingTreeProxy.Instance.wishVO);
    }

    private void OnClickDetail()
    {
        WishingTreeView.window.ShowContent("wishing_tree_detail_content");
    }

    private void OnWish(int type, int gold, NetIndicatorVO vo)
    {
        NetProxy.Instance.OnRequestWish(type, gold, vo);
    }
    private void UpdateWishTree(SELSAVIO.MVC.INotification noti)
    {
        // The view redraws first and starts the floating text with the amount stored at wish time.
        // The effect then uses the resource type the view stored in RequeshWish and the server's
        // reward_rate.
        WishingTreeView.UpdateWishTree(WishingTreeProxy.Instance.wishVO);

        //开始召唤效果
        MainGame.Instance.chrome.wishingIconEffect.collectionWish(WishingTreeView.arrEffect, WishingTreeView.cur_type, WishingTreeProxy.Instance.wishVO.reward_rate);

    }

    /// <summary>
    /// 处理建造和升级逻辑
    /// </summary>
    /// <param name="obj"></param>
    private void UpgradeCastle(SELSAVIO.MVC.INotification obj)
    {
        // The handler is registered under UpdateBuildingNotication, so obj is expected to be that
        // type.
        UpdateBuildingNotication temp = (obj as UpdateBuildingNotication);

        // Only castle updates rerun UpdateAttr; other building types are ignored.
        if (temp.BuildingVO.type_id == (int)BuildingConstants.CASTLE)
        {
            WishingTreeView.UpdateAttr();
        }

    }
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
    {
        // Keys are notification names; each maps to the private handler that processes it.
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>> {
            {"update_wishing_tree", obj=>UpdateWishTree(obj)},
            {"UpdateBuildingNotication", obj=>UpgradeCastle(obj)}
        };
    }
}
