/*
 * Proxy that applies reward payloads to the player's item store and shows the obtain dialog for
 * them. It also computes each reward item's change against the counts currently cached by
 * ItemProxy.
 */
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using GKView;
using System.Collections.Generic;

public class GameRewardsProxy : Proxy {
    public const string NAME = "GameRewardsProxy";

    public GameRewardsProxy() : base(NAME) {
    }

    public override void OnRegister() {
    }

    public override void OnRemove() {
    }

    public static GameRewardsProxy Instance { get { return Facade.Instance.RetrieveProxy(NAME) as GameRewardsProxy; } }

    public void SeedRewards(ApiReceiveRewardsVO rewards) {
        // Passes the reward inventory straight to ItemProxy. Any counts cached before this call
        // are no longer what GetChangeRewards would compare against.
        ItemProxy.Instance.ChangePlayerItems(rewards.inventory);
    }

    /// <summary>
    /// Each inventory key is an item ID as text and is parsed with int.Parse, so a non-numeric key
    /// throws. Example: cached count 3 and reward value 8 give 5. A null inventory returns an empty
    /// dictionary.
    /// </summary>
    public Dictionary<string, int> GetChangeRewards(ApiReceiveRewardsVO rewards) {
        Dictionary<string, int> ChangedRewards = new Dictionary<string, int>();
        if(rewards.inventory != null)
        {
            foreach (KeyValuePair<string, int> each in rewards.inventory)
            {
                int cachecount = ItemProxy.Instance.getPlayerItemCount(int.Parse(each.Key));
                ChangedRewards.Add(each.Key, each.Value - cachecount);
            }
        }
        return ChangedRewards;
    }

    public void NotifyBreakObtainView(ApiReceiveRewardsVO rewards) {
        List<ItemVO> viewData = ItemProxy.Instance.ItemsDValue(rewards.inventory);
        // Both Notify methods open the same obtain dialog in the "transformwindow" style, with
        // item differences taken from ItemProxy.ItemsDValue.
        GKFrameManager.Instance.Show("obtain_dialog", "obtain_content", new ObtainViewVO(viewData, true, true, true, null, null), "transformwindow"); 
    }

    public void NotifyChestObtainView(ApiReceiveRewardsVO rewards) {
        List<ItemVO> viewData = ItemProxy.Instance.ItemsDValue(rewards.inventory);
        GKFrameManager.Instance.Show("obtain_dialog", "obtain_content", new ObtainViewVO(viewData, true, true, true, null, null), "transformwindow");
    }
}
