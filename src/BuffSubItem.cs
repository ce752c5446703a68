/*
 * A list cell for one buff item: it looks up the item for a buff definition and shows its name and
 * icon. It then shows either a Use button with the owned count or a Buy-and-use button with the
 * store price, depending on whether the player owns the item. Tapping toggles a description panel
 * that replaces the body, or, when the panel is closed, sends a clickItem message up the
 * hierarchy. While the blue sprite is active, its fill animates every frame; the list view shows
 * and hides it to mark the item whose buff is running.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class BuffSubItem : ViewListItem
{
	public static string TypeName = "BuffSubItem";
	
	public UITexture ico;
	public UILabel name;
	public UILabel use;
	public UILabel getuse;
	public UILabel number;
	public UILabel price;
	
	public Transform desc;
	public UILabel descText;
	public GameObject body;
	
	public UISprite blueTime;
	
	private bool isUse;
	
	private float fillAmount;
	private bool invertFill;

	public BuffSubItem()
	{

	}

	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	/// <summary>
	/// Set by initData and used to fetch the description, to use or buy the item, and by the list
	/// view to find this cell.
	/// </summary>
	public int id
	{
		get;
		set;
	}

	public override void initUI()
	{
		use.text = I18n.T("common.use");
		getuse.text = I18n.T("common.buyanduse");

		use.transform.parent.gameObject.SetActive(false);
		getuse.transform.parent.gameObject.SetActive(false);
		price.transform.parent.gameObject.SetActive(false);
		desc.gameObject.SetActive(false);

		ExtraMethods.Reset(transform);
	}

	public void initData(BuffGDS buffGDS)
	{
		WelveLia.ItemVO itemVO = BuffProxy.Instance.getItem(buffGDS.ID);
		gameObject.name = itemVO.id.ToString();
		id = itemVO.id;
		setUse(itemVO);

		setName(itemVO.name);
		ico.mainTexture = ItemProxy.Instance.loadIcoTexture(itemVO);

		hideDesc();
		hideBlueTime();
	}

	public void setName(string name)
	{
		this.name.text = name;
	}

	public void setPrice(int price)
	{
		ItemProxy.Instance.setPrice(this.price, price);
	}

	public void setUse(WelveLia.ItemVO itemVO)
	{

		// Owned items show Use and the count, and others show buy-and-use and the price. The price
		// is set in both cases, and the count is refreshed only when the player's copy of the item
		// is found.
		isUse = ItemProxy.Instance.isPlayerItem(itemVO);

		use.transform.parent.gameObject.SetActive(isUse);
		number.gameObject.SetActive(isUse);
		getuse.transform.parent.gameObject.SetActive(!isUse);
		price.transform.parent.gameObject.SetActive(!isUse);
		setPrice(StoreProxy.Instance.getStorePrice(itemVO.id));

		if (isUse)
		{
			WelveLia.ItemVO pItemVO = ItemProxy.Instance.getPlayerItemVO(itemVO.id);
			if (pItemVO != null)
			{
				number.text = pItemVO.count.FormatWithComma();
			}
		}

	}

	public void Update()
	{
		// 青色计时
		if (blueTime.gameObject.activeSelf)
		{
			updateBlueTime();
		}
	}

	private bool isDescShowed()
	{
		return desc.gameObject.activeSelf;
	}

	private void showDesc()
	{
		body.SetActive(false);
		desc.gameObject.SetActive(true);
		descText.text = ItemProxy.Instance.getItemDesc(this.id);
	}

	private void hideDesc()
	{
		desc.gameObject.SetActive(false);
		body.SetActive(true);
	}

	public void onItemDesc()
	{
		if (this.desc == null)
		{
			return;
		}
		if (isDescShowed())
		{
			hideDesc();
		}
		else
		{
			showDesc();
		}
	}

	/// <summary>
	/// 用户点击了道具
	/// </summary>
	public void onItemClick()
	{
		if (isDescShowed())
		{
			hideDesc();
		}
		else
		{
			SendMessageUpwards("clickItem", this.id.ToString());
		}
		
	}
	
	public void onItemUse()
	{
		UIButton button = this.use.transform.parent.GetComponent<UIButton>();

		// The button stays disabled until one of the two callbacks runs; the this != null test
		// uses Unity's destroyed-object comparison, so a cell destroyed while the request was
		// pending is left alone.
		Utils.disabledButton(button);

		ItemProxy.Instance.useItem(this.id, 1, null, true, delegate {
			if(this != null && button != null){
				Utils.enabledButton(button);
			}
		}, delegate {
			if(this != null && button != null){
				Utils.enabledButton(button);
			}
		});
	}

	public void onItemGetUse()
	{
		UIButton button = this.getuse.transform.parent.GetComponent<UIButton>();
		
		Utils.disabledButton(button);

		ItemProxy.Instance.getAndUseItem(this.id, 1, null, true, delegate {
			if(this != null && button != null){
				Utils.enabledButton(button);
			}
		}, delegate {
			if(this != null && button != null){
				Utils.enabledButton(button);
			}
		});
	}

	public void updateBlueTime()
	{
		blueTime.fillAmount = fillAmount;
		
		// Each call adds 0.025: from 0, the 41st call reaches 1.025, which passes 1.02 and wraps
		// to 0.025 while flipping invert, so the sprite alternates between filling and emptying
		// about every 41 frames.
		fillAmount += 0.025f;
		
		if (fillAmount > 1.02)
		{
			fillAmount = fillAmount - 1;
			
			invertFill = !invertFill;
			
			blueTime.invert = invertFill;
		}
	}
	
	public void showBlueTime()
	{
		if (!blueTime.gameObject.activeSelf)
		{
			blueTime.gameObject.SetActive(true);
		}
	}
	
	public void hideBlueTime()
	{
		if (blueTime.gameObject.activeSelf)
		{
			blueTime.gameObject.SetActive(false);
		}
	}
}
