/*
 * Mediates the scout panel. OnCreate stores the target cell, then works out the cost from the
 * cell's scout level and the travel time from the distance between the player's city and the cell.
 * On a scout press, it has MarchProxy check protection and then create a spy march through a
 * callback, which closes the dialog.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using UnityEngine;
using System.Collections;

public class ScoutViewMediator : GKContentMediator {
	public new const string NAME = "ScoutViewMediator";

	public ScoutView ScoutView {
        get {
            return ViewComponent as ScoutView;
        }
    }

	/// <summary>
	/// Stored in OnCreate and reused when the scout button is pressed.
	/// </summary>
	private MapCellVO mapCell;

	public ScoutViewMediator(object viewComponent) : base(NAME, viewComponent){
	}
	
	/// <summary>
	/// Subscribes here and unsubscribes in OnRemove, so each registration adds exactly one handler.
	/// </summary>
	public override void OnRegister(){
		base.OnRegister();
		this.ScoutView.OnScoutHandler += OnScoutHandler;
	}

    public override void OnRemove(){
		base.OnRemove();
		this.ScoutView.OnScoutHandler -= OnScoutHandler;
	}

	protected override void OnCreate(object data) {
		mapCell = data as MapCellVO;
        SetTitle(SELSAVIO.I18N.I18n.T("dialogs.spy.title"));

        int level = mapCell.soutLevel;
        int costRes = MapProxy.Instance.GetScoutCost(level);

		var myCoord = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
		var otherCoord = new MapCoord(mapCell.localX, mapCell.localY);
		var distance = myCoord.Distance(otherCoord);
		
		// The march-speed property is applied to the scout multiplier, and MarchTime turns the
		// distance and this value into the duration shown.
		var scoutSpeed = PropertyProxy.Instance.GetProperty1(PropertyConstants.TROOP_MARCH_SPEED, MarchConstants.SECONDS_PER_TILE_TO_SCOUT_MULTIPLER);
        var time = MarchLineVO.MarchTime(distance, scoutSpeed);

		this.ScoutView.UpdateData(mapCell.localX, mapCell.localY, costRes, time);
	}

    /// <summary>
    /// CheckProtection is given the march creation as a callback taking a do_break_peaceshield
    /// flag. The march and the dialog close happen only when CheckProtection invokes it.
    /// </summary>
    private void OnScoutHandler() {
        Action<int> CreateMarchAction = (int do_break_peaceshield) => {
            // A spy march sends no troops, so its troop dictionary is empty.
            MarchProxy.Instance.CreateMarch(mapCell, MarchSubType.SPY, new Dictionary<int, int>(), do_break_peaceshield, null, 0);

            GKFrameManager.Instance.Hide("scoutviewdialog");
        };

        MarchProxy.Instance.CheckProtection(mapCell, CreateMarchAction);
    }
	
	public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests(){
		var dic = new System.Collections.Generic.Dictionary<string, Action<INotification>>();
		return dic;
	}
}
