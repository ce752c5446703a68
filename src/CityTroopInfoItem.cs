/*
 * Shows one troop row. initUI sets the dismiss labels, and initData fills the name, count, icon
 * and level and shows the dismiss button only when asked. A click sends the row's TroopVO up to
 * the parent view.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class CityTroopInfoItem : ViewListItem
{
	public UITexture _ico;
	public UILabel name;
	public UILabel own;
	public UILabel lblDismiss;
	public UIButton dismiss;
	public UILabel lblLevel;
	public static string TypeName = "CityTroopInfoItem"; 

	private TroopVO troopVO;

	public override string Type
	{
		get {return TypeName;}
	}

	public override void initUI()
	{
		this.transform.Reset ();
		lblDismiss.text = I18n.T("common.dismiss");
		Transform label = dismiss.transform.FindChild ("label");
		label.GetComponent<UILabel>().text = I18n.T("common.dismiss");
	}

	public void initData(TroopVO troopVO, bool isDismiss)
	{
		this.troopVO = troopVO;
		name.text = troopVO.name;
		own.text = string.Format(I18n.T ("common.own.value"),troopVO.count .FormatWithComma());
		// The icon path comes from GetTrapIcon for the unit's type_id and is loaded through
		// Resources.
		_ico.mainTexture = Resources.Load<Texture>(ResourceManager.Instance.GetTrapIcon(troopVO.type_id));
		// CityTroopInfoView computes isDismiss from the status chosen in its popup.
		dismiss.gameObject.SetActive(isDismiss);
		lblLevel.text = Utils.getTroopLevel(troopVO.Level);
	}

	public void OnClickDismiss()
	{
		// Reaches CityTroopInfoView.clickTroopDismiss through SendMessageUpwards on this object
		// and its ancestors.
		SendMessageUpwards("clickTroopDismiss",this.troopVO);
	}
}
