/*
 * Runs the event overview: a menu list of all activities, a rotating image list of activities that
 * have artwork, page dots under the images, and a countdown offer for a special purchase.
 * UpdateData is the entry point for new activities; it reloads both lists, rebuilds the dots and
 * refocuses the image list. A repeating SwitchImage advances the image every five seconds, and
 * drags resync the index. A separate one-second timer drives the offer countdown once a purchase
 * offer is found.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;
using UnityEngine;

[ContentID ("activity_content")]
[Register (typeof(ActivityNavigationMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class ActivityNavigation : GKContent
{
	public GKListView menuListView;
	public GKListView imageListView;
	public ActivityMenuItem menuItem;
	public ActivityImageItem imageItem;
	public UILabel lblTips;
	public List<ActivityVO> activity_list;
	public List<ActivityVO> image_list;
	public UILabel time;
	public UILabel lblBuy;
	public UILabel lblGold;
	public UILabel iapName;
	public UITexture iapImage;
	public UISprite empty;

	public event Action<ActivityVO> OnJumpView;

	private void Awake ()
	{
		// 菜单列表
		this.menuListView.itemForRowAtIndexPath = this.menu_ItemForRowAtIndexPath;
		this.menuListView.numOfRows = this.menu_GetTotalNum;
		this.menuListView.heightForRowAtIndexPath = this.menu_GetHeight;

		// 图片轮换列表
		this.imageListView.itemForRowAtIndexPath = this.image_ItemForRowAtIndexPath;
		this.imageListView.numOfRows = this.image_GetTotalNum;
		this.imageListView.onListViewDragBegin = this.image_HandleOnDragBegin;
		this.imageListView.onListViewDragFinished = this.image_HandleOnFinished;
		this.imageListView.onMoveFinished = this.image_OnFinished;

		this.lblTips.text = I18n.T ("activity.navigation.tips");

		timeRefreshIapList();
		// Starts immediately and repeats every five seconds; SwitchImage skips the tick while the
		// image list is inactive.
		InvokeRepeating ("SwitchImage", 0, 5);
	}

	#region 菜单列表

	private IListItem menu_ItemForRowAtIndexPath (GKListView listView, int index)
	{
		IListItem temp = listView.DequeueReusableItem (ActivityMenuItem.TypeName);
		if (temp == null) {
			temp = listView.CreateNewItem (this.menuItem) as ActivityMenuItem;
		}
		temp.Data = activity_list [index];
		return temp;
	}

	private int menu_GetTotalNum (GKListView listView)
	{
		return activity_list.Count;
	}

	private float menu_GetHeight (GKListView listView, int index)
	{
		return this.menuItem.getHeight (activity_list [index]);
	}

	#endregion

	#region 图片轮换列表

	private IListItem image_ItemForRowAtIndexPath (GKListView listView, int index)
	{
		IListItem temp = listView.DequeueReusableItem (ActivityImageItem.TypeName);
		if (temp == null) {
			temp = listView.CreateNewItem (this.imageItem) as ActivityImageItem;
		}
		temp.Data = image_list [index];
		return temp;
	}

	private int image_GetTotalNum (GKListView listView)
	{
		// Capped by imageTotal, so at most five images rotate even when more activities have
		// artwork.
		return imageTotal;
	}

	// 轮换图拖动事件
	private void image_HandleOnDragBegin ()
	{
		UpdatePoint ();
	}

	private void image_HandleOnFinished ()
	{
		// After a manual drag, rotation continues from the image the user left in focus.
		currentIndex = imageListView.FocusedItemIndex;
		UpdatePoint ();
	}

	// 轮换动画结束事件
	private void image_OnFinished ()
	{
		UpdatePoint ();
	}

	#endregion

	#region 轮播底部指示点

	public Transform pagePointsParent;
	public UISprite pagePointTemp;

	private void InitPoint ()
	{
		int currentCount = pagePointsParent.childCount;
		int totalCount = image_list.Count;
		// Dots are 28 units apart around x = 160, using integer division. For five images posStart
		// is 160 - 28 * 2 = 104, giving 104, 132, 160, 188 and 216.
		int posStart = 160 - 28 * (totalCount / 2);
		int newCount = totalCount - currentCount;
		UISprite itemtemp = null;
		if (newCount > 0) {
			// Only the missing dots are created. Each is named by its index so UpdatePoint and the
			// removal loop can find it by name.
			for (int i = currentCount; i < totalCount; i++) {
				itemtemp = GameObject.Instantiate (pagePointTemp) as UISprite;
				itemtemp.transform.parent = pagePointsParent;
				itemtemp.transform.Reset ();
				itemtemp.gameObject.name = i.ToString ();
				itemtemp.gameObject.SetActive (true);
				itemtemp.transform.localPosition = new Vector3 (posStart, 0, 0);
				posStart += 28;
			}
		} else if (newCount < 0) {
			// Surplus dots are removed from the highest index down to the new count.
			for (int i = currentCount - 1; i >= totalCount; i--) {
				Transform pTran = this.pagePointsParent.transform.FindChild (i.ToString ());
				if (null != pTran) {
					GameObject.Destroy (pTran.gameObject);
				}
			}
		}
		if (totalCount < 2) {
			pagePointsParent.gameObject.SetActive (false);
		}
	}

	private void UpdatePoint ()
	{
		for (int i = 0; i < image_list.Count; i++) {
			if (currentIndex == i) {
				pagePointsParent.FindChild (currentIndex.ToString ()).GetComponent<UISprite> ().spriteName = "common_lighton";
			} else {
				pagePointsParent.FindChild (i.ToString ()).GetComponent<UISprite> ().spriteName = "common_lightoff";
			}
		}
	}

	#endregion

	public void UpdateData (List<ActivityVO> list)
	{
		activity_list = list;
		menuListView.ReloadData ();
		empty.gameObject.SetActive (this.activity_list.Count <= 0);
		image_list = GetImageList ();
		imageListView.ReloadData ();
		imageListView.Focus (currentIndex, 0.5f);
		// InitPoint must run before UpdatePoint, which looks up each dot by its index name and
		// would find none for newly added images.
		InitPoint ();
		UpdatePoint ();
	}

	private int currentIndex = 0;

	public List<ActivityVO> GetImageList ()
	{
		List<ActivityVO> image_list = new List<ActivityVO> ();
		foreach (var vo in activity_list) {
			if (!string.IsNullOrEmpty (vo.asset_name)) {
				image_list.Add (vo);
			}
		}
		// Images are ordered by ascending start_time.
		image_list.Sort ((x, y) => {
			return x.start_time - y.start_time;
		});
		return image_list;
	}

	#region 跳转事件

	public void JumpViewFromMenu (ActivityVO vo)
	{
		if (OnJumpView != null) {
			OnJumpView (vo);
		}
	}

	public void JumpViewFromImage (ActivityVO vo)
	{
		menuListView.ReloadData ();
		if (OnJumpView != null) {
			OnJumpView (vo);
		}
	}

	#endregion

	public int imageTotal {
		get{ return image_list.Count > 5 ? 5 : image_list.Count; }
	}

	#region 跳转充值

	public void OnClickIAP ()
	{
		GKFrameManager.Instance.Show ("paymentDialog", "iapview", null, "popbigwindow");
	}

	private void timeRefreshIapList ()
	{
		NetProxy.Instance.OnIapList (delegate() {
			// Unity's overloaded equality reports a destroyed component as null, so the callback
			// stops if the view is gone before the purchase list arrives.
			if (null == this) {
				return;
			}
			IapVO vo = PaymentProxy.Instance.getFirstSpecialIapVO ();
			if (vo != null) {
				UpdateTime ();
				// Cancelling first keeps a single one-second UpdateTime repetition running when
				// the list refreshes.
				if (IsInvoking ("UpdateTime")) {
					this.CancelInvoke ("UpdateTime");
				}
				this.InvokeRepeating ("UpdateTime", 0f, 1f);
				lblBuy.text = I18n.T ("common.buy");
				iapName.text = vo.Name;
				lblGold.text = PaymentProxy.Instance.localizedPriceString (PaymentProxy.Instance.getPrefabProductID (vo));
				PaymentProxy.Instance.setMiddleAssetBundleTexture (this, iapImage, vo.IapGDS.IAP_PIC_P);

			}

		});
	}

	private void UpdateTime ()
	{
		int timeStamp = Utils.getToNextHourSeconds ();
		time.text = Formatter.FormatTime (timeStamp, false);
		// When the countdown to the next hour reaches zero, the purchase offer is reloaded a
		// second later.
		if (timeStamp <= 0) {
			Invoke ("timeRefreshIapList", 1f);
		}
		
	}

	#endregion

	private void SwitchImage ()
	{
		if (!imageListView.gameObject.activeInHierarchy) {
			return;
		}
		if (image_list != null && image_list.Count > 0) {
			currentIndex++;
			// Wraps within imageTotal; with three images the index runs 0, 1, 2, 0.
			if (currentIndex > imageTotal - 1) {
				currentIndex = 0;
			}
			UpdateFocus (false);
			UpdatePoint ();
		}
	}

	private void UpdateFocus (bool instant = false)
	{
		imageListView.Focus (currentIndex, 0.5f, instant);
	}
}
