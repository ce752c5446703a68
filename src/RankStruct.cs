/*
 * Holds one leaderboard: its entries in the order the server listed them, and the player's own
 * rank.
 */
using UnityEngine;
using System.Collections.Generic;
using WelveLia;

public class RankStruct {
    public List<RankVO> rankList;
    public int myRank;

    public RankStruct()
    {
        rankList = new List<RankVO>();
    }
}
