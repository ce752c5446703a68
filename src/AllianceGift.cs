/*
 * Alliance gift panel, registered as content "alliance_gift_content" with AllianceGiftMediator.
 * SetData stores the gift data and draws level, points, progress and clear button. UpdateGiftList
 * swaps in a new item list and redraws the list and labels. The list shows two gifts per row. Open
 * and clear clicks from either half are forwarded through the public Action fields. SetData must
 * run before UpdateGiftList or any list reload, because those read the stored gift data.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using GKView;
using UnityEngine;

[ContentID("alliance_gift_content")]
[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(AllianceGiftMediator))]
public class AllianceGift : GKContent
{
	public Action<AllianceGiftListItem,UIButton> openGiftHandler;
	public Action<AllianceGiftListItem,UIButton> clearGiftHandler;
	public Action clearAllHandler;
	public UILabel lblGiftLevel;
	public UILabel lblGiftPoint;
	public UISlider progressBar;
	public UILabel lblBtnClear;
	public UIButton btnClear;
	public GKListView listView;
	public UISprite empty;
	public DoubleAllianceGiftListItem itemTemplate;
	public UILabel lblDesc;
	private AllianceGiftVO giftVO;
	public UIHelpContent helpContent;
	public UIButton lblHelp;

	public AllianceGift()
	{
	}

	public void Awake()
	{
		lblBtnClear.text = I18n.T("common.clearalliancegift");
		lblDesc.text = I18n.T("common.alliancegiftdesc");
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		InitHelpContent();
	}

	public void InitHelpContent()
	{
		// Replaces the prefab reference with a clone parented here, placed at a fixed offset and
		// hidden. Its close callback shows the help button again.
		helpContent = Instantiate(helpContent) as UIHelpContent;
		helpContent.transform.parent = transform;
		helpContent.transform.Reset();
		helpContent.transform.localPosition = new Vector3(300, -190, 0);
		helpContent.Hide();
		helpContent.SetAttr(I18n.T("dialogs.alliancegift.title"), I18n.T("common.alliancegifthelp"), delegate()
			{
			lblHelp.gameObject.SetActive(true);
			helpContent.Hide();

		},false);
	}

	public void SetData(AllianceGiftVO giftVO)
	{
		this.giftVO = giftVO;
		var _Params = new Dictionary<string, object>();
		_Params["giftlevel"] = giftVO.Level;
		lblGiftLevel.text = I18n.T("common.alliancegiftlevel",_Params);
		// At or above max level the point count is replaced by a max-level label with no effect
		// and a fixed colour.
		if (giftVO.Level >= giftVO.MaxLevel)
		{
			lblGiftPoint.text = I18n.T("common.maxlevel");
			lblGiftPoint.effectStyle = UILabel.Effect.None;
			lblGiftPoint.color = NGUIText.ParseColor("9d1e00", 0);
		}
		else
		{
			lblGiftPoint.text = ExtraMethods.FormatWithComma(giftVO.currentPoint) + "/" + ExtraMethods.FormatWithComma(giftVO.TotalPoint);
		}

		// Fills the bar with the point ratio; 250 of 1000 points gives 0.25.
		progressBar.value = (float)(giftVO.currentPoint) / (float)giftVO.TotalPoint;
		btnClear.gameObject.SetActive(giftVO.haveClear);
		lblBtnClear.gameObject.SetActive(giftVO.haveClear);
	}

	public void UpdateGiftList(List<AllianceGiftVO.GiftItem> items)
	{
		giftVO.items = items;
		// A non-empty list shows the list, hides the placeholder and follows haveClear for the
		// clear button. An empty list shows the placeholder and hides the clear button whatever
		// haveClear says.
		if (giftVO.items.Count > 0)
		{
			listView.gameObject.SetActive(true);
			listView.ReloadData();
			empty.gameObject.SetActive(false);
			btnClear.gameObject.SetActive(giftVO.haveClear);
			lblBtnClear.gameObject.SetActive(giftVO.haveClear);
		}
		else
		{
			listView.gameObject.SetActive(false);
			empty.gameObject.SetActive(true);
			btnClear.gameObject.SetActive(false);
			lblBtnClear.gameObject.SetActive(false);
		}
		var _Params = new Dictionary<string, object>();
		_Params["giftlevel"] = giftVO.Level;
		lblGiftLevel.text = I18n.T("common.alliancegiftlevel",_Params);
		if (giftVO.Level >= giftVO.MaxLevel)
		{
			lblGiftPoint.text = I18n.T("common.maxlevel");
			lblGiftPoint.effectStyle = UILabel.Effect.None;
			lblGiftPoint.color = NGUIText.ParseColor("9d1e00", 0);
		}
		else
		{
			lblGiftPoint.text = ExtraMethods.FormatWithComma(giftVO.currentPoint) + "/" + ExtraMethods.FormatWithComma(giftVO.TotalPoint);
		}
	}

	/// <summary>
	/// Row i holds gifts 2i and 2i+1. With 5 gifts there are 3 rows, and row 2 shows gift 4 on the
	/// left with its right half hidden. Click handlers are attached only when a row is created, not
	/// on reuse.
	/// </summary>
	private IListItem GetItems(GKListView listView, int index)
	{
		DoubleAllianceGiftListItem listItem = listView.DequeueReusableItem(DoubleAllianceGiftListItem.TypeName) as DoubleAllianceGiftListItem;
		if (listItem == null)
		{
			listItem = listView.CreateNewItem(itemTemplate) as DoubleAllianceGiftListItem;
			listItem.left.OpenHandler += OpenHandler;
			listItem.left.ClearHandler += ClearHandler;
			listItem.right.OpenHandler += OpenHandler;
			listItem.right.ClearHandler += ClearHandler;
		}
		// A row index past the last pair returns the row without setting any data.
		int count =  Mathf.CeilToInt(giftVO.items.Count / 2f);
		if (index < count)
		{
			int _IndexLeft = index * 2;
			
			listItem.left.SetData(giftVO.items[_IndexLeft]);
			int _IndexRight = index * 2 + 1;
			bool _Show = _IndexRight < giftVO.items.Count;
			if (_Show)
			{
				listItem.right.SetData(giftVO.items[_IndexRight]);
			}
			listItem.right.gameObject.SetActive(_Show);
		}
		return listItem;
	}

	private void OpenHandler(AllianceGiftListItem item, UIButton btn)
	{
		// Clicks are dropped when no listener has been assigned.
		if (openGiftHandler != null)
		{
			openGiftHandler(item, btn);
		}
	}

	private void ClearHandler(AllianceGiftListItem item, UIButton btn)
	{
		if (clearGiftHandler != null)
		{
			clearGiftHandler(item, btn);
		}
	}
	
	public void OnClear()
	{
		if (clearAllHandler != null)
		{
			clearAllHandler();
		}
	}

	/// <summary>
	/// Shows the help panel and hides the help button until the panel's close callback restores it.
	/// </summary>
	public void OnHelp()
	{
		onClickAllianceGiftHelpButton();
	}


	/// <summary>
	/// Matches the pairing in GetItems: 5 gifts give 3 rows.
	/// </summary>
	private int GetTotal(GKListView listView)
	{
		return Mathf.CeilToInt(giftVO.items.Count / 2f);
	}

	public void onClickAllianceGiftHelpButton()
	{
		helpContent.Show();
		lblHelp.gameObject.SetActive(false);
	}


}
