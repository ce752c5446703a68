/*
 * Mediates the gathering panel and turns map cell data into the panel's view object. OnCreate sets
 * a title from the cell's level, type name and coordinates, then fills the panel. Later
 * "update_map_data" notifications refill it from the first cell in the update list. UpdateMapCell
 * is the single path both use: it totals the troops and copies the gather fields before calling
 * MapGatherInfo.UpdateData.
 */
using SELSAVIO.MVC;
using WelveLia;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapGatherInfoMediator : GKContentMediator {
	public new const string NAME = "MapGatherInfoMediator";

	public MapGatherInfo MapGatherInfo {
        get {
            return ViewComponent as MapGatherInfo;
        }
    }

	public MapGatherInfoMediator(object viewComponent) : base(NAME, viewComponent){
	}

	public override void OnRegister(){
		base.OnRegister();
	}

	public override void OnRemove(){
		base.OnRemove();
	}

	/// <summary>
	/// The title is the level text, the level, the type name and "(x,y)". For example, level 3 at
	/// (12,40) ends in "3 &lt;name&gt;(12,40)".
	/// </summary>
	protected override void OnCreate(object data) {
        var mapcell = data as MapCellVO;
        SetTitle(SELSAVIO.I18N.I18n.T("common.lv")+mapcell.level+ " " + mapcell.objTypeName + "("+mapcell.localX + "," + mapcell.localY + ")");
		UpdateMapCell(mapcell);
	}

	public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests(){
		var dic = new System.Collections.Generic.Dictionary<string, Action<INotification>>();
        dic["update_map_data"] = UpdateMapData;
		return dic;
    }

    /// <summary>
    /// Uses only index 0 of the update list, so the list must hold at least one cell.
    /// </summary>
    private void UpdateMapData(INotification obj){
		var updateNote = obj as UpdateMapNotication;
		var updateList = updateNote.updateList;
		var mapcell = updateList[0];
		UpdateMapCell(mapcell);
	}

    /// <summary>
    /// Returns early, leaving the panel as it was, when the cell has no extraInfo or no troop map.
    /// </summary>
    private void UpdateMapCell(MapCellVO mapcell){
		if(mapcell.extraInfo == null || mapcell.extraInfo.troops == null){
			return;
		}
		var vo = new GKView.MapGatherVO();
		var troopsCount = 0;
		var troops = new List<TroopVO>();
		// Each entry maps a troop type id, stored as a string key, to a count. int.Parse throws a
		// FormatException on a non-numeric key. The counts are also summed into the total shown on
		// the panel.
		foreach(var troop in mapcell.extraInfo.troops){
			var count = troop.Value;
			troopsCount += count;
			var troopVo = new TroopVO();
			troopVo.type_id = int.Parse(troop.Key);
			troopVo.count = count;
			troops.Add(troopVo);
		}

		// Caps load at total. For example, load 1500 with total 1000 stores 1000.
		vo.load = Mathf.Min(mapcell.extraInfo.load, mapcell.extraInfo.total);

        vo.total = mapcell.extraInfo.total;

		vo.speed = mapcell.extraInfo.speed_base;
        
		vo.start_time = mapcell.extraInfo.start_time;
		vo.end_time = mapcell.extraInfo.end_time;
		// The bonus is the gap between the boosted speed and the base speed, and the panel shows
		// it only when it is positive.
		vo.buff = mapcell.extraInfo.speed - mapcell.extraInfo.speed_base;
		vo.totalTroops = troopsCount;
		vo.troops = troops;
        vo.resSpriteName = mapcell.objTypeSpriteName;
		vo.res_amount = mapcell.extraInfo.res_amount;
        vo.res_amount_got = mapcell.extraInfo.res_amount_got;
		vo.res_amount_total = mapcell.extraInfo.res_total;

		MapGatherInfo.UpdateData(vo);
	}


	/// <summary>
	/// Passes the given speed to PropertyProxy with the gathering-speed property constant, then
	/// converts the returned value to an int with Convert.ToInt32.
	/// </summary>
	private int GetBuff(int speed) {
        int init_gether_speed = speed;
        var ratio = PropertyProxy.Instance.GetProperty1(PropertyConstants.RESOURCE_GETHERING_SPEED, init_gether_speed);
        return System.Convert.ToInt32(ratio);
    }
}
