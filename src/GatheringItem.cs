/*
 * Shows one gathered item in a list, with its icon, count and quality background, and passes swipe
 * drags to DragHandler.
 */
using System;
using WelveLia;
using UnityEngine;

public class GatheringItem : ViewListItem
{
	public Action<Vector2> DragHandler;

	public static string TypeName = "GatheringItem";

	public UITexture ico_item;

	public UILabel lblDesc;

	public UILabel lblNumber;

	public UISprite icoNumber;

	public UITexture qualityTexture;

	private string itemName;

	private string itemDesc;

	public override string Type
	{
		get
		{
			return GatheringItem.TypeName;
		}
	}

	/// <summary>
	/// The description label starts hidden. The name and description are shown instead through the
	/// tooltip.
	/// </summary>
	public void Awake()
	{
		this.lblDesc.gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps the name and description so ShowTooltip can use them later.
	/// </summary>
	public void SetData(ItemVO vo)
	{
		string icoPath = vo.getIcoPath();
		this.ico_item.mainTexture = Resources.Load<Texture2D>(icoPath);
		this.lblNumber.text = vo.count.ToString();
		this.itemName = vo.name;
		this.itemDesc = vo.desc;
		this.qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo);
		this.qualityTexture.color = Utils.getQualityColor(vo.getIcoQuality());
	}

	/// <summary>
	/// Places the tooltip at this item's screen position, as seen by the current UI camera.
	/// </summary>
	public void ShowTooltip()
	{
		Vector3 localPosition = base.transform.localPosition;
		localPosition.x += this.ico_item.width / 2f;
		UIItemTip.Show(this.itemName, this.itemDesc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(base.transform.position));
	}

	/// <summary>
	/// With no DragHandler set, drag deltas are dropped.
	/// </summary>
	public override void DragSwipMenu(Vector2 delta)
	{
		if (this.DragHandler != null)
		{
			this.DragHandler(delta);
		}
	}

	public override bool UseSwipeMenu
	{
		get
		{
			return true;
		}
	}
}
