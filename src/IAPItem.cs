/*
 * Renders one page of the store list. initData picks a layout from itemData.type: one special
 * offer for FIRST, SPECIAL and TEMPORARY, up to two advance offers, or up to six normal offers. It
 * activates that root and fills or hides each slot from voList. Buy and detail buttons come back
 * here carrying their slot GameObject, whose name getIapVO turns into a voList index. The chosen
 * offer is then sent upward as OnClickPaymentBuy or OnClickPaymentMore. IAPView calls
 * refreshToNextHourTime every second to copy the shared countdown into the visible timer labels.
 */
using System;
using System.Linq;
using UnityEngine;
using SELSAVIO;

//The specific item for goods and bounty, that is where there're different type like special, advance, normal;
public class IAPItem : ViewListItem
{
	// Type name of the list item
	public static string TypeName = "IAPItem";
	
	public GameObject specialGO;
	
	public GameObject advanceGO;
	
	public GameObject normalGO;

	public GameObject indicator;

	public IAPSpecialItem specialItem;
	
	public IAPAdvanceItem[] advanceItems;

	public IAPNormalItem[] normalItems;

	public IAPGold[] iapGolds;

	/// <summary>
	/// Replaced on each initData; click handlers resolve offers against whatever page data was
	/// bound last.
	/// </summary>
	private IAPItemData itemData_;
	
	public override string Type {
		get {
			return TypeName;
		}
	}

	public IAPItemData itemData{
		get{return itemData_;}
		set{itemData_ = value;}
	}

	public enum IAPItemType
	{
		SPECIAL,

		ADVANCE,

		NORMAL
	}

	/// <summary>
	/// Resets the cell UI to default layout.
	/// </summary>
	override public void initUI() {
		ExtraMethods.Reset( transform );

	}

	/// <summary>
	/// Cells are reused by the list view, so every call sets each slot of the chosen layout: filled
	/// slots are shown and leftover slots are hidden. The depth is given to the ribbon panels.
	/// </summary>
	public void initData(IAPItemData itemData, int depth) {
		this.itemData = itemData;
		WelveLia.IapVO iapVO = null;
		int i = 0;
		int count = 0;
		int maxCount = 0;

		// Hides the first Indicator found under the cell, which may be left over from an earlier
		// use of this cell.
		Indicator previousIndicator = this.gameObject.GetComponentInChildren<Indicator> ();
		if (null != previousIndicator) {
			previousIndicator.gameObject.SetActive (false);
		}
        // Any type not listed here falls to the normal layout.
        switch((IAPTypeConstants)this.itemData.type) {         
			case IAPTypeConstants.FIRST:
			case IAPTypeConstants.SPECIAL:
			case IAPTypeConstants.TEMPORARY:
                specialGO.SetActive (true);
			advanceGO.SetActive (false);
			normalGO.SetActive (false);
			specialItem.ribbenPanel.depth = depth;
			iapVO = this.itemData.voList [0];
			// Cleared first so a reused cell does not keep the previous offer's picture before
			// setLargeAssetBundleTexture assigns the new one.
			specialItem.picTexture.mainTexture = null;
			PaymentProxy.Instance.setLargeAssetBundleTexture (this, specialItem.picTexture, iapVO.IapGDS.IAP_PIC_P);
			specialItem.gameObject.SetActive (true);
			setIAPAdvanceItem (iapVO, specialItem);
			// The badge shows when type is 1 or when IAP_DEMAND does not contain "99.99".
			specialItem.onlyone.gameObject.SetActive (this.itemData.type == 1 ||
				! iapVO.IapGDS.IAP_DEMAND.Contains ("99.99"));
			if (specialItem.onlyone.gameObject.activeSelf) {
				// Each space becomes a newline plus space, so the localized phrase is stacked one
				// word per line.
				string onlyoneString = SELSAVIO.I18N.I18n.T ("common.onlyonce", null).Replace(" ", "\n ");
					specialItem.onlyone.text = onlyoneString;
			}
			break;
			case IAPTypeConstants.ADVANCE:
				specialGO.SetActive (false);
			advanceGO.SetActive (true);
			normalGO.SetActive (false);
			// Matches IAPView's pages of two; with one offer, count is 1, so slot 0 is filled and
			// slot 1 is hidden.
			maxCount = 2;
			count = Math.Min(maxCount, this.itemData.voList.Count);
			for (; i < count; i++) {
				iapVO = this.itemData.voList [i];
				advanceItems [i].gameObject.SetActive (true);
				advanceItems [i].ribbenPanel.depth = depth;
				setIAPAdvanceItem (iapVO, advanceItems [i]);
			}
			if (count < maxCount) {
				for (i = count; i < maxCount; i++) {
					advanceItems [i].gameObject.SetActive (false);
				}
			}
			break;
			default:
                specialGO.SetActive (false);
			advanceGO.SetActive (false);
			normalGO.SetActive (true);
			// Matches IAPView's pages of six; with four offers, slots 0–3 are filled and slots 4
			// and 5 are hidden. iapGolds is indexed in step with normalItems.
			maxCount = 6;
			count = Math.Min (maxCount, this.itemData.voList.Count);
			for (; i < count; i++) {
				iapVO = this.itemData.voList [i];
				normalItems [i].gameObject.SetActive (true);
				setIAPNormalItem (iapVO, normalItems [i], iapGolds[i]);
			}
			if (count < maxCount) {
				for (i = count; i < maxCount; i++) {
					normalItems [i].gameObject.SetActive (false);
				}
			}
			break;
		}
    }

    // Time updated in the IAPView every second;
	public void refreshToNextHourTime()
	{
		// The normal layout has no timer label.
		if (normalGO.gameObject.activeSelf)
		{
			return;
		}
		
		if (specialGO.gameObject.activeSelf)
		{
			specialItem.timeLabel.text = Formatter.FormatTime(IAPView.refreshIapTime, false);
		}
		else if (advanceGO.gameObject.activeSelf)
		{
			for (int i = 0; i < advanceItems.Length; i++)
			{
				if (advanceItems[i].gameObject.activeSelf)
				{
					advanceItems[i].timeLabel.text = Formatter.FormatTime(IAPView.refreshIapTime, false);
				}
			}
		}
	}

	public void OnClickItemPaymentBuy (GameObject gameObject)
	{
		// The clicked GameObject's name must be its slot index, such as "0" or "1", for getIapVO
		// to parse.
		SendMessageUpwards ("OnClickPaymentBuy", getIapVO (gameObject.name));
	}
	
	public void OnClickItemPaymentMore (GameObject gameObject)
	{
		SendMessageUpwards ("OnClickPaymentMore", getIapVO (gameObject.name));
	}
	
	private void setIAPAdvanceItem (WelveLia.IapVO iapVO, IAPAdvanceItem advanceItem)
	{
		advanceItem.titleLabel.text = iapVO.Name;
		// A zero value hides the badge; a value of 20 shows "20%".
		if (iapVO.IapGDS.IAP_VALUE == 0) {
			advanceItem.iapValueLabel.gameObject.SetActive (false);
		} else {
			advanceItem.iapValueLabel.gameObject.SetActive (true);
			advanceItem.iapValueLabel.text = iapVO.IapGDS.IAP_VALUE + "%";
		}
		advanceItem.buyLabel.text = SELSAVIO.I18N.I18n.T ("common.buy", null);
		advanceItem.moreLabel.text = SELSAVIO.I18N.I18n.T ("common.more", null);
		advanceItem.priceLabel.text = PaymentProxy.Instance.localizedPriceString((PaymentProxy.Instance.getPrefabProductID (iapVO)));

        // Only the special card prefixes the amount with the localized gold name and " +".
        if (advanceItem is IAPSpecialItem)
		{
			advanceItem.goldLabel.text = SELSAVIO.I18N.I18n.T ("common.gold.name", null) + " +" + ExtraMethods.FormatWithComma (iapVO.IapGDS.IAP_GOLD);
			} else {
			advanceItem.goldLabel.text = ExtraMethods.FormatWithComma (iapVO.IapGDS.IAP_GOLD);
		}
		advanceItem.extraRewardLabel.text = SELSAVIO.I18N.I18n.T ("common.extra_reward", null);
		setRewardItems (iapVO, advanceItem);
	}
	
	private void setIAPNormalItem (WelveLia.IapVO iapVO, IAPNormalItem advanceItem, IAPGold iapGold)
	{
		setGoldIcoSpriteName (iapGold, iapVO.IapGDS.IAP_GOLD);
		advanceItem.name.text = ExtraMethods.FormatWithComma (iapVO.IapGDS.IAP_GOLD);
		advanceItem.price.text = PaymentProxy.Instance.localizedPriceString((PaymentProxy.Instance.getPrefabProductID (iapVO)));
	}

	private string getProductID (string name){
		return PaymentProxy.Instance.getPrefabProductID (getIapVO (name));
	}

	private int getIapID (string name){
		return getIapVO (name).Id;
	}

	/// <summary>
	/// Special types ignore the name and always return voList[0]; other types parse the name as an
	/// index, so a non-numeric name makes Convert.ToInt32 throw FormatException.
	/// </summary>
	private WelveLia.IapVO getIapVO (string name)
	{
		WelveLia.IapVO iapVO = null;
		switch ((IAPTypeConstants)itemData.type) {
		case IAPTypeConstants.FIRST:
		case IAPTypeConstants.SPECIAL:
		case IAPTypeConstants.TEMPORARY:
			iapVO = itemData.voList [0];
			break;
		case IAPTypeConstants.ADVANCE:
			iapVO = itemData.voList [Convert.ToInt32 (name)];
			break;
		default:
			iapVO = itemData.voList [Convert.ToInt32 (name)];
			break;
		}
		return iapVO;
	}

	/// <summary>
	/// Always visits four slots; gifts beyond the fourth are not shown. With two gifts, count is 2,
	/// so slots 0 and 1 are filled and slots 2 and 3 are hidden.
	/// </summary>
	private void setRewardItems (WelveLia.IapVO iapVO, IAPAdvanceItem advanceItem)
	{
		int[][] rewardDatas = iapVO.gifts;
		int maxCount = 4;
		int count = Math.Min (maxCount, rewardDatas.Length);
		
		for (int i = 0; i < maxCount; i++) {
			IAPRewardItem rewardItem = advanceItem.rewards [i];
			setRewardItem (i, count, rewardDatas, rewardItem);
		}
	}
	
	private void setRewardItem (int i, int count, int[][] rewards, IAPRewardItem reward)
	{
		if (i < count) {
			reward.gameObject.SetActive (true);
			reward.setItem (rewards [i], i);
		} else {			
			reward.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Maps the gold amount to an icon tier: 300 gives 0, 1200 gives 2, and any amount of 5000 or
	/// more gives 4.
	/// </summary>
	private void setGoldIcoSpriteName(IAPGold iapGold, int gold)
	{
		int index = 0;
		if (gold < 500) {
			index = 0;
		} else if (gold < 1000) {
			index = 1;
		} else if (gold < 2000) {
			index = 2;
		} else if (gold < 5000) {
			index = 3;
		} else if (gold < 10000) {
			index = 4;
		} else {
			index = 4;
		}
		iapGold.SetGold (index);
	}
}
