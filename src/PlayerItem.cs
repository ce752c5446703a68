/*
 * A single item cell in the backpack grid. initUI looks up the 'number' label and 'select' marker
 * once and logs an error if either is missing. setData then fills in the icon, count and new flag
 * for one item and clears the highlight. A click sends 'clickItem' upward with the item id, so an
 * ancestor that has clickItem(string) can react.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class PlayerItem : GridItem
{
	UILabel number;
	public UILabel newItem;
	Transform select;
	
	public override void initUI (Transform parent)
	{
		base.initUI(parent);
		// The lookup runs only while the field is still null, so later initUI calls search again
		// only if the first search failed.
		if (number == null) {
			Transform numberTrs = body.transform.FindChild("number");
			if (numberTrs != null) {
				number = numberTrs.GetComponent(typeof(UILabel)) as UILabel;
			}
			if (numberTrs == null || number == null) {
				Debug.LogError("-----Can't find child 'number' in PlayerItem!");
			}
		}
		if (select == null) {
			select = transform.FindChild("select");
			if (select == null) {
				Debug.LogError("-----Can't find child 'select' in PlayerItem!");
			}
		}
		newItem.text = I18n.T("common.new");
		transform.parent = parent;
		transform.Reset();
	}
	
	public void setData(Transform parent, WelveLiaVO clientVO)
	{
		gameObject.SetActive(true);
		transform.parent = parent;
		transform.Reset();
		// The cast assumes each VO here is an ItemVO; Id is set so that onClick and the row's id
		// index can use it.
		WelveLia.ItemVO iv = (WelveLia.ItemVO)clientVO;
		gameObject.name = iv.id.ToString();
		Id = iv.id;
		setIco(ItemProxy.Instance.loadIcoTexture(iv));
		setNumber(iv.count);
		setNewItem(iv.isNew);
		setSelect(false);
	}
	
	public void setNumber(int number)
	{
		this.number.text = ExtraMethods.FormatWithComma(number);
	}
	
	public void setNewItem(bool isNew)
	{
		newItem.gameObject.SetActive(isNew);
	}
	
	public void setSelect(bool isSelect)
	{
		select.gameObject.SetActive(isSelect);
	}
	
	public void onClick()
	{
		SendMessageUpwards("clickItem", Id.ToString());
	}
}
