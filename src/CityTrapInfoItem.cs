/*
 * Shows one trap row in the city trap list. initUI sets the fixed labels, and initData fills the
 * name, count, icon and level from a TroopVO. The dismiss button sends that TroopVO up the
 * hierarchy for the parent view to handle.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class CityTrapInfoItem : ViewListItem
{
	public UITexture _ico;
	public UILabel name;
	public UILabel own;
	public UILabel lblDismiss;
	public UIButton dismiss;
	public UILabel lblLevel;
	public static string TypeName = "CityTrapInfoItem";
	
	private TroopVO troopVO;
	
	public override string Type
	{
		get {return TypeName;}
	}
	
	public override void initUI()
	{
		this.transform.Reset ();
		lblDismiss.text = I18n.T("common.dismiss");
		// The button's text sits on a child named "label". If that child is absent or renamed,
		// FindChild returns null and the next line throws.
		Transform label = dismiss.transform.FindChild ("label");
		label.GetComponent<UILabel> ().text = I18n.T("common.demolish");
	}
	
	public void initData(TroopVO troopVO)
	{
		this.troopVO = troopVO;
		name.text = troopVO.name;
		own.text = string.Format(I18n.T ("common.own.value"),troopVO.count .FormatWithComma());
		_ico.mainTexture = CityProxy.Instance.loadTroopIcoTexture(troopVO);
		// The trap row shows the dismiss button for every entry, unlike the troop row, which is
		// told per status.
		dismiss.gameObject.SetActive(true);
		lblLevel.text = Utils.getTroopLevel(troopVO.Level);
	}
	
	public void OnClickDismiss()
	{
		// SendMessageUpwards calls clickTrapDismiss on this object and its ancestors, which is how
		// CityTrapInfoView receives the row's TroopVO.
		SendMessageUpwards("clickTrapDismiss",this.troopVO);
	}
}
