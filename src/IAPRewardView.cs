/*
 * Detail dialog for a single offer. The mediator clears it, then initData fills the title, price
 * and gold labels, copies the offer's gifts into rewardDatas and reloads the list. The list builds
 * one IAPRewardItem per gift. A repeating one-second invoke keeps the countdown label in step with
 * IAPView.refreshIapTime, and the buy handler purchases the stored offer.
 */
using SELSAVIO;
using SELSAVIO.MVC;

using System.Collections.Generic;
using UnityEngine;

[ContentID("iaprewardview_content")]
[RegisterAttribute(typeof(IAPRewardViewMediator))]
[RequireComponent (typeof (__RegisterMediator))]
public class IAPRewardView : BaseListView {
	public UILabel titleLabel;

	public UILabel buyLabel;

	public UILabel goldLabel;
	// 00:00:01
	public UILabel timeLabel;
	// 66RMB
	public UILabel priceLabel;

	public UILabel extraRewardLabel;

	private WelveLia.IapVO iapVO;
	
	private List<int[]> rewardDatas;

	public void Awake ()
	{
		base.Awake ();
		// Created here; clearData and GetTotalNum still guard against null.
		rewardDatas = new List<int[]> ();
	}

    public void initData(WelveLia.IapVO iapVO){
		this.iapVO = iapVO;
		initUI ();
		// The static localized labels are written only on the first initData for this instance.
		if (!isInitUI) {
			isInitUI = true;
			buyLabel.text = SELSAVIO.I18N.I18n.T("common.buy", null);
			extraRewardLabel.text = SELSAVIO.I18N.I18n.T("common.extra_reward", null);
		}
		titleLabel.text = iapVO.Name;
        priceLabel.text = PaymentProxy.Instance.localizedPriceString((PaymentProxy.Instance.getPrefabProductID(iapVO)));
        goldLabel.text = ExtraMethods.FormatWithComma (iapVO.IapGDS.IAP_GOLD);
		
        // Gifts are appended, not replaced, so clearData must run before initData or old gifts
        // stay listed.
        int[][] rewards = iapVO.gifts;
		for (int i = 0, count = rewards.Length; i < count; i++) {
			rewardDatas.Add (rewards [i]);
		}
		listView.ReloadData ();
		// The IsInvoking guard stops a second repeating timer from stacking when initData runs
		// again.
		if (! IsInvoking ("refreshToNextHourTime")) {
			InvokeRepeating("refreshToNextHourTime", 0.0f, 1.0f);
		}
	}
	
	public override ViewListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		IAPRewardItem item = (IAPRewardItem)base.ItemForRowAtIndexPath (listView, index);
		setItem (item, index);
		return item;
	}

	public override void clearData ()
	{
		base.clearData ();
		if (rewardDatas != null) {
			rewardDatas.Clear ();
		}
	}

	protected override int GetTotalNum (GKListView listView)
	{
		if (rewardDatas == null) {
			return 0;
		}
		return rewardDatas.Count;
	}
	
	public void OnClickPaymentBuy() {
        PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(iapVO), iapVO.Id);
	}

	public void refreshToNextHourTime ()
	{
		if (timeLabel.gameObject.activeSelf) {
			timeLabel.text = Formatter.FormatTime(IAPView.refreshIapTime, false);
		}
	}
	
	public void OnDestroy ()
	{
		base.OnDestroy ();
		// Stops the one-second countdown invoke started in initData.
		this.CancelInvoke ();
	}

	public void setItem (IAPRewardItem reward, int index)
	{
		reward.setItem (rewardDatas [index], index);
	}
}
