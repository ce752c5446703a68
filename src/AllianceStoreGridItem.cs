/*
 * One tile in a store grid. SetData loads the item icon from Resources and shows either the
 * loyalty price with a stock count (type 0) or the funds price with no count (any other type). A
 * click sends the stored item back through OnClickItemHandler.
 */
using UnityEngine;
using GKServer;
using SELSAVIO;
using System;

public class AllianceStoreGridItem : MonoBehaviour 
{
	public Action<AllianceStoreItemVO> OnClickItemHandler;

	public UISprite icoSign;

	public UITexture icoItem;

	public UILabel lblNumber;

	public UISprite iconIfinite;

	public UILabel lblPrice;

	public UILabel lblName;

	private AllianceStoreItemVO vo;

	public void SetData(AllianceStoreItemVO vo, int type)
	{
		this.vo = vo;
		icoItem.mainTexture = Resources.Load<Texture2D>(vo.Ico);
		if (type == 0)
		{
			icoSign.spriteName = "common_sliver";
			lblPrice.text = ExtraMethods.FormatWithComma(vo.loyalty_price);

			lblNumber.gameObject.SetActive(true);
			// A number of -1 blanks the count text and shows the iconIfinite object in its place.
			if (vo.number == -1)
			{
				lblNumber.text = string.Empty;
				iconIfinite.gameObject.SetActive(true);
			}
			else
			{
				lblNumber.text = ExtraMethods.FormatWithComma(vo.number);
				iconIfinite.gameObject.SetActive(false);
			}


		}
		else
		{
			icoSign.spriteName = "common_gold";
			lblPrice.text = ExtraMethods.FormatWithComma(vo.funds_price);

			// In funds mode both count widgets are hidden.
			lblNumber.gameObject.SetActive(false);
			iconIfinite.gameObject.SetActive(false);
		}
		lblName.text = vo.Name;
	}

	/// <summary>
	/// Passes the vo from the last SetData call, or null if SetData was never called.
	/// </summary>
	public void OnClickItem()
	{
		if (OnClickItemHandler != null)
		{
			OnClickItemHandler(vo);
		}
	}
}
