using UnityEngine;
using WelveLia;

/// <summary>
/// A row of the get-and-use item window: the item's icon, name and owned count, and a frame while
/// it is selected. A tap selects it in the window (clickItem).
/// </summary>
public class GetAndUseItem : ViewListItem
{
	public new static string TypeName = "GetAndUseItem";

	public UITexture ico;
	public UILabel lblName;
	public UILabel number;
	public GameObject select;

	public int ID { get; private set; }

	public override string Type
	{
		get { return TypeName; }
	}

	public override void initUI()
	{
		transform.Reset();
	}

	/// <summary>
	/// isDrag lets the row drag the list, which scrolls only when it holds more than three items.
	/// </summary>
	public void initData(ItemVO itemVO, bool isDrag)
	{
		ID = itemVO.id;
		ico.mainTexture = ItemProxy.Instance.loadIcoTexture(itemVO);
		lblName.text = ItemProxy.Instance.getItemName(itemVO.id);
		ItemVO own = ItemProxy.Instance.isPlayerItem(itemVO) ? ItemProxy.Instance.getPlayerItemVO(itemVO.id) : null;
		number.gameObject.SetActive(own != null);
		if (own != null) number.text = ExtraMethods.FormatWithComma(own.count);
		UIDragScrollView drag = GetComponent<UIDragScrollView>();
		if (drag != null) drag.enabled = isDrag;
	}

	public void setSelect(bool isSelect)
	{
		select.SetActive(isSelect);
	}

	public void OnClick()
	{
		SendMessageUpwards("clickItem", ID.ToString());
	}
}
