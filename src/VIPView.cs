/*
 * Shows a paged list of VIP levels, each page comparing one level's privileges with the next, plus
 * the player's VIP progress, login rewards and active-VIP timer. VIPView feeds its list view from
 * a levels table built in initData and fills each VIPItem through setItem. VIPItem builds one
 * VIPPrivilegeItem row per privilege by cloning a hidden template. It reports drag starts upward,
 * and VIPView turns these into horizontal swipes between pages in Update. The list reports no
 * pages until initData has built the levels table.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// One page of the VIP list; initData can run again on the same instance, so it clears its rows and
/// resets its scroll state each time.
/// </summary>
public class VIPItem : ViewListItem 
{
    public static string TypeName = "VIPItem";
	public UILabel currLevel;
	public UILabel nextLevel;
	public UIDragScrollView dragView;
	public UIGrid grid;
	public VIPPrivilegeItem tempItem;
	public UIScrollView scrollView;
	public GKListViewShadow shadow;
	
	/// <summary>
	/// A one-element array, so addItem can advance the shared counter in place; index[0] is both
	/// the next row's name and the number of rows added.
	/// </summary>
	private int[] index;
	private float resPanelY;
	/// <summary>
	/// Rises with index[0] on every added row and feeds GetBottomItemHeight.
	/// </summary>
	private int count;
	
	public override string Type{
		get{ return TypeName;}
	}
	
	public override void initUI ()
	{
		index = new int[1];
		tempItem.valueNew.text = SELSAVIO.I18N.I18n.T("common.new");
		// The template stays inactive and is only cloned, so it never appears as a row itself.
		tempItem.gameObject.SetActive (false);
		// The scroll panel's starting y is recorded once so initData can put the panel back there
		// on every refill.
		resPanelY = dragView.transform.parent.localPosition.y;

        this.transform.Reset();
		
		// The shadow reads the list's extent through these callbacks; top and bottom both report
		// the drag view's own y.
		shadow.GetTopItemY = GetTopItemY;
		shadow.GetBottomItemY = GetBottomItemY;
		shadow.GetBottomItemHeight = GetBottomItemHeight;
	}
	
	public void initData(int currLevel, int nextLevel){
		// DestroyImmediate removes the child at once, so childCount drops on each pass;
		// Object.Destroy waits until the end of the frame, and this loop would never end.
		while(this.grid.transform.childCount > 0){
			Object.DestroyImmediate(this.grid.transform.GetChild (0).gameObject);
		}
		string VIP = SELSAVIO.I18N.I18n.T("common.vip");
		this.currLevel.text = VIP + " " + currLevel;
		this.nextLevel.text = VIP + " " + nextLevel;
		List<VIPServiceGDS> vipLevels = GDSManager.Instance.vipServiceGDS;
		// Find returns null when the table has no row for a level, and the field reads below then
		// throw a NullReferenceException.
		VIPServiceGDS currLevelVIP = vipLevels.Find(v=>v.VIP_LV == currLevel);
		VIPServiceGDS nextLevelVIP = vipLevels.Find(v=>v.VIP_LV == nextLevel);
		index [0] = 0;
		count = 0;
		// Privileges are added from 11 down to 1; a privilege that is new at the next level is
		// renamed to "0" in addItem, ahead of rows added earlier.
		addItem (currLevelVIP.VIP_PRIVILEGE_11, currLevelVIP.VIP_PRIVILEGE_NUM_11, nextLevelVIP.VIP_PRIVILEGE_11, nextLevelVIP.VIP_PRIVILEGE_NUM_11, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_10, currLevelVIP.VIP_PRIVILEGE_NUM_10, nextLevelVIP.VIP_PRIVILEGE_10, nextLevelVIP.VIP_PRIVILEGE_NUM_10, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_9, currLevelVIP.VIP_PRIVILEGE_NUM_9, nextLevelVIP.VIP_PRIVILEGE_9, nextLevelVIP.VIP_PRIVILEGE_NUM_9, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_8, currLevelVIP.VIP_PRIVILEGE_NUM_8, nextLevelVIP.VIP_PRIVILEGE_8, nextLevelVIP.VIP_PRIVILEGE_NUM_8, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_7, currLevelVIP.VIP_PRIVILEGE_NUM_7, nextLevelVIP.VIP_PRIVILEGE_7, nextLevelVIP.VIP_PRIVILEGE_NUM_7, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_6, currLevelVIP.VIP_PRIVILEGE_NUM_6, nextLevelVIP.VIP_PRIVILEGE_6, nextLevelVIP.VIP_PRIVILEGE_NUM_6, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_5, currLevelVIP.VIP_PRIVILEGE_NUM_5, nextLevelVIP.VIP_PRIVILEGE_5, nextLevelVIP.VIP_PRIVILEGE_NUM_5, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_4, currLevelVIP.VIP_PRIVILEGE_NUM_4, nextLevelVIP.VIP_PRIVILEGE_4, nextLevelVIP.VIP_PRIVILEGE_NUM_4, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_3, currLevelVIP.VIP_PRIVILEGE_NUM_3, nextLevelVIP.VIP_PRIVILEGE_3, nextLevelVIP.VIP_PRIVILEGE_NUM_3, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_2, currLevelVIP.VIP_PRIVILEGE_NUM_2, nextLevelVIP.VIP_PRIVILEGE_2, nextLevelVIP.VIP_PRIVILEGE_NUM_2, index);
		addItem (currLevelVIP.VIP_PRIVILEGE_1, currLevelVIP.VIP_PRIVILEGE_NUM_1, nextLevelVIP.VIP_PRIVILEGE_1, nextLevelVIP.VIP_PRIVILEGE_NUM_1, index);

		BoxCollider bc = this.dragView.GetComponent<BoxCollider>();
		Vector3 size = bc.size;
		// The drag collider covers all rows but is never under 330 units: with a cell height of
		// 60, 7 rows give 420, and 4 rows give 240, which is raised to 330.
		size.y = Mathf.Max(330f, grid.cellHeight * index [0]);
		bc.size = size;
		Vector3 center = bc.center;
		// A center at minus half the height makes the collider extend downward from its pivot by
		// its full height.
		center.y = size.y * -0.5f;
		bc.center = center;
		Vector3 resPanelPos = dragView.transform.parent.localPosition;
		// Putting the panel back at its recorded y and zeroing clipOffset scrolls the new level
		// pair back to the top.
		resPanelPos.y = resPanelY;
		dragView.transform.parent.localPosition = resPanelPos;
		UIPanel panel = dragView.transform.parent.GetComponent<UIPanel>();
		panel.clipOffset = Vector2.zero;
		this.grid.Reposition();
        scrollView.onDragStarted = onDragStarted;
	}

    private void onDragStarted()
    {
        // Reaches VIPView.VIPItemDragStarted on this object or a parent, where swipe tracking
        // starts.
        SendMessageUpwards("VIPItemDragStarted");
    }

	private float GetTopItemY(){
        return dragView.transform.localPosition.y;
    }
	
	private float GetBottomItemY(){
        return dragView.transform.localPosition.y;
    }
	
	private float GetBottomItemHeight(){
		return grid.cellHeight * count;
    }
	
	private void addItem(int currID, int currNum, int nextID, int nextNum, int[] index){
		// A row is made only if the next level has this privilege with a non-zero amount; amounts
		// are compared as absolute values.
		if (nextID != 0 && nextNum != 0) {
			int currNumber = Mathf.Abs(currNum);
			int nextNumber = Mathf.Abs(nextNum);
			VIPPrivilegeItem item = Object.Instantiate (this.tempItem) as VIPPrivilegeItem;
			item.gameObject.SetActive (true);
			// valid means the current level already has this privilege; otherwise the row is
			// marked as new.
			bool valid = currID != 0 && currNumber != 0;
			if (valid) {
				item.gameObject.name = index [0].ToString ();
			} else {
				// Existing rows are renamed one higher, starting from the highest name, so a child
				// just renamed is never found again by the next lookup; rows 0, 1, 2 become 1, 2,
				// 3 and the new row takes "0".
				for (int i = index [0] - 1; i >= 0; i--) {
					Transform child = this.grid.transform.FindChild (i.ToString ());
					if (child != null) {
						child.gameObject.name = (i + 1).ToString();
					}
				}
				item.gameObject.name = "0";
			}
			this.grid.AddChild (item.transform);
			count++;
            item.transform.Reset();
			// Icon and label follow the next level's property; if no texture exists for the
			// lowercased enum name, the resource-income icon is used.
			PropertyConstants nextPropertyType = PropertyProxy.Instance.GetProperyEnum (nextID);
			Texture2D tex = Resources.Load<Texture2D>("Textures/Bonus/effect." + nextPropertyType.ToString().ToLower());
			if(tex == null)
				tex = Resources.Load<Texture2D>("Textures/Bonus/effect.resource_income");
			item.icon.mainTexture = tex; 

			item.lblName.text = Utils.getPropertyName (nextPropertyType);
			// Free-speed values are formatted as time with the building free time added, e.g. 60 becomes
			// FormatTime1(360).
			item.currNumber.text = nextPropertyType == PropertyConstants.BUILDING_FREESPEED ?
            Formatter.FormatTime1 (ItemProxy.BUILDING_FREE_TIME + currNumber, false) : currNumber.FormatWithComma ();
			// Even privilege ids are shown as percentages and odd ids with no unit; both columns
			// share this unit.
			item.currUnit.text = (nextID % 2 == 0) ? "%" : string.Empty;
			item.nextNumber.text = nextPropertyType == PropertyConstants.BUILDING_FREESPEED ?
					Formatter.FormatTime1 (ItemProxy.BUILDING_FREE_TIME + nextNumber, false) : nextNumber.FormatWithComma ();
			item.nextUnit.text = item.currUnit.text;
			if (valid) {
				// The up arrow shows only for a strict increase, e.g. 10 to 15, not 15 to 15.
				item.valueUp.SetActive (nextNumber > currNumber);
				item.valueNew.gameObject.SetActive (false);
			} else {
				item.valueUp.SetActive(false);
				item.valueNew.gameObject.SetActive(true);
			}
			// Advanced after the row is set up, so the next row's name and the collider height
			// both count this row.
			index [0]++;
		}
	}
	
	public void setItemPanelDepth(int depth){
		// setItem draws rows one depth above the list panel, with the level labels' panel at the
		// list's own depth.
		this.dragView.transform.parent.GetComponent<UIPanel>().depth = depth;
	}
	
	public void setLevelsPanelDepth(int depth){
		this.currLevel.transform.parent.GetComponent<UIPanel>().depth = depth;
	}
}

/// <summary>
/// Widget references for one privilege row; addItem fills these on each clone of the template.
/// </summary>
public class VIPPrivilegeItem : MonoBehaviour
{
	public UITexture icon;
	public UILabel lblName;
	public UILabel currNumber;
	public UILabel currUnit;
	public UILabel nextNumber;
	public UILabel nextUnit;
	public GameObject valueUp;
	public UILabel valueNew;
}

/// <summary>
/// VIPViewMediator calls clearData and then initData; the list view pulls pages through GetTotalNum
/// and ItemForRowAtIndexPath.
/// </summary>
[ContentID("vipview_content")]
[Register(typeof(VIPViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class VIPView : BaseListView
{
	public UITexture playerIcon;
	public UILabel vipLevel;
	public UILabel loginToday;
	public UILabel loginTodayPoints;
	public UILabel loginTomorrow;
	public UILabel loginTomorrowPoints;
	public UIProgressBar percent;
	public UILabel percentText;
	public UILabel remainTime;
	public UILabel activeVIPText;
	public UIButton activeVIPBtn;
    public GameObject activeAnimation;

    public UILabel activedText;

	public UIPanel listPanel;

	public UIButton helpButton;
    public UIHelpContent helpContent;
    public UISprite frame;
	
	/// <summary>
	/// One row per page: [page, 0] is the current level and [page, 1] is the next.
	/// </summary>
	private int[,] levels;
	private int vipCount;
	
	/// <summary>
	/// Vector2.zero means no drag is being tracked; VIPItemDragStarted sets the start point and
	/// resetTouch clears it.
	/// </summary>
	private Vector2 touchfirst = Vector2.zero;
	private int touchDownTime;

    public void Awake()
    {
        base.Awake();
		isFocusItem = true;
        
        loginToday.text = SELSAVIO.I18N.I18n.T("common.logintoday");
		loginTomorrow.text = SELSAVIO.I18N.I18n.T("common.logintomorrow");
		activeVIPText.text = SELSAVIO.I18N.I18n.T("common.activevip");

        activedText.text = SELSAVIO.I18N.I18n.T("common.actived");

        // Runs after the labels are set, so the help panel is created once per view instance.
        InitHelpContent();
    }

	public void initData () {
        this.initUI();
		
		helpButton.gameObject.SetActive (true);
		// One page for each step between consecutive table rows: 11 rows give vipCount 10, with
		// pages from level 1→2 to 10→11.
		vipCount = GDSManager.Instance.vipServiceGDS.Count - 1;
		playerIcon.mainTexture = PlayerProxy.Instance.loadIcoTexture(PlayerProxy.Instance.Avatar);
		// The reward row is the one whose [CWLOGIN, CWLOGIN_END) range holds the continuous-login
		// day count, and tomorrow's uses that count plus 1; if no row matches, Find returns null
		// and reading REWARD throws.
		VIPLoginPointGDS currDay = GDSManager.Instance.vipLoginPointGDS.Find(v=>v.CWLOGIN <= PlayerProxy.Instance.playerVO.vip_continu_day 
				&& v.CWLOGIN_END > PlayerProxy.Instance.playerVO.vip_continu_day);
		VIPLoginPointGDS nextDay = GDSManager.Instance.vipLoginPointGDS.Find(v=>v.CWLOGIN <= PlayerProxy.Instance.playerVO.vip_continu_day + 1 
				&& v.CWLOGIN_END > PlayerProxy.Instance.playerVO.vip_continu_day + 1);
		loginTodayPoints.text = SELSAVIO.I18N.I18n.T("common.alreadygot") + ": " + currDay.REWARD.FormatWithComma();
		loginTomorrowPoints.text = SELSAVIO.I18N.I18n.T("common.wouldget") + ": " + nextDay.REWARD.FormatWithComma();
        
        // updateVIPConfig already focuses the current level, but the list is reloaded only below,
        // so setVipLevelView runs again after ReloadData.
        this.updateVIPConfig();
		this.updateVIPWorker();

        // Ticks once a second from now on; clearData cancels it, so clearData must come before
        // each initData or the ticks stack.
        this.InvokeRepeating("refreshActiveTime", 0, 1f);

		// Built only when missing; clearData nulls it so the next initData rebuilds it from the
		// current table size.
		if (levels == null) {
			levels = new int[vipCount, 2];
			for(int i = 0; i < vipCount; i ++){	
				levels[i, 0] = i + 1;
				levels[i, 1] = i + 2;
			}
		}
		// Must follow the levels build, because GetTotalNum reports 0 pages while levels is null.
		this.listView.ReloadData();
		this.setVipLevelView ();
    }
	
	public void InitHelpContent()
    {
        // Replaces the prefab reference with a live copy parented to this view; every later use
        // goes to the copy.
        this.helpContent = Object.Instantiate(this.helpContent) as UIHelpContent;
        this.helpContent.transform.parent = this.transform;
        this.helpContent.transform.Reset();
        this.helpContent.transform.localPosition = new Vector3(300, -190, 0);
        this.helpContent.Hide();

        // Closing the help hides it and brings back the help button that onClickHelp hid.
        this.helpContent.SetAttr(SELSAVIO.I18N.I18n.T("common.vip"), SELSAVIO.I18N.I18n.T("content.vip_help"), () =>
        {
            helpButton.gameObject.SetActive(true);
            this.helpContent.Hide();
        }, false);
    }

    public override void clearData()
    {
        base.clearData();

        if (levels != null)
        {
            levels = null;
        }

        // Stops every Invoke on this component, both the refreshActiveTime ticks and any pending
        // resetTouch.
        this.CancelInvoke();
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // The base call supplies the cell for this index, and setItem refills it each time it is
        // requested.
        VIPItem item = (VIPItem)base.ItemForRowAtIndexPath(listView, index);
        setItem(item, index);
        return item;
    }

    protected override int GetTotalNum(GKListView listView)
    {
        if (levels == null)
        {
            return 0;
        }
        return vipCount;
    }
	
	public void onClickActiveVIP(){
		QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getActiveVIPItemData());
	}
	
	public void onClickHelp(){
        helpButton.gameObject.SetActive(false);
        this.helpContent.Show();
	}

	public void onClickAddVIP(){
		QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddVIPPointItemData());
	}
	
	private void Update(){		
		// The swipe check runs only while a drag started on a VIPItem is being tracked.
		if(touchfirst != Vector2.zero){
			if(Input.GetMouseButton(0)){
				float xOffset = Input.mousePosition.x - touchfirst.x;
				float yOffset = Input.mousePosition.y - touchfirst.y;
				// A swipe needs more than 100 pixels horizontally and more than twice the vertical
				// movement: dx = -150, dy = 40 passes (150 > 100, 150 > 80) and moves to the next
				// page, while dx > 0 moves back, within 0 to vipCount - 1.
				if(Mathf.Abs(xOffset) > 100 && Mathf.Abs(xOffset) > Mathf.Abs(yOffset) * 2){
					if(xOffset > 0 && this.listView.FocusedItemIndex > 0){
						this.listView.Focus(this.listView.FocusedItemIndex - 1);
					}else if(xOffset < 0 && this.listView.FocusedItemIndex < this.vipCount - 1){
						this.listView.Focus(this.listView.FocusedItemIndex + 1);
					}
                    // Tracking ends 0.32 seconds after a swipe is recognised.
                    this.Invoke("resetTouch", 0.32f);
				}
			}
			// Tracking also ends on mouse release, or once Settings.ServerTime is more than 3 past
			// the drag start.
			if(Input.GetMouseButtonUp(0) || Settings.ServerTime - touchDownTime > 3){
                resetTouch();
			}
		}
	}
	
	private void setItem(VIPItem item, int index){
		// The page index selects its level pair, e.g. page 2 shows level 3 against level 4.
		item.initData(levels[index, 0], levels[index, 1]);
		item.setItemPanelDepth(this.listPanel.depth + 1);
		item.setLevelsPanelDepth(this.listPanel.depth);
	}

    public void updateVIPWorker()
    {
		// With VIP active the animation and countdown show and the activate prompt hides,
		// otherwise the reverse; refreshActiveTime writes the countdown only while it is visible.
		if(VIPProxy.Instance.isVipActive ())
		{
            activeAnimation.SetActive(true);
            remainTime.gameObject.SetActive(true);
			activeVIPText.gameObject.SetActive(false);
		}
		else
		{
            activeAnimation.SetActive(false);
            remainTime.gameObject.SetActive(false);
			activeVIPText.gameObject.SetActive(true);
		}
    }
	
    public void updateVIPConfig()
    {
        vipLevel.text = PlayerProxy.Instance.VIP + "\nVIP";
	
        VIPServiceGDS info = GDSManager.Instance.vipServiceGDS.Find(v=>v.VIP_LV == PlayerProxy.Instance.VIP);
        int currPoint = PlayerProxy.Instance.playerVO.vip_exp;
        int upVipLevelPoint = info.VIPLVUP_COUNT_END;
        // Progress is vip_exp over this level's VIPLVUP_COUNT_END, so 1500 of 3000 gives 0.5.
        float currVipPercent = (float)currPoint / (float)upVipLevelPoint;
        percent.value = currVipPercent;
        percentText.text = currPoint.FormatWithComma() + "/" + upVipLevelPoint.FormatWithComma();
        setVipLevelView();
    }

    protected void refreshActiveTime()
    {
        // Skips the update while the countdown is hidden or there is no VIP worker.
        if (remainTime.gameObject.activeSelf)
        {
            WelveLia.Worker vipWorker = VIPProxy.Instance.VipWorker;
            if (vipWorker != null)
            {
                remainTime.text = Formatter.FormatTime(vipWorker.Lefttime);
            }
        }
    }
	
	protected void VIPItemDragStarted(){
		// Only the first drag start is kept until resetTouch, so later drags in the same gesture
		// do not move the origin.
		if(touchfirst == Vector2.zero){
			touchfirst = Input.mousePosition;
			touchDownTime = Settings.ServerTime;
		}
	}
	
	protected void resetTouch(){
		touchfirst = Vector2.zero;
	}
	
	private void setVipLevelView(){
		// The page for VIP level n is n - 1: VIP 3 focuses page 2 (3→4), and VIP 11 with 10 pages
		// stays on the last page (10→11).
		int index = Mathf.Min(PlayerProxy.Instance.VIP - 1, vipCount - 1);//不能超过vipCount
		this.listView.Focus(index, 0, true);
	}
}
