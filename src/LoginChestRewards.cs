/*
 * Builds and shows the current and next rewards of a login chest. LoginChestRewardsVO turns one
 * reward row into display data, and LoginChestRewardItem draws one slot and its tooltip.
 * LoginChestRewards fills a fixed set of slots, shows the claim button when allowed, and sends
 * OpenChest upward when claimed.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;
using System;

public class LoginChestRewardsVO
{
	public int count;
	public Texture2D texture;
	public string itemIco;
	public string name;
	public bool isTexture;
    public ItemVO item;
	public LoginChestRewardsVO (int[] arr)
	{
		// The row holds the reward type at index 0, an id at index 1 used for the item lookup, and
		// the count at index 2. The parse result supplies the icon at 0, the name at 1 and a
		// texture flag at 2.
		object[] objects = Utils.getRewardParseData (arr);
        RewardTypeConstants type = (RewardTypeConstants)arr[0];
        if (type == RewardTypeConstants.ITEM)
        {
            item = ItemProxy.Instance.getGdsItemVO(arr[1]);
        }
        else
        {
            item = null;
        }
		isTexture = Convert.ToBoolean (objects [2]);
		if (isTexture) {
			texture = objects [0] as Texture2D;
		} else {
			itemIco = objects[0].ToString();		
		}
		name = objects[1].ToString();
		count = arr [2];
	}
}

public class LoginChestRewardItem : MonoBehaviour
{
	public UISprite bg;
	public UILabel lblCount;
	public UITexture itemIco;
	public UISprite itemSpr;
	public UILabel lblName;
	private LoginChestRewardsVO vo;

	public void SetData (LoginChestRewardsVO vo, int index, bool left)
	{
		this.vo = vo;
		lblCount.text = vo.count.ToString();
		lblName.text = vo.name;
		if (vo.isTexture) {
			itemIco.gameObject.SetActive (true);
			itemSpr.gameObject.SetActive (false);
			itemIco.mainTexture = vo.texture;
		} else {
			itemIco.gameObject.SetActive (false);
			itemSpr.gameObject.SetActive (true);
			itemSpr.spriteName = vo.itemIco;
		}
	}

	public void ShowTooltip ()
	{
		Vector3 pos = bg.transform.localPosition;
		// Shifts the anchor half the background width to the right, then converts it to world
		// space and then to screen space for the tooltip.
		pos.x += bg.width / 2f;
		pos = bg.transform.localToWorldMatrix.MultiplyPoint (pos);
		string name = lblName.text;
        // Non-item rewards have no item, so the name doubles as the description.
        string desc = vo.item == null ? name : vo.item.desc;
        UIItemTip.Show(name, desc,0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(pos));
	}
}

public class LoginChestRewards : MonoBehaviour
{
	public UIPanel scrollView;
	public UILabel lbltitle;
	public List<LoginChestRewardItem> currentItems;
	public List<LoginChestRewardItem> nextItems;
	public UIButton btnOpen;
	public UILabel lblOpen;
	public UILabel lblCurrentReward;
	public UILabel lblNextReward;
	private System.Action callback;
	private LoginChestVO chest;

	public void Awake ()
	{
		lblCurrentReward.text = I18n.T ("common.currentreward");
		lblNextReward.text = I18n.T ("common.nextreward");
		lblOpen.text = I18n.T ("common.claim");
		HideItem ();
	}

	public void SetData (LoginChestVO chest, List<LoginChestRewardsVO> currentRewards, List<LoginChestRewardsVO> nextRewards, System.Action callback)
	{
		this.chest = chest;
		lbltitle.text = I18n.T ("common." + chest.ChestName + ".chest");
		if (chest.chest_type==(int)LoginChestType.gold)
		{
			// A gold chest must also be unlocked before its claim button appears.
			btnOpen.gameObject.SetActive (chest.IsCanOpen&&!chest.IsLock);			
		}
		else
		{
			btnOpen.gameObject.SetActive (chest.IsCanOpen);
		}

		// Slots beyond the reward count are hidden, and rewards beyond the slot count are not
		// shown; four slots with two rewards show only slots 0 and 1.
		for (int i = 0; i < currentItems.Count; i++) {
			if (i < currentRewards.Count) {
				currentItems [i].gameObject.SetActive (true);
				currentItems [i].SetData (currentRewards [i], i, true);
			} else {
				currentItems [i].gameObject.SetActive (false);
			}
		}
		for (int i = 0; i < nextItems.Count; i++) {
			if (i < nextRewards.Count) {
				nextItems [i].gameObject.SetActive (true);
				nextItems [i].SetData (nextRewards [i], i, false);
			} else {
				nextItems [i].gameObject.SetActive (false);
			}
		}
		this.callback = callback;
	}

	public void OnClickMask ()
	{
		if (callback != null) {
			callback ();
		}
		Hide ();
	}

	public void RewardsOpenChest ()
	{
		SendMessageUpwards ("OpenChest", chest);
		Hide ();
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void Hide ()
	{
		// Clearing the slots and button on hide means the next Show starts empty until SetData
		// fills it.
		HideItem ();
		gameObject.SetActive (false);
	}

	private void HideItem ()
	{
		btnOpen.gameObject.SetActive (false);
		foreach (var item in currentItems) {
			item.gameObject.SetActive (false);
		}
		foreach (var item in nextItems) {
			item.gameObject.SetActive (false);
		}
	}
}
