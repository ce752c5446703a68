/*
 * Plain holder of labels and panels for an offer card, which IAPItem fills; the rewards array
 * needs at least four entries, since every slot is indexed.
 */
using UnityEngine;

public class IAPAdvanceItem : MonoBehaviour
{
	public UILabel titleLabel;

	public UILabel iapValueLabel;
	// xiangqing
	public UILabel moreLabel;
	// goumai
	public UILabel buyLabel;

	public UILabel goldLabel;

	public UILabel willRefreshLabel;
	// 00:00:01
	public UILabel timeLabel;
	// 66rmb
	public UILabel priceLabel;

	public UILabel extraRewardLabel;
	// Rewards
	public IAPRewardItem[] rewards;

	public UIPanel ribbenPanel;
}
