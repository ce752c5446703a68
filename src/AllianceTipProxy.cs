/*
 * Counts unseen alliance notices in five fixed categories and tells views to refresh through
 * update_notice_tip whenever counts change. Counts arrive in bulk from the server through
 * SeedAllianceTip or grow one at a time through UpdateAllianceTip. Comments are handled
 * differently: the total at the time the player last read them is kept in PlayerPrefs and
 * subtracted when reporting, so only newer comments count.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class AllianceTipProxy : Proxy
{
    public new const string NAME = "AllianceTipProxy";
    // 联盟助力，成员，联盟战争，联盟礼物, 留言
    private Dictionary<AllianceTipConstants, int> tipsDic = new Dictionary<AllianceTipConstants, int>()
    {
        { AllianceTipConstants.HELP, 0 },
        { AllianceTipConstants.MEMBER, 0 },
        { AllianceTipConstants.RALLY, 0 },
        { AllianceTipConstants.GIFT, 0 },
        { AllianceTipConstants.COMMENTS, 0 },
    };


    public AllianceTipProxy()
        : base("AllianceTipProxy")
    {

    }

    #region Proxy

    public static AllianceTipProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as AllianceTipProxy;
        }
    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    #endregion

    public void GetTipList()
    {
        // An ID of 0 still sends the request; only negative IDs clear the counts locally.
        if (PlayerProxy.Instance.allianceID >= 0)
        {
            NetProxy.Instance.GetTipList(PlayerProxy.Instance.allianceID);
        }
        else
        {
            Instance.ClearTips();            
        }
    }
    /// <summary>
    /// Categories outside the five keys are ignored and send no notification.
    /// </summary>
    public void UpdateAllianceTip(AllianceTipConstants tip)
    {
        if (tipsDic.ContainsKey(tip))
        {
            tipsDic[tip]++;
            this.SendNotification(new DefaultNotication("update_notice_tip"));
        }

    }

    public void ClearTips()
    {
        var keys = new List<AllianceTipConstants>(tipsDic.Keys);
        foreach (var k in keys) tipsDic[k] = 0;
        this.SendNotification(new DefaultNotication("update_notice_tip"));

    }
    public void SeedAllianceTip(Dictionary<string, int> dic)
    {
        if (dic == null)
        {
            return;
        }

        foreach (KeyValuePair<string, int> k in dic)
        {
            // Server keys are numeric strings cast to the enum, and keys not among the five
            // categories are dropped.
            int key = Convert.ToInt32(k.Key);
            AllianceTipConstants type = (AllianceTipConstants)key;
            if (tipsDic.ContainsKey(type))
            {
                tipsDic[type] = k.Value;
            }           
        }
        this.SendNotification(new DefaultNotication("update_notice_tip"));

    }

    public bool HaveTips
    {
        get
        {
            bool r = false;
            foreach (var v in tipsDic)
            {
                int num = v.Value;
                if (v.Key == AllianceTipConstants.COMMENTS)
                {
                    // For example, 12 comments with 10 read leaves 2, which counts as a tip.
                    num -= this.ReadCommentCount;
                }
                if (num > 0)
                {
                    r = true;
                    break;
                }
            }
            return r;
        }
    }

    public int GetCommentTotal
    {
        get
        {
            return tipsDic[AllianceTipConstants.COMMENTS];
        }
    }

    /// <summary>
    /// Returns 0 for any alliance other than the player's, and never returns a negative comment
    /// count.
    /// </summary>
    public int GetTipCountByType(long allianceId, AllianceTipConstants type)
    {
        int num = 0;
        if (tipsDic.ContainsKey(type))
        {
            num = tipsDic[type];
            if (type == AllianceTipConstants.COMMENTS)
            {
                num -= this.ReadCommentCount;
                num = num < 0 ? 0 : num;
            }
        }
        if (allianceId == PlayerProxy.Instance.allianceID)
        {
            return num;
        }
        return 0;
    }

    public int ReadCommentCount
    {
        get
        {
            if (PlayerPrefs.HasKey("read_comment_count"))
            {
                return PlayerPrefs.GetInt("read_comment_count");
            }
            return 0;
        }
    }

    public void UpdateReadCommmentCount()
    {
        // Marks every current comment as read, so later reports count only comments beyond this
        // total.
        PlayerPrefs.SetInt("read_comment_count", tipsDic[AllianceTipConstants.COMMENTS]);
        this.SendNotification(new DefaultNotication("update_notice_tip"));
    }
}
