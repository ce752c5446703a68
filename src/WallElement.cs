/*
 * Makes a wall variant of the base building with a level label and an upgrade icon. renderSlot
 * finds the "Walls" child once and caches it, and each UpdateStatus hides the slot object.
 */
using UnityEngine;

public class WallElement : BaseBuilding {
    public GameObject slot;
	public UILabel lblLevel;
	public UISprite upgradeIco;
	private GameObject _walls;
	public override GameObject renderSlot {
		get{
			if(_walls == null){
				_walls = transform.FindChild("Walls").gameObject;
			}
			return _walls;
		}
	}

	protected override void Awake(){
		base.Awake ();
		upgradeIco.gameObject.SetActive (false);
	}
	public override void UpdateStatus(int level,BuildingState state){
		base.UpdateStatus (level,state);
		lblLevel.text = level.ToString();

        slot.gameObject.SetActive(false);
    }

    public override void ShowUpgrade(bool show){
		base.ShowUpgrade(show);
		upgradeIco.gameObject.SetActive (show);
	}
}
