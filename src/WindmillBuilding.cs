/*
 * Gives the windmill its texture in Awake and opens the city resource navigation dialog when
 * clicked.
 */
using UnityEngine;
using SELSAVIO;

public class WindmillBuilding : BaseBuilding {
	protected override void Awake(){
		base.Awake ();
		material.mainTexture = Resources.Load<Texture2D> ("Textures/Building/windmill/windmill");
	}

	public void onClick () {
		GKFrameManager.Instance.Show (
			"cityrssnavigationdialog",
			"cityrss_navigation",
			null,
			"popwindow");
	}
}
