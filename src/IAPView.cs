/*
 * Main store screen. initData reads PaymentProxy.Instance.iapList and groups adjacent offers by
 * IAP_TYPE. It splits each group into pages: one offer per special page, two per advance page, six
 * per normal page. These pages feed a paged list view as IAPItem cells. Page dots are laid out to
 * match the page count, and the focused dot is lit after each move. A repeating one-second invoke
 * recomputes the shared countdown and pushes it to visible cells. Buy and detail clicks arrive
 * from IAPItem through SendMessageUpwards.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using UnityEngine.Purchasing;


[ContentID("iapview")]
[RegisterAttribute(typeof(IAPViewMediator))]
[RequireComponent (typeof (__RegisterMediator))]
public class IAPView : BaseListView
{
	
	/// <summary>
	/// Static so that IAPItem and IAPRewardView read the same seconds-remaining value.
	/// </summary>
	public static int refreshIapTime = 10;

    public UIToggle SendServerRequest_debug;
	
	public UISprite pagePointTemp;
	
	public Transform pagePointsParent;
	
	public GameObject leftArrow;
	
	public GameObject rightArrow;
	
	private List<IAPItemData> itemDataList = new List<IAPItemData>();

	/// <summary>
	/// IDs of the offers shown; IAPViewMediator compares it with iapList to decide whether to
	/// rebuild.
	/// </summary>
	public List<int> preIDList = new List<int>();

	/// <summary>
	/// Index of the currently lit dot; -1 means no dot is lit yet.
	/// </summary>
	private int currentIndex = -1;	

	private float pagePointCenterX;
	
	private float pagePointY;
	
	/// <summary>
	/// Set by changePage and cleared by setPageUI, so no new move starts while one is running.
	/// </summary>
	private bool isPageMoving = false;
	
	private const int MOVE_TYPE_LEFT = 0;
	
	private const int MOVE_TYPE_RIGHT = 1;
	
	private const int MOVE_TYPE_DIRECT = 2;
	
	private const int MOVE_TYPE_DRAG = 3;
	
	private object lockObject = new object ();

	private UIPanel pagePointsPanel;

	public void Awake ()
	{
		base.Awake ();

		isFocusItem = true;
		// Hooking drag begin and end keeps the arrows and dots in step with swipes.
		this.listView.onListViewDragBegin = this.onDragBegin;
		this.listView.onListViewDragFinished = this.setPageUI;
				
		this.pagePointTemp.gameObject.SetActive (false);
		// The hidden template's position becomes the centre of the dot row.
		this.pagePointCenterX = this.pagePointTemp.transform.localPosition.x;
		this.pagePointY = this.pagePointTemp.transform.localPosition.y;

		this.pagePointsPanel = this.pagePointsParent.GetComponent<UIPanel> ();	
	}

	public void initData() {
		this.window.ChangeMaskClickEvent(false);
		initUI();
		Dictionary<int, List<WelveLia.IapVO>> itemDataDic = new Dictionary<int, List<WelveLia.IapVO>>();
		List<WelveLia.IapVO> iapVOList = PaymentProxy.Instance.iapList;
        
        int preIAPTYPE = -888;
		List<WelveLia.IapVO> temp = null;
		foreach (WelveLia.IapVO itemVO in iapVOList) {
			// Offers with IAP_TYPE 6 or 7 are skipped entirely and are not recorded in preIDList.
			if (itemVO.IapGDS.IAP_TYPE == 6 || itemVO.IapGDS.IAP_TYPE == 7) {
				continue;
			}

			preIDList.Add(itemVO.Id);

			// A new group starts whenever the type differs from the previous offer's. Offers of
			// one type must therefore be adjacent; a type that reappears later makes
			// Dictionary.Add throw ArgumentException.
			if (preIAPTYPE != itemVO.IapGDS.IAP_TYPE) 
			{
				if (null != temp) 
				{					
					itemDataDic.Add(preIAPTYPE, temp);
				}
				temp = new List<WelveLia.IapVO>();
				preIAPTYPE = itemVO.IapGDS.IAP_TYPE;
			}
			temp.Add (itemVO);
		}
		
		// Closes the last run, which the loop never reaches a type change for.
		if (temp != null && temp.Count > 0)
		{
			itemDataDic.Add(preIAPTYPE, temp);
		}
		
		IAPItemData tempItemData;
		foreach (int type in itemDataDic.Keys)
		{
			List<WelveLia.IapVO> tempList = itemDataDic[type];
			switch ((IAPTypeConstants)type)
			{
			case IAPTypeConstants.FIRST:
			case IAPTypeConstants.SPECIAL:
			case IAPTypeConstants.TEMPORARY:
				foreach (WelveLia.IapVO tempConvertVO in tempList)
				{
					List<WelveLia.IapVO> tempConvertList = new List<WelveLia.IapVO> ();
					tempConvertList.Add(tempConvertVO);					
					itemDataList.Add(new IAPItemData(type, tempConvertList));
				}
				break;
			case IAPTypeConstants.ADVANCE:
				// With five advance offers, this gives the pages [0,1], [2,3] and [4].
				for (int i = 0; i < tempList.Count; i += 2)
				{
					List<WelveLia.IapVO> tempConvertList = new List<WelveLia.IapVO> ();
					for (int j = 0; j < 2; j++)
					{
						if (i + j < tempList.Count)
							tempConvertList.Add(tempList[i + j]);
						else break;
					}
					tempItemData = new IAPItemData(type, tempConvertList);
					itemDataList.Add(tempItemData);
				}
				break;
			default:
				// With fourteen normal offers, this gives pages of 6, 6 and 2.
				for (int i = 0; i < tempList.Count; i += 6)
				{
					List<WelveLia.IapVO> tempConvertList = new List<WelveLia.IapVO> ();
					for (int j = 0; j < 6; j++)
					{
						if (i + j < tempList.Count)
							tempConvertList.Add(tempList[i + j]);
						else break;
					}
					itemDataList.Add(new IAPItemData(type, tempConvertList));
				}
				break;
			}
		}
		// Dots must exist and be named before setPageUI looks them up by index.
		initPagePoints();			
		setPageUI();
		
		if (!IsInvoking("refreshToNextHourTime"))
		{
			InvokeRepeating("refreshToNextHourTime", 0.0f, 1.0f);
		}
		
		this.listView.ReloadData();
	}

	public override ViewListItem ItemForRowAtIndexPath (GKListView listView,int index)
	{
		IAPItem itemListView = (IAPItem)base.ItemForRowAtIndexPath (listView, index);

		// The ribbon panels get a depth one above the page-dot panel.
		itemListView.initData(itemDataList[index], this.pagePointsPanel.depth + 1);

        return itemListView;
	}
	
	protected override int GetTotalNum (GKListView listView)
	{
		if (this.itemDataList == null) {
			return 0;
		}
		return this.itemDataList.Count;
	}

	public override void clearData ()
	{
		base.clearData ();
		itemDataList.Clear ();
		preIDList.Clear();
		// Stops the countdown; initData starts it again.
		CancelInvoke ();
	}
	
	public void OnClickPaymentBuy (WelveLia.IapVO iapVO) 
	{
        string productid = PaymentProxy.Instance.getPrefabProductID(iapVO);
        PaymentProxy.Instance.BuyProductID(productid, iapVO.Id);
    }
	
	public void OnClickPaymentMore (WelveLia.IapVO iapVO)
	{
		GKFrameManager.Instance.Show ("iaprewardview_dialog", "iaprewardview_content", iapVO, "bigtransformwindow");
	}

	public void OnClickLeftArrow ()
	{
		changePage (MOVE_TYPE_LEFT);
	}
	
	public void OnClickRightArrow ()
	{
		changePage (MOVE_TYPE_RIGHT);
	}
	
	public void OnClickPagePoint (GameObject go)
	{
	}
	
	private void onDragBegin ()
	{
		changePage (MOVE_TYPE_DRAG);
	}
	
	/// <summary>
	/// Computes the target page. Left clamps at 0 and right clamps at the last page; drag goes to
	/// the current page plus one without a clamp; direct parses the dot's name. If the target
	/// equals the current page, for example left on page 0, it returns without setting
	/// isPageMoving.
	/// </summary>
	private void changePage (int type, GameObject go = null)
	{
		lock (lockObject) {
			if (isPageMoving) {
				return;
			}
			
			int indexMovingTo = 0;
			int currentIndex = listView.FocusedItemIndex;
			
			if (type == MOVE_TYPE_LEFT) {
				indexMovingTo = currentIndex - 1;
				if (indexMovingTo < 0) {
					indexMovingTo = 0;
				}
			} else if (type == MOVE_TYPE_RIGHT) {
				indexMovingTo = currentIndex;
				int itemCount = itemDataList.Count;
				indexMovingTo += 1;
				if (indexMovingTo > itemCount - 1) {
					indexMovingTo = itemCount - 1;
				}
			} else if (type == MOVE_TYPE_DIRECT) {
				indexMovingTo = Convert.ToInt32 (go.name);					
			} else if (type == MOVE_TYPE_DRAG) {
				indexMovingTo = currentIndex + 1;
			}
			if (indexMovingTo == currentIndex) {
				return;
			}
			isPageMoving = true;
			// A direct move jumps at once and updates the dots. A drag only hides the arrows,
			// because onListViewDragFinished calls setPageUI. Arrow moves animate over 0.5
			// seconds.
			if (type == MOVE_TYPE_DIRECT) {
				listView.Focus (indexMovingTo, 0, true);
				setPageUI ();
			} else if (type == MOVE_TYPE_DRAG) {
				hideArrows ();
			} else {
				listView.Focus (indexMovingTo, 0.5f, false);
				hideArrows ();
			}
		}
	}
	
	/// <summary>
	/// Dims the previously lit dot and lights the focused one. It finds both by their index names,
	/// which initPagePoints assigns.
	/// </summary>
	private void setPageUI ()
	{
		int currentIndex = listView.FocusedItemIndex;
		setArrows (currentIndex);
		isPageMoving = false;
		
		// Setting Bubble Icon
		if (this.currentIndex >= 0) {
			pagePointsParent.FindChild (this.currentIndex.ToString ()).
				GetComponent<UISprite> ().spriteName = "common_lightoff";
		}			
		pagePointsParent.FindChild (currentIndex.ToString ()).
			GetComponent<UISprite> ().spriteName = "common_lighton";
		
		this.currentIndex = currentIndex;
	}
	
	private void hideArrows ()
	{
		leftArrow.SetActive (false);
		rightArrow.SetActive (false);
	}
	
	private void setArrows (int index)
	{
		leftArrow.SetActive (false);
		rightArrow.SetActive (false);
	}
	
	/// <summary>
	/// Centres count dots 38 units apart. With three dots and centre x 0, the start is 0 - 2/2*38 =
	/// -38, giving -38, 0 and 38. Existing children are reused, missing ones are cloned and named
	/// by index, and extras past count are destroyed. With zero pages nothing changes.
	/// </summary>
	private void initPagePoints ()
	{
		int finalLength = pagePointsParent.childCount;
		
		int count = itemDataList.Count;
		if (count > 0) {
			int interval = 38;
			float itemX = pagePointCenterX - (count - 1) * 1.0f / 2 * interval;
			
			for (int i = 0; i < count; i++) {
				UISprite point = null;
				if (i < finalLength) {
					point = pagePointsParent.GetChild (i).GetComponent<UISprite> ();
				} else {
					point = Instantiate (pagePointTemp);
					point.transform.parent = pagePointsParent;
					ExtraMethods.Reset (point.transform);
					point.name = i.ToString ();
				}
				
				point.gameObject.SetActive (true);
				point.transform.localPosition = new Vector3 (itemX, pagePointY, 0);
				itemX += interval;
			}
			
			if (count < finalLength) {
				for (int i = count; i < finalLength; i++) {
					Transform extraPoint = pagePointsParent.FindChild (i.ToString ());
					if (extraPoint != null) {
						Destroy (extraPoint.gameObject);
					}
				}
			}
		}
	}
	
	protected void refreshToNextHourTime ()
	{
		// When one second or less remains, a reload of the offer list is scheduled 1.5 seconds
		// later, just after the hour turns.
		refreshIapTime = Utils.getToNextHourSeconds ();
		if (refreshIapTime <= 1) {
			// Time bug fix, for iap list last too long to get data from sever
			Invoke ("timeRefreshIapList", 1.5f);
		}
        var visiableItems = this.listView.VisibleItems;
		foreach (var item in visiableItems) {
			// The cast assumes every visible item is an IAPItem.
			var iapItem = (IAPItem)item;
			iapItem.refreshToNextHourTime ();
		}
	}
	
	protected void timeRefreshIapList ()
	{
		PaymentProxy.Instance.InitIAPForUI ();
	}
}
