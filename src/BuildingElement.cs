/*
 * Adds a level label and an upgrade icon to the base building. The icon starts hidden, ShowUpgrade
 * then shows or hides it, and UpdateStatus writes the level into the label.
 */
using UnityEngine;

public class BuildingElement : BaseBuilding {
	public UILabel lblLevel;
	public UISprite upgradeIco;

	protected override void Awake(){
		base.Awake ();
		upgradeIco.gameObject.SetActive (false);
	}
	public override void UpdateStatus(int level,BuildingState state){
		base.UpdateStatus (level,state);
		lblLevel.text = level.ToString();
	}

	public override void ShowUpgrade(bool show){
		base.ShowUpgrade(show);
		upgradeIco.gameObject.SetActive (show);
	}
}
