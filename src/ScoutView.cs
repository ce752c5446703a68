/*
 * Shows a scout confirmation: target coordinates, cost and travel time. Awake sets the fixed
 * captions once, and UpdateData fills the per-target values. OnScout passes the button press on
 * through an event, which the mediator subscribes to.
 */
using UnityEngine;
using System;
using SELSAVIO.MVC;

[Register(typeof(ScoutViewMediator))]
[ContentID("scout_view")]
public class ScoutView : GKContent {
    public UILabel lblPosition;
	public UILabel lblPositionNum;

	public UILabel lblCost;
	public UILabel lblCostNum;

	public UILabel lblTime;
    public UILabel lblBtnScout;
	public UISprite icoTime;

    public UILabel lblDesc;

	public event System.Action OnScoutHandler;

	public void Awake(){
        lblPosition.text = SELSAVIO.I18N.I18n.T("common.position") + ": ";
        lblCost.text = SELSAVIO.I18N.I18n.T("common.scoutcost") + ": ";
        lblBtnScout.text = SELSAVIO.I18N.I18n.T("common.scout");
        lblDesc.text = SELSAVIO.I18N.I18n.T("scout.view.desc");
	}

	/// <summary>
	/// The position text comes from the "coord.goto" template, with x and y as named parameters.
	/// </summary>
	public void UpdateData(int x, int y, int cost, int time){
		lblPositionNum.text = SELSAVIO.I18N.I18n.T("coord.goto",
            new System.Collections.Generic.Dictionary<string, object>(){
            {"x", x},
            {"y", y}
        });
		lblCostNum.text = cost.FormatWithComma();

        lblTime.text = Formatter.FormatTime(time, false);
	}

	/// <summary>
	/// Does nothing when no handler is subscribed.
	/// </summary>
	public void OnScout(){
		if(OnScoutHandler != null){
			OnScoutHandler();
		}
	}	
}
