/*
 * Bundles a world position, a rewards object and an optional string-to-int map under one fixed
 * name.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;

public class OpenRewardsEffectNotication : SELSAVIO.MVC.Notification
{
    public const string PLAY_REWARDS_EFFECT = "playRewardsEffect";
    public UnityEngine.Vector3 position;
    public GKServer.ApiReceiveRewardsVO rewards;
    public Dictionary<string, int> itemdiffs;

    /// <summary>
    /// diffs defaults to null, so code reading itemdiffs must handle a missing map.
    /// </summary>
    public OpenRewardsEffectNotication(UnityEngine.Vector3 position, GKServer.ApiReceiveRewardsVO rewards,Dictionary<string,int> diffs = null) : base(PLAY_REWARDS_EFFECT)
    {
        this.position = position;
        this.rewards = rewards;
        this.itemdiffs = diffs;
    }
	
}
