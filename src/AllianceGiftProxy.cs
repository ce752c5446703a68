/*
 * Wraps NetProxy's alliance gift calls and converts their replies into AllianceGiftVO.GiftItem
 * objects or id lists before calling back. Every callback gets a non-null list, which falls back
 * to empty when the reply is missing or of another type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using GKView;

public class AllianceGiftProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "AllianceGiftProxy";
    
    public AllianceGiftProxy() : base (NAME)
    {
    }
    
    #region MVC
    public override void OnRegister ()
    {
    }
    
    public override void OnRemove ()
    {
    }
    #endregion

    public static AllianceGiftProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(NAME) as AllianceGiftProxy; }
    }

    #region net
    public void GetAllianceGift(Action<List<AllianceGiftVO.GiftItem>> callBack)
    {
        NetProxy.Instance.OnGetAllianceGiftList(list =>
        {
            List<AllianceGiftVO.GiftItem> _list = new List<AllianceGiftVO.GiftItem>();
            // A null or empty reply still calls back, with an empty list.
            if (list != null && list.Count > 0)
            {
                foreach (ApiAllianceGiftVO info in list)
                {
                    AllianceGiftVO.GiftItem item = new AllianceGiftVO.GiftItem();
                    item.Seed(info);
                    _list.Add(item);
                }
            }
            callBack(_list);
        });
    }
    
    public void OpenAllianceGift(AllianceGiftListItem item, Action<AllianceGiftVO.GiftItem> callBack)
    {
        NetProxy.Instance.OnOpenAllianceGift(item.item.id, (ReceiveOpenAllianceGiftVO receive) =>
        {
            // The icon's position is read when the reply arrives. The reward effect starts there
            // and uses only the reply's inventory.
            Vector3 _pos = item.ico.transform.position;
            SendNotification(new OpenRewardsEffectNotication(_pos, 
                                                             new ApiReceiveRewardsVO() { inventory = receive.inventory }, null));
            
            AllianceGiftVO.GiftItem _item = new AllianceGiftVO.GiftItem();
            _item.Seed(receive.alliance_gift);
            callBack(_item);
        });
    }
    
    public void ClearAllianceGift(long id, Action<List<long>> callBack)
    {
        NetProxy.Instance.OnClearAllianceGift(id, (object ids) =>
        {
            List<long> _list = new List<long>();
            // Any reply that is not a List<long> gives an empty list.
            if (ids is List<long>)
            {
                _list = ids as List<long>;
            }
            callBack(_list);
        });
    }
    
    public void ClearAllAllianceGift(Action<List<long>> callBack)
    {
        NetProxy.Instance.OnClearAllAllianceGift((object ids) =>
        {
            List<long> _list = new List<long>();
            if (ids is long[][])
            {
                // Only the first row of the jagged array is used, so {{4, 9}, {7}} gives 4 and 9.
                foreach(long item in (ids as long[][])[0])
                {
                    _list.Add(item);
                }
            }
            callBack(_list);
        });
    }
    #endregion
}
