/*
 * Holds activity reward config; getRewardList picks the REWARD_LIST entry for the castle level, so
 * castle level 1 reads index 0.
 */
using System.Collections.Generic;

using UnityEngine;
using SELSAVIO;
using WelveLia;
public class ActivityRewardGDSVO
{
    public int REWARD_ID;

    public int[][] ALLIANCE_GIFT;

    public List<int[][]> REWARD_LIST;

    public ActivityRewardGDSVO()
    {

    }
    public int[][] getRewardList()
    {
		return REWARD_LIST[CityProxy.Instance.City.getCastleBuilding().level - 1];
    }
}
