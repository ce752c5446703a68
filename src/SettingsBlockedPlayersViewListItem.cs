/*
 * Blocked-player row that reuses the search row's display and sends its player upward on unblock.
 */
using WelveLia;
using UnityEngine;

using SELSAVIO;


public class SettingsBlockedPlayersViewListItem : SettingsSearchPlayerListItem
{

    public void OnClickUnBlock()
    {
        SendMessageUpwards("OnClickUnblockMessage", Player);
    }

}
