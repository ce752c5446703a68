/*
 * Caches leaderboard lists by rank type and limits refetching by the UTC hour. SeedRankList turns
 * a server response into a RankStruct and stores it under its type. CanRequestServer decides
 * whether a type must be fetched again. StartCountDown and HandleCountDown show the time to the
 * next whole hour and clear the cache once the hour has moved on. Both paths share m_RequestHour,
 * which is reset whenever a fetch is allowed or the cache is cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using WelveLia;
using GKView;
using GKServer;

public class RankProxy : Proxy
{
    public new const string NAME = "RankProxy";
    public RankProxy() : base(NAME)
    {

    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    public static RankProxy Instance
    {
        get { return (Facade.Instance.RetrieveProxy(NAME) as RankProxy); }
    }

    /// <summary>
    /// Lists keyed by rank type. An entry stays until CanRequestServer removes it or
    /// HandleCountDown clears everything.
    /// </summary>
    Dictionary<int, RankStruct> RankDict = new Dictionary<int, RankStruct>();

    int m_RequestHour;

    public void SeedRankList(RankListServerVO response)
    {
        RankVO mRankVO = null;
        RankStruct mStruct = new RankStruct();
        foreach (RankServerVO rankServer in response.top_list)
        {
            mRankVO = new RankVO();
            mRankVO.rankType = response.type;
            mRankVO.player_id = rankServer.player_id;
            mRankVO.player_name = rankServer.player_name;
            mRankVO.score = rankServer.score;
            mRankVO.alliance_id = rankServer.alliance_id;
            mRankVO.alliance_name = rankServer.alliance_name;
            mRankVO.alliance_tag = rankServer.alliance_tag;
            mRankVO.rank = rankServer.rank;
            mRankVO.rank_delta = rankServer.rank_delta;
            mRankVO.is_new = rankServer.is_new;
            mRankVO.avatar = rankServer.avatar;
            mRankVO.badge = rankServer.badge;
            mRankVO.leader_id = rankServer.leader_id;
            mRankVO.leader_name = rankServer.leader_name;

            mStruct.rankList.Add(mRankVO);
        }

        mStruct.myRank = response.my_rank;

        // If a list for this type is already cached, the new response is not stored, though the
        // update notification is still sent. A cached type is only replaced after CanRequestServer
        // has removed it.
        if (!RankDict.ContainsKey(response.type))
        {
            RankDict.Add(response.type, mStruct);
        }

        this.SendNotification(new RankNotification("update_rank_list", response.type));
    }

    public RankStruct getRankListByType(int Type)
    {
        if (RankDict.ContainsKey(Type))
        {
            return RankDict[Type];
        }
        return null;
    }

    /// <summary>
    /// Returns true when the caller should fetch. A type not yet cached is always allowed. A cached
    /// type is removed here so that the next SeedRankList can store the fresh list. Example: a list
    /// fetched at hour 10 is refused at 11 (difference 1) and allowed at 12 (difference 2).
    /// </summary>
    public bool CanRequestServer(int type)
    {
        if (!RankDict.ContainsKey(type))
        {
            m_RequestHour = DateTime.UtcNow.Hour;
            return true;
        }
        else
        {
            // The hour difference wraps at midnight: a request made at 23 and checked
            // at 1 gives 2 and is allowed.
            if ((DateTime.UtcNow.Hour - m_RequestHour + 24) % 24 > 1)
            {
                m_RequestHour = DateTime.UtcNow.Hour;
                RankDict.Remove(type);
                return true;
            }
            return false;
        }
    }


    int rankDiff;
    bool isStart;
    public void StartCountDown()
    {
        // Rounds to the start of the next UTC hour by formatting the time one hour ahead with
        // minutes and seconds zeroed: at 14:25 the target becomes 15:00:00. rankDiff keeps that
        // target as a Unix time.
        string _time = DateTime.UtcNow.AddHours(1).ToString("yyyy-MM-dd HH:00:00");
        DateTime _targetT = DateTime.Parse(_time);
        rankDiff = _targetT.ToUnixTime();
        isStart = true;
    }

    public void EndCountDown()
    {
        isStart = false;
    }

    public void HandleCountDown()
    {
        if (isStart)
        {
            // Time left until the target hour, measured against the server clock in
            // Settings.ServerTime.
            int _count = rankDiff - Settings.ServerTime;
            this.SendNotification(new RankNotification("update_rank_time", Formatter.FormatTime(_count, false)));
            // Exactly one hour after the last fetch, and only if something is cached, every list
            // is dropped, the hour is reset and the countdown restarts toward the following hour.
            // "refresh_entire_time" is then sent.
            if (((DateTime.UtcNow.Hour - m_RequestHour + 24) % 24 == 1) && RankDict.Count > 0)
            {
				RankDict.Clear ();
				m_RequestHour = DateTime.UtcNow.Hour;
                StartCountDown();
                this.SendNotification(new RankNotification("refresh_entire_time"));
            }
        }
    }
}
