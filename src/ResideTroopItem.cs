/*
 * Shows a single troop: an icon loaded from Resources through the path the TroopVO gives, its
 * count, its name, and a level string built by Utils.getTroopLevel.
 */
using UnityEngine;
using WelveLia;
using SELSAVIO;

public class ResideTroopItem : ViewListItem {
    public static string TypeName = "ResideTroopItem";
    public UITexture ico_troop;
    public UILabel lblTroopNumber;
    public UILabel lblTroopName;
    public UILabel lblLevel;


	public ResideTroopItem () {
	}

	public override string Type {
		get { return TypeName;}
	}

    public void SetData(TroopVO troop)
    {
        ico_troop.mainTexture = Resources.Load<Texture2D>(troop.getTroopIcoPath());
        lblTroopNumber.text = troop.count.ToString();
        lblTroopName.text = troop.name;
        lblLevel.text = Utils.getTroopLevel(troop.Level);
    }
}
