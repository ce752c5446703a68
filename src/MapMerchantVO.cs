/*
 * Holds one merchant's status, times and shop items grouped by type and tab. Seed builds and
 * refreshes the items from config rows whose ID equals coc_id. It then drops items not yet shown
 * and, on the initial seed, sorts each tab. The time properties derive from startTime, endTime and
 * server time.
 */
using System;
using System.Collections.Generic;
using GKServer;
using UnityEngine;

public class MapMerchantVO
{
    public int id;
    public int coc_id;
    public long obj_id;
    public MapMerchantStatus status;
    public int buyRadius;
    public int startTime;
    public int endTime;

    /// <summary>
    /// Type, then tab, then items; entries persist across Seed calls and are matched by PID.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<MapMerchantItemVO>>> itemDic = new Dictionary<int, Dictionary<int, List<MapMerchantItemVO>>>();

    public MapMerchantVO()
    {
    }

    public void Seed(List<ApiMerchantItemVO> items,bool isInit)
    {
        var gds_list = GDSManager.Instance.merchantGDS;
        gds_list = gds_list.FindAll((MerchantGDS m) =>
        {
            return m.ID == coc_id;
        });
        foreach (var gds in gds_list)
        {
            if (!itemDic.ContainsKey(gds.TYPE))
            {
                itemDic[gds.TYPE] = new Dictionary<int, List<MapMerchantItemVO>>();
            }
            if (!itemDic[gds.TYPE].ContainsKey(gds.TAB))
            {
                itemDic[gds.TYPE][gds.TAB] = new List<MapMerchantItemVO>();
            }
            // Reusing the existing entry keeps the same object across refreshes. An entry removed
            // as not started is rebuilt on a later Seed if its row still matches.
            var item = itemDic[gds.TYPE][gds.TAB].Find((MapMerchantItemVO t) => { return t.id == gds.PID; });
            if (item == null)
            {
                item = new MapMerchantItemVO(gds);
                itemDic[gds.TYPE][gds.TAB].Add(item);
            }
            item.Seed(items);
        }
        foreach (KeyValuePair<int, Dictionary<int, List<MapMerchantItemVO>>> entry in itemDic)
        {
            foreach (KeyValuePair<int, List<MapMerchantItemVO>> entry2 in entry.Value)
            {
                entry2.Value.RemoveAll((MapMerchantItemVO m) =>
                {
                    return m.NoStart;
                });
            }
        }
        // Sort order: entries without HasPurchase come first. Among equals, those with purchases
        // left come before sold-out ones (limitCount 0), then by ascending config order, e.g.
        // orders 3 and 1 with the same status put 1 first.
        if (isInit)
        {
            foreach (KeyValuePair<int, Dictionary<int, List<MapMerchantItemVO>>> entry in itemDic)
            {
                foreach (KeyValuePair<int, List<MapMerchantItemVO>> entry2 in entry.Value)
                {
                    entry2.Value.Sort((MapMerchantItemVO a, MapMerchantItemVO b) =>
                    {
                        if (a.HasPurchase && !b.HasPurchase) { return 1; }
                        if (!a.HasPurchase && b.HasPurchase) { return -1; }
                        if (a.HasPurchase == b.HasPurchase)
                        {
                            if (a.limitCount == 0 && b.limitCount > 0) { return 1; }
                            if (a.limitCount > 0 && b.limitCount == 0) { return -1; }
                            if ((a.limitCount == 0 && b.limitCount == 0) || (a.limitCount > 0 && b.limitCount > 0))
                            {
                                if (a.order > b.order)
                                {
                                    return 1;
                                }
                                else if (a.order < b.order)
                                {
                                    return -1;
                                }
                                return 0;
                            }
                        }
                        
                        return 0;
                    });
                }
            }
        }
    }

    public Dictionary<int, List<MapMerchantItemVO>> GetItemTabsByType(int type)
    {
        return itemDic.ContainsKey(type) ? itemDic[type] : null;
    }

    public List<MapMerchantItemVO> GetItemsByTypeAndTab(int type, int tab)
    {
        // Unlike GetItemTabsByType, a missing type or tab throws KeyNotFoundException.
        return itemDic[type][tab];
    }

    public int LeftTime
    {
        get { return endTime - Settings.ServerTime; }
    }

    /// <summary>
    /// Fraction of time left, e.g. start 1000, end 4600 and server time 1900 give 2700 / 3600 =
    /// 0.75. duration is at least 1, so the division never hits zero.
    /// </summary>
    public float progress
    {
        get { return LeftTime * 1f / duration; }
    }

    public int duration
    {
        get { return Mathf.Max(1, endTime - startTime); }
    }

    public string desc
    {
        get { return SELSAVIO.I18N.I18n.T("common.merchant.shopdesc"); }
    }

    public void ChangeStatus()
    {

    }
}
