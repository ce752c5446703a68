/*
 * Lets the player choose how many units of one troop or trap type to dismiss. initData records the
 * type id, the available count and whether the entry is wounded. The slider, the input box and the
 * minus and plus buttons each update currCount, clamp it to 1..totalCount and sync the other
 * controls. onClickItemBuy then sends the dismiss request for that count and hides the window.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;

[ContentID("dismisstroop_content")]
[RegisterAttribute(typeof(DismissTroopWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))] 
public class DismissTroopWindow : GKContent
{
	public UITexture icoTexture;
	public UILabel askText;
	public UILabel dismissText;
	public UISlider countSlider;
	public UIInput countInput;
	public UILabel lblLevel;

	int currCount;
	int totalCount;
	int id;

	bool isWounded;
	public DismissTroopWindow() {}
	public void initData(TroopVO troopVO)
	{
		id = troopVO.type_id;
		// A status of -999 is treated as wounded, which routes the request to the wounded dismiss
		// call.
		isWounded = troopVO.status == -999;

		currCount = 1;
		totalCount = troopVO.count;
		
		// totalCount is forced to at least 1, so the slider fraction never divides by zero.
		if(totalCount <= 0)
		{
			totalCount = 1;
		}

		dismissText.text = troopVO.TroopType == TroopTypeConstants.TRAP ? I18n.T ("common.demolish"):I18n.T ("common.dismiss");

		countSlider.value = (float)currCount / totalCount;
		countInput.value = currCount.FormatWithComma ();
		icoTexture.mainTexture = CityProxy.Instance.loadTroopIcoTexture (troopVO);
		lblLevel.text = Utils.getTroopLevel(troopVO.Level);		
		countSlider.gameObject.SetActive(true);
		countInput.gameObject.SetActive(true);
		askText.text = troopVO.TroopType == TroopTypeConstants.TRAP ? I18n.T("dialogs.demolish.trap.ask"):I18n.T ("dialogs.dismiss.troop.ask");
	}

	public void onSliderChange()
	{
		// The slider position is a fraction of totalCount. With 40 units, 0.5 gives 20. A value of
		// 0.01 gives 0.4, which rounds to 0, is clamped to 1, and moves the slider to 0.025.
		currCount = Convert.ToInt32(countSlider.value * totalCount);
		if(currCount < 1)
		{
			currCount = 1;
			countSlider.value = (float)currCount / totalCount;
		}
		countInput.value = currCount.FormatWithComma ();
	}

	public void onInputReturn()
	{
		if(countInput.value == null || countInput.value.Length == 0)
		{
			return;
		}
		// Commas are stripped before parsing so that a comma-separated value such as 1,200 reads
		// back as 1200.
		currCount = Convert.ToInt32(countInput.value.Replace(",", ""));
		if(currCount > totalCount)
		{
			currCount = totalCount;
			countInput.value = currCount.FormatWithComma ();
		}
		else if(currCount < 1)
		{
			currCount = 1;
			countInput.value = currCount.FormatWithComma ();
		}
		countSlider.value = (float)currCount / totalCount;
	}
	

	public void onClickItemBuy()
	{
		if(currCount > 0)
		{
			// Wounded entries and other entries go to different network calls, and both receive
			// the type id and the chosen count.
			if (isWounded) {
				NetProxy.Instance.OnDismissTroopWounded (Convert.ToInt32(id),currCount);
			} else {
				NetProxy.Instance.OnDismissTroopInCity(Convert.ToInt32(id), currCount);
			}

			QuickWindow.instance.Hide();
		}
		else
		{
			GKAlert.Show(I18n.T ("item.buy.warning"), string.Empty, ALERT_LEVEL.NOTICE, 2);
		}
	}

	public void onClickSub()
	{
		currCount -= 1;
		
		if(currCount < 1)
		{
			currCount = 1;
		}
		
		countInput.value = currCount.FormatWithComma ();
		countSlider.value = (float)currCount / totalCount;
	}
	
	public void onClickAdd()
	{
		currCount += 1;
		
		if(currCount > totalCount)
		{
			currCount = totalCount;
		}
		
		countInput.value = currCount.FormatWithComma ();
		countSlider.value = (float)currCount / totalCount;
	}
}
