/*
 * Mediator for MapMarketItemListView. On creation it loads the view's data and attaches its
 * exchange handler. On a click it checks the cost by coin type: gold, items or resources. Only
 * when the player can pay does it ask MapMerchantProxy to exchange the item. Two merchant
 * notifications map to either a server refresh or a reload of the visible rows.
 */
using SELSAVIO;
using System.Collections.Generic;
using UnityEngine;

public class MapMarketItemListViewMediator : GKContentMediator
{
    public new const string NAME = "MapMarketItemListViewMediator";

    public MapMarketItemListViewMediator(object viewComponent) : base(NAME, viewComponent)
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
        MapMarketItemListView.SetData();
        // Removing before adding means a repeated OnCreate still leaves one handler attached.
        MapMarketItemListView.ExchangeHandler -= ExchangeHandler;
        MapMarketItemListView.ExchangeHandler += ExchangeHandler;
    }

    private void ExchangeHandler(MapMerchantItemVO vo, Vector3 position)
    {
        MapMerchantCoinType coinType = vo.coinType;
        bool hasResource = false;
        // Item and resource shortfalls show an alert here; a gold shortfall shows none here. Any
        // other coin type leaves hasResource false and nothing is bought.
        switch (coinType)
        {
            case MapMerchantCoinType.GOLD:    //金币
                hasResource = PlayerProxy.Instance.HasEnoughGold(vo.price);
                break;
            case MapMerchantCoinType.ITEM:    //道具
                hasResource = MapMerchantProxy.Instance.HasEnoughBuyItems(vo);
                if (!hasResource)
                    GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.mapmerchantitem.noenough"));
                break;
            case MapMerchantCoinType.RES:    //资源
                hasResource = MapMerchantProxy.Instance.HasEnoughRes(vo);
                if (!hasResource)
                    GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.mapmerchantresnoenough"));
                break;
        }

        if (hasResource)
        {
            // Uses the current merchant's id plus the clicked item's fields; position is the click
            // location passed from the row.
            MapMerchantProxy.Instance.ExchangeMerchantItem(MapMerchantProxy.Instance.CurrentMerchant.obj_id, vo.id, vo.itemId, vo.itemName, vo.count, position);
        }
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        // "update_merchant_items" only redraws the visible rows, while "update_merchant_data"
        // first refetches the list through the proxy.
        return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>()
        {
            {"update_merchant_items", UpdateItemList},
            {"update_merchant_data", RefreshData}
        };
    }

    void RefreshData(SELSAVIO.MVC.INotification noti)
    {
        MapMarketItemListView.RefreshItemList();
    }

    void UpdateItemList(SELSAVIO.MVC.INotification noti)
    {
        MapMarketItemListView.ReloadData();
    }

    public MapMarketItemListView MapMarketItemListView
    {
        get { return ViewComponent as MapMarketItemListView; }
    }
}
