/*
 * Wraps one merchant config row as a shop entry. The constructor parses the row's reward and price
 * strings once. It takes the offered item and either a gold price, a resource cost or a list of
 * required items. Seed then merges the server's sold count and purchase flag. Timing properties
 * read the merchant held by MapMerchantProxy, so they follow whichever merchant was seeded last.
 */
using System;
using System.Collections.Generic;
using GKServer;
using WelveLia;
using UnityEngine;

public class MapMerchantItemVO
{
    private MerchantGDS gds;

    public bool IsInfoStatus;
    public ItemVO item;

    public List<ItemVO> buyItems = new List<ItemVO>();

    private int hasSale;
    private int _price;

    public MapMerchantItemVO(MerchantGDS gds)
    {
        // gds must be set before parsing because SeedBuyPrice reads coinType from it.
        this.gds = gds;
        int[][] r0 = ParseContent(gds.REWARD_ID);
        int[][] r1 = ParseContent(gds.STORE_PRICE);
        SeedItemVOByReward(r0);
        SeedBuyPrice(r1);
    }

    public int order
    {
        get { return gds.ORDER; }
    }

    /// <summary>
    /// Finds the server entry with this row's PID. c becomes the sold count, and HasPurchase is set
    /// when s is 0. With no match or a null list, the previous values stay.
    /// </summary>
    public void Seed(List<ApiMerchantItemVO> items)
    {
        if (items != null)
        {
            var vo = items.Find((ApiMerchantItemVO m) => 
            {
                return m.id == this.id;
            });
            if (vo != null)
            {
                this.hasSale = vo.c;
                this.HasPurchase = vo.s == 0;
            }
        }
    }

    public int id
    {
        get { return gds.PID; }
    }

    /// <summary>
    /// 描述
    /// </summary>
    /// <value>The desc.</value>
    public string desc
    {
        get {
            return item.desc;
        }
    }

    /// <summary>
    /// 兑换物品的方式
    /// 0.道具  1.黄金
    /// </summary>
    /// <value>The type of the buy.</value>
    public MapMerchantBuyType buyType
    {
        get { return (MapMerchantBuyType)(gds.PIC); }
    }

    public string itemIco
    {
        get { return item.getIcoPath(); }
    }

    public int count
    {
        get { return item.count; }
    }

    public string itemName
    {
        get { return item.name; }
    }

    public bool HasLimit
    {
        get { return gds.LIMIT > 0; }
    }


    /// <summary>
    /// Purchases left under the limit, floored at 0: LIMIT 5 with 3 sold gives 2, and with 7 sold
    /// gives 0. Without a limit it is int.MaxValue, so the entry never sorts as sold out.
    /// </summary>
    public int limitCount
    {
        get {
            if (HasLimit)
            {
                return Mathf.Max(0, gds.LIMIT - hasSale);
            }
            else
            {
                return int.MaxValue;
            }
        }
    }

    public MapMerchantCoinType coinType
    {
        get { return (MapMerchantCoinType)gds.EXCHANGE_TYPE; }
    }

    public int price
    {
        get { return _price; }
    }
    public int oriPrice
    {
        get { return gds.OLD_PRICE; }
    }

    public int resType { get; private set; }

    public int resCount { get; private set; }

    public string ResName
    {
        get
        {
            return ResourceManager.Instance.GetResourceIco((WelveLia.ResourceConstants)resType);
        }
    }

    /// <summary>
    /// This and exchangeItemCount read the first required item, so they suit only ITEM-priced
    /// entries with a non-empty list.
    /// </summary>
    public string exchangeIco
    {
        get { return buyItems[0].getIcoPath(); }
    }

    public int exchangeItemCount
    {
        get { return buyItems[0].count; }
    }
    public int itemId
    {
        get { return item.id; }
    }
    /// <summary>
    /// Seconds until the merchant's start time plus the view and sale offsets; negative afterwards.
    /// </summary>
    public int LeftTime
    {
        get 
        {
            int tmp = startSaleTime + gds.START_DATE_VIEW + gds.START_DATE_SALE;
            return tmp - Settings.ServerTime;
        }
    }

    /// <summary>
    /// Only the first triple is examined, and item is set only when its type is 1; otherwise item
    /// stays null.
    /// </summary>
    private void SeedItemVOByReward(int[][] reward)
    {
        foreach (int[] values in reward)
        {
            int type = values[0];
            int id = values[1];
            int count = values[2];
            if (type == 1)
            {
                item = new ItemVO(id, count);
            }
            break;
        }
    }

    /// <summary>
    /// Each triple is (type, id, count). GOLD takes the price from the first triple's count, and
    /// RES takes resource type and amount from the first triple. ITEM collects every triple as a
    /// required item.
    /// </summary>
    private void SeedBuyPrice(int[][] buyPrice)
    {
        buyItems.Clear();
        MapMerchantCoinType lType = coinType;
        foreach (int[] values in buyPrice)
        {
            int type = values[0];
            int id = values[1];
            int count = values[2];
            if (lType == MapMerchantCoinType.GOLD)
            {
                _price = count;
                break;
            }
            if (lType == MapMerchantCoinType.RES)
            {
                resType = id;
                resCount = count;
                break;
            }
            if (lType == MapMerchantCoinType.ITEM)
            {
                buyItems.Add(new ItemVO(id, count));
            }
        }
    }



    /// <summary>
    /// Config strings use braces, so they are turned into JSON arrays first, e.g. "{{1,1001,5}}"
    /// becomes [[1,1001,5]].
    /// </summary>
    private int[][] ParseContent(string content)
    {
        string fix_content = content.Replace('{', '[');
        string fix_content2 = fix_content.Replace('}', ']');
        return JsonFx.Json.JsonReader.Deserialize<int[][]>(fix_content2);
    }

    /// <summary>
    /// True while the item is still hidden: in PREPARE when it has a view delay, and in OPEN until
    /// start time plus START_DATE_VIEW. Any other status gives false, and MapMerchantVO.Seed
    /// removes items for which this is true.
    /// </summary>
    public bool NoStart
    {
        get {
            bool result = false;
            switch (MapMerchantProxy.Instance.CurrentMerchant.status)
            {
                case MapMerchantStatus.PREPARE:
                    result = gds.START_DATE_VIEW > 0;
                    break;
                case MapMerchantStatus.OPEN:
                    var st = startSaleTime + gds.START_DATE_VIEW;
                    result = Settings.ServerTime < st;
                    break;
            }
            return result;
        }
    }

    public bool HasPurchase { get; private set; }

    public int startSaleTime
    {
        get { return MapMerchantProxy.Instance.CurrentMerchant.startTime; }
    }

    public int endSaleTime
    {
        get { return MapMerchantProxy.Instance.CurrentMerchant.endTime; }
    }
}
