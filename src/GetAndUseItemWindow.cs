/*
 * Shows a list of items that can be used, or bought and used, on a target object, with a title,
 * count controls, a price and Use or Buy-and-use buttons, plus the mediator that feeds it data and
 * reacts to game notifications. The mediator's OnCreate passes a GetAndUseItemData to initData.
 * initData filters the requested ids through ItemProxy, selects the first remaining item, reloads
 * the list and calls updateUI. updateUI, the click handlers and ChangePlayerItem share
 * currentItemID, preItemID, currCount, totalCount and storePrice. setItemID must run before
 * updateUI so that the highlight moves from the previous item to the new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// The list rows are GetAndUseItem views built by the base list view. datas holds WelveLia.ItemVO
/// entries stored as WelveLiaVO.
/// </summary>
[ContentID("getanduse_item_content")]
[Register(typeof(GetAndUseItemWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class GetAndUseItemWindow : BaseListView
{
	public UILabel titleText;

	public UIButton use;
	public UILabel useText;

	public UIButton getUse;
	public UILabel getUseText;

	public GameObject gold;
	public UILabel goldNumber;

	public UISlider countSlider;
	public UIInput countInput;

	public GameObject checkboxObject;
	public UIToggle checkbox1;
	public UILabel checkbox1Text;
	public UIToggle checkbox2;
	public UILabel checkbox2Text;
	
	/// <summary>
	/// The first updateUI call sets this flag, so the button captions are localized only once per
	/// window.
	/// </summary>
	protected bool thisInitUI = false;

	/// <summary>
	/// currCount is kept between 1 and totalCount by the slider, input and +/- handlers. The gold
	/// label always shows currCount*storePrice.
	/// </summary>
	protected int currCount;
	protected int totalCount;
	protected int currentItemID;
	/// <summary>
	/// preItemID lets selected() remove the highlight from the row chosen before the current one.
	/// </summary>
	protected int preItemID; 

	/// <summary>
	/// This is true when more than three items are listed, and it is passed to every row's
	/// initData.
	/// </summary>
	protected bool isDrag;

	protected int storePrice;

	/// <summary>
	/// Indexes the rows of the position tables below.
	/// </summary>
	enum POSITION_INDEX {SLIDER=0,INPUT=1,TITLE=2,USE=3,GET_USE=4}; 

	/// <summary>
	/// Each layout table holds one {x, y} localPosition per POSITION_INDEX entry, and setPosition
	/// picks a table by how many items are listed. USE and GET_USE share a position because
	/// setGetAndUse activates only one of those two buttons at a time.
	/// </summary>
	private readonly int[][] THREE_MORE_ITEMS_POS = new int[][] 
	{
		new int[]{615,-130},new int[]{888,-130},new int[]{409,-24},new int[]{839,-59},new int[]{839,-59}
	};
	private readonly int[][] TWO_ITEMS_POS = new int[][] 
	{
		new int[]{498,-130},new int[]{787,-130},new int[]{279,-38},new int[]{839,-59},new int[]{839,-59}
	};
	private readonly int[][] ONE_ITEMS_POS = new int[][] 
	{
		new int[]{372,-130},new int[]{666,-130},new int[]{153,-38},new int[]{839,-97},new int[]{839,-97}
	};

	/// <summary>
	/// These are the title label widths per layout. The three-or-more layout shrinks by a further
	/// 24 when there are more than three items.
	/// </summary>
	private int THREE_MORE_TITLE_WIDTH = 321;
	private int TWO_ITEMS_TITLE_WIDTH = 450;
	private int ONE_ITEMS_TITLE_WIDTH = 558;

	/// <summary>
	/// Each slider table holds the background width, the foreground width, the add_btn x and the
	/// sub_btn x, in that order.
	/// </summary>
	private readonly int[] ONE_ITEM_SLIDER = new int[] {274,249,194,-194 };
	private readonly int[] TWO_ITEM_SLIDER = new int[] {274,249,194,-194 };
	private readonly int[] THREE_ITEM_SLIDER = new int[] {254,229,180,-180 };

	public GetAndUseItemWindow ()
	{
	}

	/// <summary>
	/// The target handed to ItemProxy on use. updateUI checks it for RallyAttackLockedItem, and the
	/// mediator checks it for WelveLia.Worker.
	/// </summary>
	public object obj{ get; set;}
	
	public new void Awake ()
	{
		base.Awake ();
		//在此初始化datas，以防在awake之前需要调用到datas
		this.datas = new List<WelveLiaVO>();
		// -1 means nothing is selected yet, so after the first setItemID preItemID is negative and
		// selected() skips removing a highlight.
		this.currentItemID = -1;
	}
	
	public GetAndUseItemData itemData{ get; set;}
	
	public virtual void initData (GetAndUseItemData itemData)
	{
		this.itemData = itemData;
		this.obj = itemData.obj;
		initUI ();
		
		// Every requested id must be a key of this table because the dictionary indexer is used.
		// Ids that isShowGetOrUseItem rejects are skipped, and the order of itemData.ids is kept.
		Dictionary<long,WelveLia.ItemVO> gdsItems = ItemProxy.Instance.getAllGdsItems();
		int[] ids = itemData.ids;
		foreach(int itemID in ids){
			if(ItemProxy.Instance.isShowGetOrUseItem(itemID)) {
				datas.Add(gdsItems[itemID] as WelveLiaVO);
			}
		}
		// If no item passes the filter, the selection and isDrag are left as they were.
		if(datas.Count>0) {
			WelveLia.ItemVO itemVO = datas[0] as WelveLia.ItemVO;
			setItemID (itemVO.id);
			this.isDrag = datas.Count>3;
		}
		// The list is reloaded before updateUI so that selected() can find the new rows in
		// VisibleItems.
		this.listView.ReloadData ();
		updateUI ();
	}


	/// <summary>
	/// Rebuilds the title, price, buttons, checkboxes and layout for currentItemID. The list rows
	/// themselves are not rebuilt.
	/// </summary>
	public virtual void updateUI(){
		selected ();
		if(!thisInitUI) {
			thisInitUI = true;
			this.useText.text = I18n.T("common.use");
			this.getUseText.text = I18n.T("common.buyanduse");
		}
		
		// The player's own copy is preferred and the catalogue entry is the fallback. If neither
		// exists, the method returns before the price, buttons and layout are touched.
		WelveLia.ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO(currentItemID);
		if(itemVO==null) {
			itemVO = ItemProxy.Instance.getGdsItemVO(currentItemID);
			if(itemVO==null) return;
		}
		// A non-empty itemData.title replaces the item's description.
		if(string.IsNullOrEmpty(itemData.title)) {
			this.titleText.text = ItemProxy.Instance.getItemDesc(currentItemID);
		}else{
			this.titleText.text = itemData.title != null?itemData.title:"";
		}
		this.storePrice = StoreProxy.Instance.getStorePrice(currentItemID);
		// The amount resets to 1 on every refresh, so switching items starts again at one.
		// setGetAndUse reads this value for the slider and the input.
		currCount = 1;
		setGetAndUse (itemVO);
		ItemProxy.Instance.setPrice(goldNumber, currCount*storePrice);	

		// For a RallyAttackLockedItem target, two toggles are shown with the first on and the
		// second off. Their labels are localized from keys on the target, and the toggle
		// references are stored on the target. For any other target the checkbox group is hidden.
		if(this.checkboxObject != null) {
			if ( this.obj is RallyAttackLockedItem ) {
				RallyAttackLockedItem attack = (RallyAttackLockedItem)this.obj ;
				checkboxObject.SetActive(true);
				this.checkbox1.value = true ;
				this.checkbox1Text.text = I18n.T( attack.checkbox1Label  );
				this.checkbox2.value = false ;
				this.checkbox2Text.text = I18n.T( attack.checkbox2Label ) ;

				attack.checkbox1 = this.checkbox1 ;
				attack.checkbox2 = this.checkbox2 ;
			}
			else {			
				checkboxObject.SetActive(false);
			}
		}
		// This runs last because setPosition reads countSlider's activeSelf, which setGetAndUse
		// has just set.
		setPosition ();
	}

	public override ViewListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		GetAndUseItem rv = base.ItemForRowAtIndexPath (listView, index) as GetAndUseItem;
		rv.initData (datas [index] as WelveLia.ItemVO, this.isDrag);
		return rv;
	}
	
	/// <summary>
	/// The slider's 0..1 value is scaled by totalCount and rounded by Convert.ToInt32. For example,
	/// with a total of 100, a value of 0.004 gives 0. That is raised to 1 and the slider snaps to
	/// 0.01.
	/// </summary>
	public virtual void onSliderChange(){
		currCount = System.Convert.ToInt32(countSlider.value * totalCount);
		if(currCount<1){
			currCount = 1;
			countSlider.value = currCount/(float)totalCount;
		}
		this.countInput.value = ExtraMethods.FormatWithComma(currCount);
		ItemProxy.Instance.setPrice(goldNumber, currCount*storePrice);
	}
	
	/// <summary>
	/// Empty text is ignored and keeps the previous count. Text that is not a whole number makes
	/// Convert.ToInt32 throw.
	/// </summary>
	public virtual void onInputReturn(){
		if(countInput.value==null || countInput.value.Length==0){
			return;
		}
		// The commas that FormatWithComma writes, as in "1,000", are dropped before the text is
		// read. Out-of-range amounts are clamped to 1..totalCount.
		currCount = System.Convert.ToInt32(countInput.value.Replace(",", ""));
		if(currCount>totalCount){
			currCount = totalCount;
			countInput.value = ExtraMethods.FormatWithComma(currCount);
		}else if(currCount<1){
			currCount = 1;
			countInput.value = ExtraMethods.FormatWithComma(currCount);
		}
		// The slider follows the clamped amount, for example 25 of 100 sets it to 0.25.
		countSlider.value = currCount/(float)totalCount;
		ItemProxy.Instance.setPrice(goldNumber, currCount*storePrice);
	}
	
	/// <summary>
	/// The window may be hidden right after the request is sent, before ItemProxy reports success
	/// or failure.
	/// </summary>
	public virtual void onClickUse () {
		this.useCallback ();
		this.setWindowHide();
	}


	public virtual void onClickGetUse () {
		this.getanduseCallback ();
		this.setWindowHide();
	}
	
	/// <summary>
	/// Use stays disabled while the request runs. Both the success and error callbacks first call
	/// itemData's own handler, if one is set, and then re-enable the button. The this != null test
	/// uses Unity's overloaded equality, which turns false once the component is destroyed.
	/// </summary>
	void useCallback () {
		Utils.disabledButton(use);
		ItemProxy.Instance.useItem (currentItemID, currCount, obj, itemData.showWarning, () => {
			if(itemData.callback != null){
				itemData.callback();
			}
			if(this != null && use.gameObject != null){
				Utils.enabledButton(use);
			}
		}, () => {
			if(itemData.error != null){
				itemData.error();
			}
			if(this != null && use.gameObject != null){
				Utils.enabledButton(use);
			}
		});
	}
	
	/// <summary>
	/// Same flow as useCallback but through getAndUseItem, and it re-enables the Buy-and-use
	/// button. Here only the button reference is checked, not its gameObject.
	/// </summary>
	void getanduseCallback () {
		Utils.disabledButton(getUse);
		ItemProxy.Instance.getAndUseItem (currentItemID, currCount, obj, itemData.showWarning, () => {
			if(itemData.callback != null){
				itemData.callback();
			}
			if(this != null && getUse != null){
				Utils.enabledButton(getUse);
			}
		}, () => {
			if(itemData.error != null){
				itemData.error();
			}
			if(this != null && getUse != null){
				Utils.enabledButton(getUse);
			}
		});
	}

	/// <summary>
	/// When itemData supplies customHideWindowHandler, the window is not closed here. Otherwise the
	/// QuickWindow closes unless the item is one of the two march speed-ups or falls in the
	/// inclusive stamina, VIP point or VIP activation id ranges, which rely on those ids being
	/// consecutive.
	/// </summary>
	void setWindowHide(){
		if(itemData.customHideWindowHandler == null){
			//非等级加速蛋使用下列意外的道具，使用成功后需要关闭窗体
			if(( this.currentItemID != ItemProxy.ID_MARCH_SPEED_UP_25
			   && this.currentItemID != ItemProxy.ID_MARCH_SPEED_UP_50 
			   && !(this.currentItemID >=ItemProxy.ID_ADD_STAMINA_10 && this.currentItemID<=ItemProxy.ID_ADD_STAMINA_500))
			   && !(this.currentItemID >=ItemProxy.ID_VIP_POINT_5 && this.currentItemID <=ItemProxy.ID_VIP_POINT_1000) 
			   && !(this.currentItemID >=ItemProxy.ID_VIP_ACTIVE_30MIN && this.currentItemID <=ItemProxy.ID_VIP_ACTIVE_30D)){
			   		QuickWindow.instance.Hide();			
			}
		}
	}

	/// <summary>
	/// A row reports its item id as a string. Parsing it, moving the selection and then refreshing
	/// keeps preItemID correct for the highlight change.
	/// </summary>
	public void clickItem(string id){
		int itemID = Convert.ToInt32(id);
		setItemID (itemID);
		updateUI ();
	}	

	/// <summary>
	/// Steps down by one and stops at 1, so pressing it at 1 leaves the count at 1.
	/// </summary>
	public void onClickSub () {
		currCount -= 1;
		if(currCount<1){
			currCount = 1;
		}
		countInput.value = ExtraMethods.FormatWithComma(currCount);
		countSlider.value = currCount/(float)totalCount;
		ItemProxy.Instance.setPrice(goldNumber, currCount*storePrice);
	}
	
	/// <summary>
	/// Steps up by one and stops at totalCount.
	/// </summary>
	public void onClickAdd () {
		currCount += 1;
		if(currCount>totalCount){
			currCount = totalCount;
		}
		countInput.value = ExtraMethods.FormatWithComma(currCount);
		countSlider.value = currCount/(float)totalCount;
		ItemProxy.Instance.setPrice(goldNumber, currCount*storePrice);
	}

	/// <summary>
	/// Only rows currently in VisibleItems are searched. The method returns false when the item's
	/// row is not visible or not listed.
	/// </summary>
	public bool setSelcet(int itemID, bool isSelcet){
		bool result = false;
		List<IListItem> itemLsit = this.listView.VisibleItems;
		foreach (IListItem item in itemLsit) {
			GetAndUseItem get = item as GetAndUseItem;
			if(get.ID == itemID){
				get.setSelect(isSelcet);
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Picks one of three layouts by datas.Count: zero or one item, two items, or three or more.
	/// The slider and input are moved only when they exist. In the larger layouts, a hidden slider
	/// makes the buttons, and in the last layout also the title, use the one-item y values.
	/// </summary>
	protected virtual void setPosition(){
		int count = datas.Count;
		Vector3 pos = Vector3.zero;
		if(count <=1) {
			if(this.countSlider != null){
				pos = this.countSlider.transform.localPosition;
				pos.x = ONE_ITEMS_POS[(int)POSITION_INDEX.SLIDER][0];
				pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.SLIDER][1];
				this.countSlider.transform.localPosition = pos;

				this.countSlider.backgroundWidget.width = ONE_ITEM_SLIDER[0];
				this.countSlider.foregroundWidget.width = ONE_ITEM_SLIDER[1];

				// The slider must have children named add_btn and sub_btn.
				Transform add_btn = this.countSlider.transform.FindChild("add_btn");
				Vector3 pos_btn = add_btn.localPosition;
				pos_btn.x = ONE_ITEM_SLIDER[2];
				add_btn.localPosition = pos_btn;
				
				Transform sub_btn = this.countSlider.transform.FindChild("sub_btn");
				pos_btn = sub_btn.localPosition;
				pos_btn.x = ONE_ITEM_SLIDER[3];
				sub_btn.localPosition = pos_btn;
			}
			if(this.countInput != null){
				pos = this.countInput.transform.localPosition;
				pos.x = ONE_ITEMS_POS[(int)POSITION_INDEX.INPUT][0];
				pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.INPUT][1];
				this.countInput.transform.localPosition = pos;
			}
			
			pos = this.titleText.transform.localPosition;
			pos.x = ONE_ITEMS_POS[(int)POSITION_INDEX.TITLE][0];
			pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.TITLE][1];
			this.titleText.transform.localPosition = pos;
			this.titleText.width = this.ONE_ITEMS_TITLE_WIDTH;
			
			pos = this.use.transform.localPosition;
			pos.x = ONE_ITEMS_POS[(int)POSITION_INDEX.USE][0];
			pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.USE][1];
			this.use.transform.localPosition = pos;
			
			pos = this.getUse.transform.localPosition;
			pos.x = ONE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][0];
			pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
			this.getUse.transform.localPosition = pos;
		}else if(count == 2) {
			if(this.countSlider != null){
				pos = this.countSlider.transform.localPosition;
				pos.x = TWO_ITEMS_POS[(int)POSITION_INDEX.SLIDER][0];
				pos.y = TWO_ITEMS_POS[(int)POSITION_INDEX.SLIDER][1];
				this.countSlider.transform.localPosition = pos;
				
				this.countSlider.backgroundWidget.width = TWO_ITEM_SLIDER[0];
				this.countSlider.foregroundWidget.width = TWO_ITEM_SLIDER[1];

				Transform add_btn = this.countSlider.transform.FindChild("add_btn");
				Vector3 pos_btn = add_btn.localPosition;
				pos_btn.x = TWO_ITEM_SLIDER[2];
				add_btn.localPosition = pos_btn;	
				
				Transform sub_btn = this.countSlider.transform.FindChild("sub_btn");
				pos_btn = sub_btn.localPosition;
				pos_btn.x = TWO_ITEM_SLIDER[3];
				sub_btn.localPosition = pos_btn;
			}
			if(this.countInput != null){
				pos = this.countInput.transform.localPosition;
				pos.x = TWO_ITEMS_POS[(int)POSITION_INDEX.INPUT][0];
				pos.y = TWO_ITEMS_POS[(int)POSITION_INDEX.INPUT][1];
				this.countInput.transform.localPosition = pos;
			}
			
			pos = this.titleText.transform.localPosition;
			pos.x = TWO_ITEMS_POS[(int)POSITION_INDEX.TITLE][0];
			pos.y = TWO_ITEMS_POS[(int)POSITION_INDEX.TITLE][1];
			this.titleText.transform.localPosition = pos;
			this.titleText.width = this.TWO_ITEMS_TITLE_WIDTH;
			
			pos = this.use.transform.localPosition;
			pos.x = TWO_ITEMS_POS[(int)POSITION_INDEX.USE][0];
			// Without a visible slider, the button drops to the one-item row height.
			if(this.countSlider != null && this.countSlider.gameObject.activeSelf){
				pos.y = TWO_ITEMS_POS[(int)POSITION_INDEX.USE][1];
			}else{
				pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.USE][1];
			}
			this.use.transform.localPosition = pos;
			
			pos = this.getUse.transform.localPosition;
			pos.x = TWO_ITEMS_POS[(int)POSITION_INDEX.GET_USE][0];
			if(this.countSlider != null && this.countSlider.gameObject.activeSelf){
				pos.y = TWO_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
			}else{
				pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
			}
			this.getUse.transform.localPosition = pos;
		}else{
			if(this.countSlider != null){
				pos = this.countSlider.transform.localPosition;
				pos.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.SLIDER][0];
				pos.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.SLIDER][1];
				this.countSlider.transform.localPosition = pos;
				
				this.countSlider.backgroundWidget.width = THREE_ITEM_SLIDER[0];
				this.countSlider.foregroundWidget.width = THREE_ITEM_SLIDER[1];
				
				Transform add_btn = this.countSlider.transform.FindChild("add_btn");
				Vector3 pos_btn = add_btn.localPosition;
				pos_btn.x = THREE_ITEM_SLIDER[2];
				add_btn.localPosition = pos_btn;	
				
				Transform sub_btn = this.countSlider.transform.FindChild("sub_btn");
				pos_btn = sub_btn.localPosition;
				pos_btn.x = THREE_ITEM_SLIDER[3];
				sub_btn.localPosition = pos_btn;
			}
			if(this.countInput != null){
				pos = this.countInput.transform.localPosition;
				pos.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.INPUT][0];
				pos.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.INPUT][1];
				this.countInput.transform.localPosition = pos;
			}
			
			pos = this.titleText.transform.localPosition;
			pos.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.TITLE][0];

			if(count > 3){
				pos.x += 24;
			}

			if(this.countSlider != null && this.countSlider.gameObject.activeSelf){
				pos.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.TITLE][1];
			}else{
				pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.TITLE][1];
			}

			this.titleText.transform.localPosition = pos;
			this.titleText.width = this.THREE_MORE_TITLE_WIDTH;

			if(count > 3){
				this.titleText.width -= 24;
			}
			
			pos = this.use.transform.localPosition;
			pos.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.USE][0];
			if(this.countSlider != null && this.countSlider.gameObject.activeSelf){
				pos.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.USE][1];
			}else{
				pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.USE][1];
			}
			this.use.transform.localPosition = pos;
			
			pos = this.getUse.transform.localPosition;
			pos.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][0];
			if(this.countSlider != null && this.countSlider.gameObject.activeSelf){
				pos.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
			}else{
				pos.y = ONE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
			}
			this.getUse.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Remembers the previous id so that selected() can remove its highlight.
	/// </summary>
	protected void setItemID(int id){
		this.preItemID = this.currentItemID;
		this.currentItemID = id;
	}

	/// <summary>
	/// A single-item list is never highlighted. Otherwise the previous row is unselected, when
	/// there is one, and the current row is selected.
	/// </summary>
	protected virtual void selected(){
		if(datas.Count == 1){
			return;
		}
		if(preItemID >= 0){
			setSelcet(preItemID, false);
		}
		setSelcet(currentItemID, true);
	}

	/// <summary>
	/// Owned items get the Use button, and items with a count of zero or less get the priced
	/// Buy-and-use button.
	/// </summary>
	protected void setGetAndUse(WelveLia.ItemVO itemVO){
		if(itemVO.count > 0){
			setGetAndUsehaveItem(itemVO);
		}else{
			setGetAndUseNoItem(itemVO);
		}
	}
	
	/// <summary>
	/// When the count controls are shown, the owned count becomes the upper limit for the amount.
	/// </summary>
	protected virtual void setGetAndUsehaveItem(WelveLia.ItemVO itemVO){
		this.gold.SetActive(false);
		this.getUse.gameObject.SetActive(false);
		this.use.gameObject.SetActive(true);
		
		WelveLia.ItemVO playerItemVO = ItemProxy.Instance.getPlayerItemVO(currentItemID);
		if(playerItemVO != null){
			if(isShowCountSlider(playerItemVO)){
				totalCount = playerItemVO.count;
				if(countSlider != null){
					countSlider.gameObject.SetActive(true);
					countSlider.value = currCount/(float)totalCount;
				}
				if(countInput !=  null){
					countInput.gameObject.SetActive(true);
					countInput.value = ExtraMethods.FormatWithComma(currCount);
				}
			}else{
				if(countSlider != null){
					countSlider.gameObject.SetActive(false);
				}
				if(countInput !=  null){
					countInput.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// When the count controls are shown for a purchase, the amount is capped at a fixed 100.
	/// </summary>
	protected virtual void setGetAndUseNoItem(WelveLia.ItemVO itemVO){
		if(itemVO.count <= 0){
			this.gold.SetActive(true);
			this.getUse.gameObject.SetActive(true);
			this.use.gameObject.SetActive(false);
			

			
			if(isShowCountSlider(itemVO)){
				currCount = 1;
				totalCount = 100;
				if(countSlider != null){
					countSlider.gameObject.SetActive(true);
					countSlider.value = currCount/(float)totalCount;
				}
				if(countInput !=  null){
					countInput.gameObject.SetActive(true);
					countInput.value = ExtraMethods.FormatWithComma(currCount);
				}
			}else{
				if(countSlider != null){
					countSlider.gameObject.SetActive(false);
				}
				if(countInput !=  null){
					countInput.gameObject.SetActive(false);
				}
			}
			
		}
	}

	/// <summary>
	/// Returns false for every item, so in this class the slider and input are always hidden and
	/// the amount stays at 1.
	/// </summary>
	protected bool isShowCountSlider(WelveLia.ItemVO itemVO){
		return false;
	}

	/// <summary>
	/// Linear search of datas by id. Returns null when the item is not listed.
	/// </summary>
	public WelveLia.ItemVO getItem(int id){
		foreach (WelveLiaVO item in datas) {
			WelveLia.ItemVO itemVO = item as WelveLia.ItemVO;
			if(itemVO.id == id){
				return itemVO;
			}
		}
		return null;
	}

	/// <summary>
	/// Selects the first listed item again without refreshing the UI. Callers follow it with
	/// updateUI.
	/// </summary>
	public void resetSelection(){
		if(datas.Count>0) {
			WelveLia.ItemVO itemVO = datas[0] as WelveLia.ItemVO;
			setItemID (itemVO.id);
			this.isDrag = datas.Count>3;
		}
	}
	//外部传入时参数为最新的道具
	public void ChangePlayerItem(int id, int count){
		//如果外部改变的道具id不存在需要处理的集合中则不做处理
		bool needChange = false;
		// Only ids that were originally requested in itemData.ids are handled, whether or not they
		// are currently listed.
		foreach(int itemID in itemData.ids){
			if(itemID == id){
				needChange = true;
				break;
			}
		}
		if(!needChange){
			return;
		}
		//如果改变的道具可用的状态发生改变，需要处理的话
		if(!ItemProxy.Instance.isShowGetOrUseItem(id)){
			//道具list中存在该条目
			foreach (WelveLiaVO item in datas) {
				// An item that may no longer be shown is removed and the selection returns to the
				// first item. The loop breaks right after Remove because enumerating a List after
				// changing it throws.
				WelveLia.ItemVO itemVO = item as WelveLia.ItemVO;
				if(itemVO.id == id){
					datas.Remove(item);
					this.listView.ReloadData ();
					resetSelection();
					updateUI ();
					break;
				}
			}
		}else{
			// A showable item that is not listed yet is appended from the catalogue, and the
			// selection resets to the first item.
			WelveLia.ItemVO playerItem = getItem(id);
			if(playerItem == null){
				if(ItemProxy.Instance.isShowGetOrUseItem(id)){
					datas.Add(ItemProxy.Instance.getGdsItemVO(id));
					this.listView.ReloadData();
					resetSelection();
					updateUI ();
					
				}
			}else{
				//从当前可以看见的List里更新狗按钮的信息
				List<IListItem> itemLsit = this.listView.VisibleItems;
				// A listed item only has its visible row refreshed. If it is the current item, its
				// highlight and buttons are redone without resetting the amount or the layout.
				foreach (IListItem item in itemLsit) {
					GetAndUseItem get = item as GetAndUseItem;
					if(get.ID == id){
						get.initData(playerItem, this.isDrag);
						if(this.currentItemID == id){
							WelveLia.ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO(currentItemID);
							if(itemVO==null) {
								itemVO = ItemProxy.Instance.getGdsItemVO(currentItemID);
								if(itemVO==null) return;
							}
							selected();
							setGetAndUse (itemVO);
						}
						break;
					}
				}
			}
		}
	}
}

/// <summary>
/// Connects the window to the notification system. ViewComponent is the GetAndUseItemWindow.
/// </summary>
public class GetAndUseItemWindowMediator : GKContentMediator
{
	public new const string NAME = "GetAndUseItemWindowMediator";
	
	public GetAndUseItemWindowMediator (object viewComponent) : base (NAME, viewComponent)
	{
	}
	
	public override void OnRegister ()
	{
		base.OnRegister();
	}
	
	public override void OnRemove ()
	{
		base.OnRemove();
	}
	
	protected override void OnCreate(object data)
	{
		// data must be a GetAndUseItemData, otherwise the cast throws.
		GetAndUseItemData itemData = (GetAndUseItemData)data;
		GetAndUseItemWindow.initData (itemData);
	}

	/// <summary>
	/// Maps each notification name to its handler.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>>
		{
			{ "player_item_change", ChangePlayerItem },
			{ "finishworker", FinishWork },
			//金币不足时之外关闭窗体
			{ "gold_not_enough", GoldNotEnough },
			{ "stamina_full", StaminaFull}
		};
	}
	
	/// <summary>
	/// Acts only while the window is active and the notification carries an item.
	/// </summary>
	public void ChangePlayerItem(INotification obj){
		if(this.GetAndUseItemWindow != null 
		   && GetAndUseItemWindow.gameObject.activeSelf){
			ItemNotication itemNotification = (ItemNotication)obj;
			if(itemNotification.item != null){
				GetAndUseItemWindow.ChangePlayerItem(itemNotification.item.id, itemNotification.item.count);
			}
		}

	}
	/// <summary>
	/// Closes the window when the finished worker has the same id as the window's target Worker.
	/// </summary>
	private void FinishWork(INotification obj){
		if(this.GetAndUseItemWindow != null 
		   && GetAndUseItemWindow.gameObject.activeSelf
		   && GetAndUseItemWindow.obj != null
		   && GetAndUseItemWindow.obj is WelveLia.Worker){
			WorkerNotication notification = obj as WorkerNotication;
			WelveLia.Worker worker = notification.worker as WelveLia.Worker;
			WelveLia.Worker win_obj = GetAndUseItemWindow.obj as WelveLia.Worker;
			if(worker.id == win_obj.id){
				QuickWindow.instance.Hide();
			}
		}
	}
	
	/// <summary>
	/// Any lack of gold closes the active window.
	/// </summary>
	private void GoldNotEnough(INotification obj){
		if(this.GetAndUseItemWindow != null && GetAndUseItemWindow.gameObject.activeSelf){
			QuickWindow.instance.Hide();
		}
	}

	/// <summary>
	/// Only the first requested id is checked. If it is in the stamina id range, the window closes.
	/// </summary>
	private void StaminaFull(INotification obj){
		if(this.GetAndUseItemWindow != null 
		   && GetAndUseItemWindow.gameObject.activeSelf
		   && GetAndUseItemWindow.itemData.ids != null){
			int itemID = GetAndUseItemWindow.itemData.ids[0];
			if(itemID >= ItemProxy.ID_ADD_STAMINA_10 && itemID <= ItemProxy.ID_ADD_STAMINA_500){
				QuickWindow.instance.Hide();
			}
		}
	}
	
	/// <summary>
	/// This is null if the view component is not a GetAndUseItemWindow.
	/// </summary>
	public GetAndUseItemWindow GetAndUseItemWindow
	{
		get { return ViewComponent as GetAndUseItemWindow; }
	}
}
