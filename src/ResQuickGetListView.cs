/*
 * Slide-in panel that lists the items of one resource type, lets the player pick one, and either
 * uses an owned copy or buys and uses it, while showing how much of that resource the player
 * holds. show(itemType) stores the type, plays the position tween forward and rebuilds the list;
 * Hide plays the tween backward. OnTweenFinish completes either direction by toggling the flag
 * animation, the mask and the frame's quick-window entry. On closing it also clears the list,
 * deactivates the object and lowers panel depths. closeImmediately does that closing work at once,
 * without the tween.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;
using UnityEngine;


public class ResQuickGetListView : BaseListView
{
	public const int PANEL_MAX = 4;
	public ItemTypeConstants tab;
	public UILabel you_own;
	public UILabel use;
	public UILabel getuse;
	public UILabel price;

	public GameObject useButton;
	public GameObject getuseButton;
	public MeshRenderer flagRenderer;
	public GameObject mask;

	private TweenPosition tweenPos;
	private Vector3 from, to;

	/// <summary>
	/// Id of the item whose buttons and price are shown; selectItem unmarks its row before
	/// replacing it.
	/// </summary>
	private int currItemID;
	private UIPanel mainPanel, listPanel;
	public UIPanel flagPanel, otherPanel, itemPanel;
	public DepthAdjust flagDepth;

	private FloatingWindow gkwindow;

	public void Awake ()
	{
		base.Awake ();
		// The tween starts from the position set in the scene, so playing it in reverse returns
		// the panel there.
		tweenPos = GetComponent<TweenPosition> ();
		tweenPos.from = transform.localPosition;
		initUI ();
		use.text = I18n.T ("common.use");
		getuse.text = I18n.T ("common.buyanduse");
		mainPanel = GetComponent<UIPanel> ();
		listPanel = listView.dragPanel.GetComponent<UIPanel> ();
		mask.SetActive (false);


		// The added GKWindow subclass carries this view as content under a fixed id, which the
		// frame uses to add and remove it as a quick window.
		gkwindow = gameObject.AddComponent<FloatingWindow> ();
		gkwindow.content = this;
		gkwindow.panel = gkwindow.GetComponent<UIPanel> ();
		gkwindow.id = "res_quickget_window";
	}

	class FloatingWindow : GKWindow
	{

		public override void OnClose ()
		{
			// A close request from the frame is routed to clickClose on the view that shares this
			// GameObject.
			GetComponent<ResQuickGetListView> ().clickClose ();
		}

		public override int ContentCount { get { return 1;}}
	}

	public void LateUpdate ()
	{
		// Keeps the flag one render queue below the item panel's starting queue, e.g. 3000 gives
		// 2999; it is checked every frame so it follows later changes of that queue.
		var a = itemPanel.startingRenderQueue - 1;
		if (flagDepth.renderQueue != a) {
			flagDepth.renderQueue = a;
		}
	}

	public void initData ()
	{
		// setDatas only appends, so updateData clears the list before calling this to avoid
		// duplicate rows.
		setDatas (tab);
		listView.ReloadData ();
		// Selects the first entry, if the type has any showable items.
		if (datas.Count > 0) {
			selectItem (((WelveLia.ItemVO)datas [0]).id);
		}
	}

	public override ViewListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		var obj = (ResQuickGetItem)base.ItemForRowAtIndexPath (listView, index);
		obj.initData ((WelveLia.ItemVO)datas [index]);
		return obj;
	}

	void setDatas (ItemTypeConstants tab)
	{
		if (datas == null) {
			datas = new List<WelveLiaVO> ();
		}
		var vos = ItemProxy.Instance.GetItemListByType (tab);
		if (vos != null) {
			foreach (var vo in vos) {				
				if (ItemProxy.Instance.isShowGetOrUseItem (vo.id)) {
					datas.Add (vo);
				}
			}
		} else {
			// A type with no item list leaves the rows empty, so no item is selected, but the
			// owned amount is still refreshed.
			Debug.Log ("----tab: " + tab.ToString () + " is null!");
		}		
		updateOwn (tab);
	}

	public void show ()
	{
		if (gameObject.activeSelf) {
			updateData ();
		}
	}

	public void show (ItemTypeConstants itemType)
	{
		// Requesting the type already shown does nothing; Hide and closeImmediately reset tab to 0
		// so the same type can be opened again later.
		if (tab != itemType) {
			tab = itemType;		
			gameObject.SetActive (true);
			tweenPos.PlayForward ();
			updateData ();
		}
	}

	public override void Hide ()
	{
		tab = 0;
		tweenPos.PlayReverse ();
		beHideMask ();
		SendMessageUpwards ("showPlayerLevelupMask");
	}

	public void updateData ()
	{
		clearData ();
		initData ();
	}

	public void updateOwn ()
	{
		if (gameObject.activeSelf) {
			updateOwn (tab);
		}
	}

	void updateOwn (ItemTypeConstants tab)
	{
		var youown = I18n.T ("common.youown");
		switch (tab) {					
		case ItemTypeConstants.FOOD:
			you_own.text = youown + ": \n" + PlayerProxy.Instance.Food.FormatWithComma ();
			break;
		case ItemTypeConstants.WOOD:
			you_own.text = youown + ": \n" + PlayerProxy.Instance.Wood.FormatWithComma ();
			break;
		case ItemTypeConstants.STONE:
			you_own.text = youown + ": \n" + PlayerProxy.Instance.Stone.FormatWithComma ();
			break;
		case ItemTypeConstants.ORE:
			you_own.text = youown + ": \n" + PlayerProxy.Instance.Ore.FormatWithComma ();
			break;
		}
	}

	public void OnTweenFinish ()
	{
		// A reverse finish means the panel has closed; a forward finish means it has fully opened.
		if (tweenPos.direction == AnimationOrTween.Direction.Reverse) {
			clearData ();
			var f = flagRenderer.gameObject.GetComponent<FlagFloat> ();
			f.isStop = true;
			gameObject.SetActive (false);
			SendMessageUpwards ("subFlagRenderQueue", "resget");
			subPanelDepth ();
			MainGame.Instance.frame.RemoveQuickWindow (gkwindow.id);
		} else {
			var f = flagRenderer.gameObject.GetComponent<FlagFloat> ();
			f.isStop = false;
			beShowMask ();
			SendMessageUpwards ("hidePlayerLevelupMask");
			MainGame.Instance.frame.AddQuickWindow (gkwindow);
		}
	}

	public bool isShow ()
	{
		return gameObject.activeSelf;
	}

	public void onClickItemUse ()
	{
		var button = useButton.GetComponent<UIButton> ();
		// The button stays disabled until the request answers; both callbacks re-enable it, and
		// the checks skip that if the view or button was destroyed meanwhile.
		Utils.disabledButton (button);
		ItemProxy.Instance.useItem (currItemID, 1, null, true, () => {
			if (this != null && button != null) {
				Utils.enabledButton (button);
			}
		}, () => {
			if (this != null && button != null) {
				Utils.enabledButton (button);
			}
		});
	}

	public void onClickItemGetUse (string id)
	{
		var button = getuseButton.GetComponent<UIButton> ();
		Utils.disabledButton (button);
		ItemProxy.Instance.getAndUseItem (currItemID, 1, null, true, () => {
			if (this != null && button != null) {
				Utils.enabledButton (button);
			}
		}, () => {
			if (this != null && button != null) {
				Utils.enabledButton (button);
			}
		});
	}

	public void clickClose ()
	{
		Hide ();		
		SendMessageUpwards ("ClearResourceSelectStatus");
	}

	public void clickItem (string id)
	{
		selectItem (Convert.ToInt32 (id));
	}

	public void closeImmediately ()
	{
		tab = 0;
		// The tween snaps back to its start instead of playing, so the cleanup that OnTweenFinish
		// does on a reverse finish is repeated here.
		tweenPos.ResetToBeginning ();
		beHideMask ();
		SendMessageUpwards ("showPlayerLevelupMask");
		SendMessageUpwards ("ClearResourceSelectStatus");
		clearData ();
		var f = flagRenderer.gameObject.GetComponent<FlagFloat> ();
		f.isStop = true;
		gameObject.SetActive (false);
		subPanelDepth ();
		SendMessageUpwards ("subFlagRenderQueue", "reget");
		MainGame.Instance.frame.RemoveQuickWindow (gkwindow.id);
	}

	public void setChangedItem (WelveLia.ItemVO itemVO)
	{
		// Only rows currently visible are searched; the selected item's buttons and price are
		// refreshed afterwards in any case.
		var vis = listView.VisibleItems;
		foreach (IListItem v in vis) {
			var item = (ResQuickGetItem)v;
			if (item.Id == itemVO.id) {
				item.setUse (itemVO);
				break;
			}
		}
		setUse (currItemID);	
	}

	public void setFlagRenderQueue ()
	{
		if (gameObject.activeSelf) {
			flagRenderer.material.renderQueue = flagPanel.startingRenderQueue;
		}
	}

	void subPanelDepth ()
	{
		// Each of the four panels drops one depth step; both closing paths call this once.
		mainPanel.depth--;
		flagPanel.depth--;
		listPanel.depth--;
		otherPanel.depth--;
	}

	public void beShowMask ()
	{
		mask.SetActive (true);
	}

	public void beHideMask ()
	{
		mask.SetActive (false);
	}

	public void selectItem (int i)
	{
		if (currItemID != -1) {
			setSelcet (currItemID, false);
		}
		currItemID = i;
		setSelcet (currItemID);
		setUse (currItemID);
	}

	private bool setSelcet (int itemID, bool isSelcet = true)
	{
		// Returns true only when a visible row with the id exists; rows outside the visible set
		// are not marked.
		var has = false;
		var vis = listView.VisibleItems;
		foreach (IListItem v in vis) {
			var item = (ResQuickGetItem)v;
			if (item.Id == itemID) {				
				item.setSelect (isSelcet);
				has = true;
				break;
			}
		}
		return has;
	}

	public void setUse (int id)
	{		
		var vo = ItemProxy.Instance.getGdsItemVO (id);
		// An owned item shows the use button; otherwise the buy-and-use button and price block
		// appear, and the store price is written either way.
		var isPlayerItem = ItemProxy.Instance.isPlayerItem (vo);
		useButton.SetActive (isPlayerItem);
		getuseButton.SetActive (!isPlayerItem);
		use.gameObject.SetActive (isPlayerItem);
		getuse.gameObject.SetActive (!isPlayerItem);
		price.transform.parent.gameObject.SetActive (!isPlayerItem);			
		ItemProxy.Instance.setPrice (price, StoreProxy.Instance.getStorePrice (id));
	}
}
