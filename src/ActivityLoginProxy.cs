/*
 * Caches the three login chests and routes chest requests to NetProxy. GetLoginChestList serves
 * the cached list when there is one and otherwise asks NetProxy. SeedChests builds the list and
 * SeedChest replaces one entry by type, and both raise "get_login_chest_list". The state queries
 * read fixed slots 0, 1 and 2 as bronze, silver and gold, so SeedChests must have run with at
 * least three chests in that order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKServer;
using WelveLia;

public class ActivityLoginProxy : SELSAVIO.MVC.Proxy 
{
    public const string NAME = "ActivityLoginProxy";

    /// <summary>
    /// Null until SeedChests runs, then it holds the chests in server order.
    /// </summary>
    private List<LoginChestVO> loginChests;

    public ActivityLoginProxy() : base (NAME)
    {
    }
    
    public override void OnRegister ()
    {
    }
    
    public override void OnRemove ()
    {
    }

    public static ActivityLoginProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(NAME) as ActivityLoginProxy; }
    }

    #region network
    public void GetLoginChestList(Action callBack)
    {
        // Once the list is loaded it is never fetched again here, so the callback fires at once
        // with the cached data.
        if (loginChests != null)
        {
            if (callBack != null) callBack();           
        }
        else
        {
            NetProxy.Instance.OnGetLoginChestList(callBack);
        }
    }

    public void OpenChest(int chestType, Action<ApiReceiveRewardsVO> callBack)
    {
        NetProxy.Instance.OnOpenLoginChest(chestType, callBack);
    }

    public void GetChestRewardsList(int chestId, Action<ReceiveLoginRewardsVO> callback)
    {
        NetProxy.Instance.OnGetChestRewardsList(chestId, callback);
    }

    public void UnLockChest(int chestType, int itemId, Action callback, Action error)
    {
        NetProxy.Instance.OnUnlockLoginChest(chestType, itemId, callback, error);
    }
    #endregion

    #region data
    public List<LoginChestVO> LoginChests
    {
        get { return loginChests; }
    }

    public void SeedChest(ApiLoginChestVO chest)
    {
        switch ((LoginChestType)chest.chest_type)
        {
            // Seed updates the existing object in place. Any other type is ignored, but the
            // notification is still sent.
            case LoginChestType.bronze: loginChests[0].Seed(chest); break;
            case LoginChestType.silver: loginChests[1].Seed(chest); break;
            case LoginChestType.gold: loginChests[2].Seed(chest); break;
        }

        SendNotification(new DefaultNotication("get_login_chest_list"));
    }

    public void SeedChests(List<ApiLoginChestVO> chest_list)
    {
        loginChests = new List<LoginChestVO>();
        foreach (ApiLoginChestVO info in chest_list)
        {
            LoginChestVO vo = new LoginChestVO();
            vo.Seed(info);
            loginChests.Add(vo);
        }

        SendNotification(new DefaultNotication("get_login_chest_list"));
    }
    #endregion

    #region state
    public bool HaveCanOpenChest
    {
        // Gold also needs IsLock to be false. For example, a gold chest whose timer has run out
        // but whose addupCount has reached maxCount does not count.
        get { return GetLoginBoxByType(LoginChestType.bronze).IsCanOpen || GetLoginBoxByType(LoginChestType.silver).IsCanOpen || (GetLoginBoxByType(LoginChestType.gold).IsCanOpen && !GetLoginBoxByType(LoginChestType.gold).IsLock); }
    }

    public LoginChestVO GetLoginBoxByType(LoginChestType type)
    {
        switch (type)
        {
            case LoginChestType.bronze: return loginChests[0];
            case LoginChestType.silver: return loginChests[1];
            case LoginChestType.gold: return loginChests[2];
            default: return null;
        }
    }
    #endregion
}
