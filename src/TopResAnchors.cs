/*
 * Shows and hides the masks on the quick resource list and the player level-up views. Showing
 * takes effect only while that view's own object is active; hiding always applies.
 */
using UnityEngine;

public class TopResAnchors : MonoBehaviour {

    public ResQuickGetListView resQuickGet;
    public PlayerLevelupView playerLevelup;

    public void showResQuickGetMask()
    {
        if(resQuickGet.gameObject.activeSelf == true)
        {
            resQuickGet.beShowMask();
        }
    }
    public void hideResQuickGetMask()
    {
        resQuickGet.beHideMask();
    }
    public void showPlayerLevelupMask()
    {
        if (playerLevelup.gameObject.activeSelf == true)
        {
            playerLevelup.mask.SetActive(true);
        }
    }
    public void hidePlayerLevelupMask()
    {
        playerLevelup.mask.SetActive(false);
    }
}
