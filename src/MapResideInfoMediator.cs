/*
 * Mediates the reside panel and builds a MapResideVO from a map cell. It takes one player, whose
 * id and name come from the cell and whose avatar comes from PlayerProxy. It also takes the cell's
 * troop counts, stored under that player's id. Creation fills the panel directly. Later
 * "update_map_data" notifications refill it only when the first updated cell carries troops.
 */
using System;
using SELSAVIO.MVC;
using WelveLia;
using UnityEngine;
using System.Collections.Generic;
using GKView;

public class MapResideInfoMediator : GKContentMediator {
    public new const string NAME = "MapResizeInfoMediator";
    
    public MapResideInfo MapResizeInfo {
        get {
            return ViewComponent as MapResideInfo;
        }
    }

    public MapResideInfoMediator(object viewComponent) : base(NAME, viewComponent){
    }

    public override void OnRegister(){
        base.OnRegister();
    }

    public override void OnRemove(){
        base.OnRemove();
    }

    protected override void OnCreate(object data) {
        SetTitle(SELSAVIO.I18N.I18n.T("dialogs.reside.title"));

        UpdateData(data as MapCellVO);
    }

    public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests(){
        var dic = new System.Collections.Generic.Dictionary<string, Action<INotification>>();
        dic["update_map_data"] = UpdateMapMenu;
        return dic;
    }

    /// <summary>
    /// Ignores notifications whose update list is null or empty, or whose first cell has no
    /// extraInfo or no troop entries.
    /// </summary>
    private void UpdateMapMenu(INotification obj) {
        var updateNote = obj as UpdateMapNotication;
        var updateList = updateNote.updateList;
        if(updateList != null && updateList.Count > 0) {
            var mapcell = updateList[0];
            if(mapcell.extraInfo != null && mapcell.extraInfo.troops != null && mapcell.extraInfo.troops.Count > 0) {
                UpdateData(mapcell);
            }
        }
    }

    /// <summary>
    /// The troop dictionary is keyed by the same player id placed first in the player list, which
    /// is the id MapResideInfo.UpdateData looks up. Each troop key is parsed with int.Parse, so a
    /// non-numeric key throws.
    /// </summary>
    private void UpdateData(MapCellVO mapcell){
        var players = new List<PlayerVO>(); 
        var troopDic = new Dictionary<int, MapResideVO.MapTroopInfo>();
        
        var player = new PlayerVO();
        player.id = mapcell.playerId;
        player.name = mapcell.playerName;
        player.avatar = PlayerProxy.Instance.Avatar;
        players.Add(player);

        var troopCount = 0;
        var troops = new List<TroopVO>();
        foreach(var item in mapcell.extraInfo.troops){
            var count = item.Value;
            troopCount += count;
            var troopVo = new TroopVO();
            troopVo.type_id = int.Parse(item.Key);
            troopVo.count = count;
            troops.Add(troopVo);
        }
        // Only one Add is made, so the dictionary cannot hit a duplicate-key exception here.
        troopDic.Add(player.id, new MapResideVO.MapTroopInfo(player.id, player.name, troopCount, troops));

        var vo = new MapResideVO();
        vo.players = players;
        vo.troopDic = troopDic;
        MapResizeInfo.UpdateData(vo);
    }
}
