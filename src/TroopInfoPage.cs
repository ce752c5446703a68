/*
 * Fills the stats panel for one troop. Each stat gets a localized caption ending in ": " and a
 * value, and each caption/value pair is then laid out with Utils.ConnectLabel.
 */
using UnityEngine;

public class TroopInfoPage : ViewListItem {
	public UILabel lblAttack;
	public UILabel txtAttack;
	public UILabel lblSpeed;
	public UILabel txtSpeed;
	public UILabel lblDefense;
	public UILabel txtDefense;
	public UILabel lblLoad;
	public UILabel txtLoad;
	public UILabel lblHp;
	public UILabel txtHp;
	public UILabel lblUpKeep;
	public UILabel txtUpKeep;
	public UILabel lblRange;
	public UILabel txtRange;
	public UILabel lblPower;
	public UILabel txtPower;
	public UILabel lblOwner;
	public UILabel txtOwner;



	public override string Type {
		get { return TypeName; }
	}

	public void SetData(WelveLia.TroopVO vo){

		lblAttack.text = SELSAVIO.I18N.I18n.T("common.attack", null) + ": ";
		// Fractional stats go through Utils.CeilingAfterPoint with 2 digits. Power and owned count
		// use FormatWithComma instead.
		txtAttack.text = Utils.CeilingAfterPoint(vo.Attack, 2).ToString();

		lblSpeed.text = SELSAVIO.I18N.I18n.T("common.speed", null) + ": ";
		txtSpeed.text = Utils.CeilingAfterPoint(vo.Speed, 2).ToString();

		lblDefense.text = SELSAVIO.I18N.I18n.T("common.defense", null) + ": ";
		txtDefense.text = Utils.CeilingAfterPoint(vo.Defsense, 2).ToString();

		lblLoad.text = SELSAVIO.I18N.I18n.T("common.load", null) + ": ";
		txtLoad.text = Utils.CeilingAfterPoint(vo.Load, 2).ToString();

		lblHp.text = SELSAVIO.I18N.I18n.T("common.hp", null) + ": ";
		txtHp.text = Utils.CeilingAfterPoint(vo.HP, 2).ToString();

		lblUpKeep.text = SELSAVIO.I18N.I18n.T("common.upkeep", null) + ": ";
		txtUpKeep.text = Utils.CeilingAfterPoint(vo.Upkeep, 2).ToString();

		lblPower.text = SELSAVIO.I18N.I18n.T("common.power", null)  + ": ";
		txtPower.text = vo.Power.FormatWithComma();
		
		lblOwner.text = SELSAVIO.I18N.I18n.T("common.owner", null) + ": ";
		// The owner value shows the troop's count, the number of that troop the player has.
		txtOwner.text = vo.count.FormatWithComma();

		// Pairs are connected only after every text is set, so each pair is laid out using its
		// final text.
		Utils.ConnectLabel(lblAttack, txtAttack);
		Utils.ConnectLabel(lblSpeed, txtSpeed);
		Utils.ConnectLabel(lblDefense, txtDefense);
		Utils.ConnectLabel(lblLoad, txtLoad);
		Utils.ConnectLabel(lblHp, txtHp);
		Utils.ConnectLabel(lblUpKeep, txtUpKeep);
		Utils.ConnectLabel(lblRange, txtRange);
		Utils.ConnectLabel(lblPower, txtPower);
		Utils.ConnectLabel(lblOwner, txtOwner);
	}
	
	/// <summary>
	/// Reuse key returned by Type.
	/// </summary>
	public static new string TypeName = "TroopInfoPage";
}
