/*
 * Connects the city's wish-tree view to the rest of the game through the MVC mediator. On
 * registration it subscribes to the view's tree and icon click events and requests wish info from
 * NetProxy. On removal it unsubscribes, so each registration needs a matching removal or the
 * handlers run twice. A tree click sends a MovePosNotification toward the tree's local position
 * and opens the wishing-tree dialog from that notification's callback. The notifications listed in
 * ListNotificationInterests refresh the tree from WishingTreeProxy, clear its highlight, replay
 * the click or start its shake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GEventArg = System.EventArgs;
using I18N = SELSAVIO.I18N.I18n;

public class CityWishMediator : SELSAVIO.MVC.Mediator
{
    public const string NAME = "CityWishingMediator";

    public CityWishMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
        CityWishingTree.OnClickWishTree += OnClickTree;
        CityWishingTree.OnClickWishIcon += OnClickIcon;
        NetProxy.Instance.OnGetWishInfo();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        CityWishingTree.OnClickWishTree -= OnClickTree;
        CityWishingTree.OnClickWishIcon -= OnClickIcon;
    }

    void OnClickTree()
    {

        // The dialog is not opened here directly; it opens only when the notification runs the
        // delegate passed to it.
        SendNotification(new MovePosNotification(CityWishingTree.gameObject.transform.localPosition, 0.5f, true, delegate
        {
            GKFrameManager.Instance.Show("wishing_tree_dialog", "wishing_tree_content", null, "popwishwindow");
        }));
    }
    void OnMovetoWishtree(INotification noti)
    {
        OnClickTree();
    }
    void OnClickIcon(int type, int gold)
    {
        NetProxy.Instance.OnRequestWish(type, gold, null);
    }

    void UpdateWishTree(INotification noti)
    {
        CityWishingTree.UpdateWishTree(WishingTreeProxy.Instance.wishVO);
    }

    void ShowCircleWish(INotification noti)
    {
    }

    void OnCloseWishingTreeView(INotification noti)
    {
        CityWishingTree.OnCloseWishView();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var noti = new Dictionary<string, Action<INotification>>(){
            {"update_wishing_tree", UpdateWishTree},
            {"show_city_circle_wish", ShowCircleWish},
            {"close_wish_view",OnCloseWishingTreeView}, 
            {"move_to_wishtree",OnMovetoWishtree}, 
            {"showCityNotification",(arg)=>{
                CityWishingTree.PlayShake();
            }}, 
        };
        return noti;
    }

    /// <summary>
    /// Every handler above relies on the view component being a CityWishTree, because the as cast
    /// gives null for any other type.
    /// </summary>
    public CityWishTree CityWishingTree
    {
        get { return (ViewComponent as CityWishTree); }
    }
}
