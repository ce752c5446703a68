/*
 * Holds the current merchant and forwards merchant requests to NetProxy. SeedMerchant replaces the
 * merchant together with its item tree, and SeedMerchantVO refreshes only status and times.
 * SeedMerchantItems re-seeds the items and sends "update_merchant_items" when asked.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using GKServer;
using WelveLia;

public class MapMerchantProxy : Proxy
{
    public const string NAME = "MapMerchantProxy";

    private MapMerchantVO _merchant = new MapMerchantVO();

    public static MapMerchantProxy Instance { get { return Facade.Instance.RetrieveProxy(NAME) as MapMerchantProxy; } }

    public MapMerchantProxy() : base(NAME)
    { }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public void GetMerchantItemList(MapCellVO vo, Action callback)
    {
        NetProxy.Instance.OnGetMerchantItemList(vo, callback);
    }

    public void RefreshMerchantItemList(Action callBack)
    {
        NetProxy.Instance.OnRefreshMerchantItemList(_merchant.obj_id, callBack);
    }

    /// <summary>
    /// Keeps the existing item tree and copies only status, start time and end time; a null
    /// argument is ignored.
    /// </summary>
    public void SeedMerchantVO(MapMerchantVO vo)
    {
        if (vo == null)
            return;
        if (_merchant == null)
        {
            return;
        }
        this._merchant.status = vo.status;
        this._merchant.startTime = vo.startTime;
        this._merchant.endTime = vo.endTime;
    }

    /// <summary>
    /// A fresh MapMerchantVO drops all earlier items. It is stored in _merchant before seeding, so
    /// NoStart checks on the new items read the new status and times. Passing sendNoti false makes
    /// this an initial seed, which sorts and sends no notification.
    /// </summary>
    public void SeedMerchant(MapMerchantVO vo,List<ApiMerchantItemVO> items)
    {
        _merchant = new MapMerchantVO();
        _merchant.id = vo.id;
        _merchant.coc_id = vo.coc_id;
        _merchant.obj_id = vo.obj_id;
        _merchant.status = vo.status;
        _merchant.buyRadius = vo.buyRadius;
        _merchant.startTime = vo.startTime;
        _merchant.endTime = vo.endTime;
        SeedMerchantItems(items,false);
    }

    public void SeedMerchantItems(List<ApiMerchantItemVO> items,bool sendNoti = true)
    {
        // isInit is the inverse of sendNoti, so notifying updates skip the sort.
        _merchant.Seed(items, !sendNoti);
        if (sendNoti)
        {
            this.SendNotification(new DefaultNotication("update_merchant_items"));
        }
    }

    public MapMerchantVO CurrentMerchant { get { return _merchant; } }

    public string GetTabNames(int type,int tab)
    {
        // Key form, e.g. "merchant.type2.tab1.title".
        return SELSAVIO.I18N.I18n.T("merchant.type" + type + ".tab" + tab + ".title");
    }

    public void ExchangeMerchantItem(long monsterId, int id, int itemId, string itemName, int count, Vector3 position)
    {
        NetProxy.Instance.OnExchangeMerchantItem(monsterId, id, itemId, itemName, count, position);
    }

    /// <summary>
    /// True only when every required item is owned in at least the required count; an entry with no
    /// required items passes.
    /// </summary>
    public bool HasEnoughBuyItems(MapMerchantItemVO vo)
    {
        bool result = true;
        foreach (var v in vo.buyItems)
        {
            var pv = ItemProxy.Instance.getPlayerItemVO(v.id);
            if (pv == null || pv.count < v.count) { result = false; break; }
        }
        return result;
    }

    public bool HasEnoughRes(MapMerchantItemVO vo)
    {
        return PlayerProxy.Instance.IsEnoughRes((ResourceConstants)vo.resType, vo.resCount);
    }
}
