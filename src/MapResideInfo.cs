/*
 * Shows the players at a location as a scrolling list, with the first player's troops beneath it.
 * Awake connects the list view's row and count callbacks to this class. UpdateData rebuilds the
 * row data, reloads the list and fills the troop panel.
 */
using GKView;
using SELSAVIO.MVC;
using UnityEngine;
using System.Collections.Generic;

[Register(typeof(MapResideInfoMediator))]
[ContentID("map_resize_info")]
public class MapResideInfo : GKContent {
    public GKListView loadList;
    public PlayerInfoItem itemTemplate;
    public MapTroopInfoContent troopContent;
    /// <summary>
    /// Filled by UpdateData and read by both list callbacks, so it must be set before the list asks
    /// for rows.
    /// </summary>
    private List<PlayerInfoItem.PlayerInfoItemVO> playerList;

    public void Awake() {
        loadList.itemForRowAtIndexPath = this.GetItem;
        loadList.numOfRows = this.GetTotal;
    }

    /// <summary>
    /// Reuses a dequeued item when one exists. Only a newly created item subscribes to the click
    /// event, so a recycled item never gets the handler twice.
    /// </summary>
    private IListItem GetItem(GKListView listView, int index) {
        var item = listView.DequeueReusableItem(PlayerInfoItem.TypeName) as PlayerInfoItem;
        if(item == null) {
            item = listView.CreateNewItem(itemTemplate) as PlayerInfoItem;
            item.ClickItemHandler += this.ClickItemHandler;
        }

        item.SetData(playerList[index]);
        return item;
    }

    private void ClickItemHandler(int playerId) {

    }

    private int GetTotal(GKListView listView) {
        return playerList.Count;
    }

    /// <summary>
    /// Rows are rebuilt from scratch on each call. The troop panel reads players[0], so at least
    /// one player is needed, and its id must be a key in the view object's troop data.
    /// </summary>
    public void UpdateData(MapResideVO vo){
        playerList = new List<PlayerInfoItem.PlayerInfoItemVO>();
        foreach(var player in vo.players){
            var icoName = PlayerProxy.Instance.getIcoPath(player.avatar);
            playerList.Add(new PlayerInfoItem.PlayerInfoItemVO(player.id, player.name, icoName, false));
        }
        loadList.ReloadData();
        
        var troopInfo = vo.GetTroopInfoByPlayerId(vo.players[0].id);
        var moveDesc = SELSAVIO.I18N.I18n.T("common.lord") + ": " + troopInfo.loadname;
        var troopCountDesc = SELSAVIO.I18N.I18n.T("common.totaltroops") + ": " + troopInfo.totalTroops.FormatWithComma();
        troopContent.setData(troopInfo.troops, moveDesc, troopCountDesc);
    }
}
