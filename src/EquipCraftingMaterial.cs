/*
 * A single selectable material tile in a picker grid: initUI caches the 'number' label and the
 * 'select' marker, setData fills icon, quality frame and count and clears the highlight, and
 * onClick sends the tile's id up the hierarchy to a clickItem handler such as
 * EquipCraftingView.clickItem.
 */
using UnityEngine;
using SELSAVIO;
using WelveLia;

public class EquipCraftingMaterial : GridItem
{
	public UITexture qualityTexture;
	private UILabel number;
	private Transform select;
	private ItemVO itemVO;
	
	public override void initUI(Transform parent)
	{
		base.initUI(parent);
		if(number == null){
			Transform numberTransform = body.transform.FindChild("number");
			if(numberTransform != null){
				number = numberTransform.GetComponent(typeof(UILabel)) as UILabel;
			}
			if(numberTransform == null || number == null){
				Debug.LogError("-----Can't find child 'number' in PlayerItem!");
			}
		}
		if(select == null){
			select = transform.FindChild("select");
			if(select == null){
				Debug.LogError("-----Can't find child 'select' in PlayerItem!");
			}
		}
	}
	
	/// <summary>
	/// Must follow initUI, since setNumber and setSelect use the cached children; the item id also
	/// becomes the object name and Id.
	/// </summary>
	public void setData(Transform parent, WelveLiaVO clientVO)
	{
		gameObject.SetActive(true);
		itemVO = (ItemVO)clientVO;
		gameObject.name = itemVO.id.ToString();
		Id = itemVO.id;
		setIco(ItemProxy.Instance.loadIcoTexture(itemVO));
		setQuality();
		setNumber(itemVO.count);
		setSelect(false);
	}
	
	public void setNumber(int number)
	{
		this.number.text = number.FormatWithComma();
	}
	
	public void setSelect(bool isSelect)
	{
		select.gameObject.SetActive(isSelect);
	}
	
	public void setQuality()
	{
		qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture(Id);
		qualityTexture.color = Utils.getQualityColor(itemVO.getIcoQuality());
	}
	
	public void onClick()
	{
		// The id travels as a string, and the receiver converts it back with Convert.ToInt32.
		SendMessageUpwards("clickItem", Id.ToString());
	}
}
