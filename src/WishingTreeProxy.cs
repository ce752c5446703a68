/*
 * Keeps the wishing tree state in one WishingTreeVO created when the proxy registers. Seed copies
 * the server totals onto it, updates each resource entry that matches a server content type,
 * stores the reward rate and then broadcasts update_wishing_tree. The pay-tutorial flag is stored
 * in PlayerPrefs.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using UnityEngine;



public class WishingTreeProxy : Proxy
{
    public WishingTreeVO wishVO;
    public const string NAME = "WishingTreeProxy";

    public WishingTreeProxy():base(NAME)
	{}
	
	public override void OnRegister ()
	{
        // Seed writes into this object, so calling Seed before registration throws on the null
        // wishVO.
        wishVO = new WishingTreeVO();
	}

	public override void OnRemove ()
	{

	}

    public static WishingTreeProxy Instance
    {
		get 
        { 
            return Facade.Instance.RetrieveProxy(NAME) as WishingTreeProxy;
        }
    }

    public void Seed(WishTreeVO vo, int rate = 0)
    {
        wishVO.last_wish_time = vo.last_wish_time;
        wishVO.wish_exp = vo.wish_exp;
        wishVO.wish_level = vo.wish_level;
        wishVO.free_count = vo.free_count;
        wishVO.item_count = vo.item_count;
        foreach(WishTypeVO svr_config in vo.wish_content)
        {
            // Find returns null when resource_list lacks the type, and the next line then throws.
            // The list must already hold every type the server sends.
            WishingTreeResourceVO resource_vo = wishVO.resource_list.Find(f => f.type == svr_config.t);
            resource_vo.type = svr_config.t;
            resource_vo.free = svr_config.f;
            resource_vo.gold = svr_config.g;        
            resource_vo.item = svr_config.i;
            resource_vo.level = wishVO.wish_level;
            // Read after free_count is assigned above, so it reflects the new server values.
            resource_vo.left_free_times = wishVO.total_free_count;
        }
        wishVO.reward_rate = rate;
        SendNotification(new WishingTreeNotifaction("update_wishing_tree"));
    }

    /// <summary>
    /// Reads the wishing tree unlock level config key, falling back to 4 when the key is absent.
    /// </summary>
    public static int UnlockLevel()
    {
        if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.WISHTREE_LIMIT_LEVEL))
        {
            return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.WISHTREE_LIMIT_LEVEL]);
        }
        return 4;
    }

    public bool IsFirstPayTutorial()
    {
        // An unset key reads 0, so this stays false until SetFirstPayTutorial stores 1.
        if(PlayerPrefs.GetInt("wishtree_pay_tutorial") == 0)
        {
            return false;
        }
        return true;
    }

    public void SetFirstPayTutorial()
    {
        PlayerPrefs.SetInt("wishtree_pay_tutorial" , 1);
    }
}
