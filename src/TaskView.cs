/*
 * Shows the player's kingdom and alliance task lists as two tabs sharing one scroll view, and
 * reuses item instances across refreshes. initData is the entry point: it hooks the shadow
 * callbacks, localizes labels once, updates the completed-task dots, clears the list only when the
 * tab changed, then rebuilds the active tab. Each tab refresh sizes the clip region, syncs
 * itemList with data from TaskProxy by index (reuse, create extra, destroy surplus), then stacks
 * the items downward from y = 0. The alliance tab also runs a one-second countdown timer and a
 * rotation animation while a refresh request is pending. setItemExpendChangedPosition scrolls the
 * panel so an expanding item stays visible.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(TaskViewMediator))]
[ContentID("taskview_content")]
public class TaskView : GKContent
{
    /// <summary>
    /// Tab identifiers stored in taskType. NONE is only the starting value of preTaskType, so the
    /// first initData always counts as a tab change.
    /// </summary>
    public const int TASKTYPE_NONE            = -1;
    public const int TASKTYPE_KINGDOM         = 0;
    public const int TASKTYPE_ALLIANCE        = 1;
    /// <summary>
    /// Clip region heights passed to resetScrollView for each tab.
    /// </summary>
    private const int KINGDOM_TASK_SCROLLVIEW_HEIGHT = 520;
    private const int ALLIANCE_TASK_SCROLLVIEW_HEIGHT = 408;
    /// <summary>
    /// Prefabs cloned into itemBorder when the list needs more rows than it has.
    /// </summary>
    public TaskItem taskItem;  
    public TaskRecommendItem taskRecommendItem;
    public Transform itemBorder;
    public UILabel kingdomLabel;
    public UILabel allianceLabel;
    public GameObject emptyWarning;
    public UIPanel scrollViewPanel;

    public AllianceTaskItem allianceTaskItem;
    public GameObject       allianceTaskObject;
    public GameObject       allianceTaskHelpContent;
    public UIButton         allianceTaskHelpButton;
    public UILabel          allianceTaskRefreshButtonText;
    public UILabel          allianceTaskGoldText;
    public UILabel          allianceTaskFreeButtonText;
    public UILabel          allianceTaskLefttimeText;
    public UILabel          allianceTaskWillFreeText;
    public GameObject       allianceTaskHelpBorder;

    public GameObject       kingdomPoint;
    public GameObject       alliancePoint;
    public UILabel          allianceTaskTipText;
    public UILabel          helpTitleText;

    /// <summary>
    /// The active tab, one of the TASKTYPE constants. It has no initializer, so it starts at 0, the
    /// kingdom tab.
    /// </summary>
    public int taskType { get; set; }

    public GKListViewShadow shadow;

    /// <summary>
    /// Set on the first call so the help layout in setAllianceTaskHelp runs only once.
    /// </summary>
    private bool            isSetAllianceTaskHelp = false;

    /// <summary>
    /// Holds the rows of the active tab only. The kingdom code casts entries to TaskItem and the
    /// alliance code to AllianceTaskItem, so rows from the other tab would break those casts;
    /// clearItemBorder empties the list on each tab change.
    /// </summary>
    private List<ViewListItem> itemList;
    /// <summary>
    /// The panel's resting local y, captured once. resetScrollView restores it and
    /// setItemExpendChangedPosition offsets from it.
    /// </summary>
    private float           scrollViewPanelY;

    public event Action OnClaimKingdomItemTransitionComplete;
    public event Action<string> onTitleChange;

    private int             preTaskType = TASKTYPE_NONE;
    /// <summary>
    /// Countdown value at the last label switch, not at the last tick. It starts at -1 so that the
    /// first tick switches the labels whether the countdown is positive or zero.
    /// </summary>
    private int             preLeftTime = -1;
    private UIButton        refreshBUtton;
    /// <summary>
    /// Server time at which the refresh rotation started, or -1 when none is running. The countdown
    /// timer stops a rotation that has run for more than 16 seconds.
    /// </summary>
    private int refreshRotationTime = -1;

    public void initData()
    {
        // Top and bottom y both come from itemBorder's position. Only the bottom height depends on
        // the rows.
        shadow.GetTopItemY = GetTopItemY;
        shadow.GetBottomItemY = GetBottomItemY;
        shadow.GetBottomItemHeight = GetBottomItemHeight;

        // A null itemList marks the first call, so label texts, the panel's base y and the refresh
        // button lookup are set up only once.
        if(itemList == null)
        {
            itemList = new List<ViewListItem>();
            kingdomLabel.text = I18n.T("chat.tab.kingdom");
            allianceLabel.text = I18n.T("common.alliance");
            allianceTaskRefreshButtonText.text = I18n.T("common.refresh_now");
            allianceTaskFreeButtonText.text = I18n.T("common.free");
            allianceTaskWillFreeText.text = I18n.T("common.will_be_free");
            allianceTaskTipText.text = I18n.T("tip.alliance_quest_earn");
            helpTitleText.text = I18n.T("common.alliance_quest");
            scrollViewPanelY = scrollViewPanel.transform.localPosition.y;
            // The refresh button is the label's parent object.
            refreshBUtton = allianceTaskRefreshButtonText.transform.parent.GetComponent<UIButton>();
            allianceTaskGoldText.gameObject.SetActive(false);
        }

        updateTasksPoint();

        // Must run before the rebuild below so the new tab never reuses rows of the other tab's
        // type.
        clearItemBorder();

        if (taskType == TASKTYPE_KINGDOM)
        {
            refreshKingTask();
        }
        else if (taskType == TASKTYPE_ALLIANCE)
        {
            refreshAllianceTask();
        }
    }

    private float GetTopItemY()
    {
        return itemBorder.transform.localPosition.y;
    }
    private float GetBottomItemY()
    {
        return itemBorder.transform.localPosition.y;
    }
    /// <summary>
    /// Adds up getHeight of every row. Entries of any other type add nothing.
    /// </summary>
    private float GetBottomItemHeight()
    {
        float height = 0;
        foreach (ViewListItem item in itemList)
        {
            if (item is TaskRecommendItem)
            {
                height += (item as TaskRecommendItem).getHeight();
            }
            else if (item is TaskItem)
            {
                height += (item as TaskItem).getHeight();
            }
            else if (item is AllianceTaskItem)
            {
                height += (item as AllianceTaskItem).getHeight();
            }
        }

        return height;
    }

    /// <summary>
    /// Destroys every row object but keeps the list allocated, so initData does not repeat its
    /// one-time setup.
    /// </summary>
    public void clearData()
    {
        if (itemList != null)
        {
            foreach (ViewListItem item in itemList)
            {
                Destroy(item.gameObject);
            }
            itemList.Clear();
        }
    }
    
    public void refreshKingTask()
    {
        // Clears the scroll offset before the rows are rebuilt and laid out.
        resetScrollView(KINGDOM_TASK_SCROLLVIEW_HEIGHT);
        allianceTaskObject.SetActive(false);
        if (onTitleChange != null)
        {
            onTitleChange(kingdomLabel.text);
        }
        refreshKingdomTaskItems(TaskProxy.Instance.getPlayerTasks());
        refreshKingdomTasksTransform();
    }

    /// <summary>
    /// Walks the tasks and skips those without TaskGDS or hidden by isTaskHide. Visible task n
    /// reuses row n if it exists, otherwise a recommend or normal prefab is cloned. A reused row
    /// keeps the prefab type it was created with. Only the first completed visible task gets
    /// initData(vo, true); every other task gets false.
    /// </summary>
    public void refreshKingdomTaskItems(List<WelveLia.TaskVO> dataList)
    {
        int length = 0;
        int max = itemList.Count;
        TaskItem item = null;

        bool bHaveSetPosition = false;
        foreach (WelveLia.TaskVO vo in dataList)
        {
            if (vo.TaskGDS == null)
            {
                continue;
            }

            if (isTaskHide(vo))
            {
                continue;
            }

            if (length < max)
            {
                item = (TaskItem)itemList[length];
            }
            else
            {
                TaskGDS data = TaskProxy.Instance.getTaskGDS(vo, true);
                if (data != null)
                {
                    if(TaskProxy.Instance.isRecommend(data))
                    {
                        item = Instantiate(taskRecommendItem) as TaskItem;
                    }
                    else
                    {
                        item = Instantiate(taskItem) as TaskItem;
                    }
                    item.transform.parent = itemBorder.transform;
                    item.initUI();
                    itemList.Add(item);   
                }
            }

            if (!bHaveSetPosition && vo.isTaskCompleted())
            {
                item.initData(vo, true);
                bHaveSetPosition = true;
            }
            else
            {
                item.initData(vo, false);
            }
            // length counts the visible tasks and is the index of the next row to fill.
            length += 1;
        }

        // Trims rows left over from a longer list. Example: 5 rows and 3 visible tasks destroy
        // indices 3 and 4, then RemoveRange(3, 2) drops them.
        if (length < max)
        {
            for (int i = length; i < max; ++i)
            {
                Destroy(itemList[i].gameObject);
            }   
            itemList.RemoveRange(length, itemList.Count - length);
        }

        emptyWarning.SetActive(itemList.Count == 0);
    }

    /// <summary>
    /// Stacks the rows top-down from y = 0 with x = 0. Example: heights 100 and 120 put the rows at
    /// 0 and -100, and a third row would go at -220. The shadow is updated afterwards so it matches
    /// the new layout.
    /// </summary>
    public void refreshKingdomTasksTransform()
    {
        float height = 0;

        Vector3 position;
        for (int i = 0; i < itemList.Count; ++i)
        {
            position = itemList[i].transform.localPosition;
            position.x = 0;
            position.y = height;
            itemList[i].transform.localPosition = position;
            
            height -= (itemList[i] as TaskItem).getHeight();
        }

        shadow.UpdateShadow();
    }

    /// <summary>
    /// Sums getAcceptingHeight over the rows, casting by the active tab. It returns 0 for any other
    /// tab value.
    /// </summary>
    private float getAllItemsAcceptingHeight()
    {
        float height = 0f;

        if (taskType == TASKTYPE_KINGDOM)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                height += (itemList[i] as TaskItem).getAcceptingHeight();
            }
        }
        else if (taskType == TASKTYPE_ALLIANCE)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                height += (itemList[i] as AllianceTaskItem).getAcceptingHeight();
            }
        }

        return height;
    }

    /// <summary>
    /// Picks a new clip offset y so the given row fits in view after it expands. Rows sit at y ≤ 0
    /// and deltaY is how far the row's top lies below the current offset. If the row is above the
    /// view, the offset jumps to the row. If its bottom overflows range.w, the row is aligned to
    /// the bottom. If the content reaches less than range.w from the offset, the offset becomes
    /// range.w minus the total. Otherwise the offset stays. The result is clamped to at most 0.
    /// </summary>
    public void setItemExpendChangedPosition(object item)
    {
        Vector2 clipScreen = scrollViewPanel.clipOffset;
        Vector4 range = scrollViewPanel.finalClipRegion;
        Vector3 itemPosition = Vector3.zero;
        float itemHeight = 1f;

        if(item is TaskItem)
        {
            itemPosition = (item as TaskItem).transform.localPosition;
            itemHeight = (item as TaskItem).getAcceptingHeight();
        }
        else if(item is AllianceTaskItem)
        {
            itemPosition =(item as AllianceTaskItem).transform.localPosition;
            itemHeight = (item as AllianceTaskItem).getAcceptingHeight();
        }

        float itemsHeight = getAllItemsAcceptingHeight();      

        float deltaY = clipScreen.y - itemPosition.y;
        float pos;
        if (deltaY < 0f)
        {
            pos = itemPosition.y;  
        }
        else if (deltaY + itemHeight > range.w)
        {
            // Example: offset -100, row at -400 with height 150 and w = 408 gives deltaY 300; 300
            // + 150 > 408, so pos = 408 - 150 - 400 = -142 and the row's bottom meets the view's
            // bottom.
            pos = range.w - itemHeight + itemPosition.y;
        }
        else if (clipScreen.y + itemsHeight < range.w)
        {
            pos = range.w - itemsHeight;
        }
        else
        {
            pos = clipScreen.y;
        }

        if (pos > 0f)
        {
            pos = 0f;
        }
        clipScreen.y = pos;
        scrollViewPanel.clipOffset = clipScreen;

        // 位置版面要跟著調整
        itemPosition = scrollViewPanel.transform.localPosition;
        // The panel moves opposite to the clip offset so the visible content shifts with it. pos =
        // -142 raises the panel by 142 from its base y.
        itemPosition.y = scrollViewPanelY - pos;
        scrollViewPanel.transform.localPosition = itemPosition;

        // 修改SpringPanel的位置信息
        SpringPanel springPanel = scrollViewPanel.transform.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            Vector3 springPosition = springPanel.target;
            springPosition.y = itemPosition.y;
            springPanel.target = springPosition;
        }
    }

    /// <summary>
    /// Forwards a row's claim-transition completion to subscribers; TaskViewMediator turns it into
    /// a facade notification.
    /// </summary>
    public void OnClaimKingdomItemTransitionCompleteMessage()
    {
        if(OnClaimKingdomItemTransitionComplete != null)
        {
            OnClaimKingdomItemTransitionComplete();
        }
    }

    /// <summary>
    /// An unfinished task is hidden when the player's level is outside START_LV..END_LV. A
    /// completed task is always shown. Example: range 5..10 at level 12 hides the task unless it is
    /// completed.
    /// </summary>
    private bool isTaskHide(WelveLia.TaskVO item)
    {
        return !item.isTaskCompleted() && (item.TaskGDS.START_LV > PlayerProxy.Instance.Level || item.TaskGDS.END_LV < PlayerProxy.Instance.Level);
    }

    #region alliance

    public void refreshAllianceTask()
    {
        resetScrollView(ALLIANCE_TASK_SCROLLVIEW_HEIGHT);

        allianceTaskObject.SetActive(true);
        allianceTaskHelpContent.SetActive(false);
        // The help button is visible only while the help panel is closed.
        allianceTaskHelpButton.gameObject.SetActive(!allianceTaskHelpContent.activeSelf);

        if(onTitleChange != null)
        {
            onTitleChange(allianceLabel.text);
        }

        setAllianceTaskHelp();

        updateAllianceTaskList();
    }

    /// <summary>
    /// this == null catches a destroyed component when the method runs from a network callback. The
    /// tab check keeps a late alliance response from filling the kingdom tab.
    /// </summary>
    private void updateAllianceTaskList()
    {
        if(this == null || taskType != TASKTYPE_ALLIANCE)
        {
            return;
        }

        refreshAllianceTaskItems(TaskProxy.Instance.getPlayerAllianceTasks());
		
		// 新出现的Item需要重新调整位置
		refreshAllianceTasksTransform();

        setTaskItemButtons();

        // Starts the countdown timer only once; OnDestroy cancels it.
        if(!IsInvoking("refreshAllianceTaskLefttime"))
        {
            InvokeRepeating("refreshAllianceTaskLefttime", 0f, 1f);
        }
    }

    /// <summary>
    /// Shows the seconds left until the free refresh, clamped at 0. The button labels switch only
    /// on a crossing: from ≤0 to positive, or to 0 from nonzero. Example: preLeftTime 5 and
    /// deltaTime 0 hide the countdown and show the free label.
    /// </summary>
    protected void refreshAllianceTaskLefttime()
    {
        int deltaTime = Math.Max(TaskProxy.Instance.allianceTaskRefreshTime - Settings.ServerTime, 0);
        allianceTaskLefttimeText.text = Formatter.FormatTime(deltaTime, false);

        if ((deltaTime > 0 && preLeftTime <= 0) || (deltaTime == 0 && Math.Abs(preLeftTime) > 0))
        {
            allianceTaskRefreshButtonText.gameObject.SetActive(deltaTime > 0);
            allianceTaskFreeButtonText.gameObject.SetActive(deltaTime <= 0);
            allianceTaskLefttimeText.gameObject.SetActive(deltaTime > 0);
            allianceTaskWillFreeText.gameObject.SetActive(deltaTime > 0);
            preLeftTime = deltaTime;
        }

        if (refreshRotationTime != -1 && Settings.ServerTime - refreshRotationTime > 16)
        {
            stopRefreshRotation();
        }
    }

    /// <summary>
    /// Cancels the countdown timer and any pending resumeKingdomToggle call.
    /// </summary>
    public void OnDestroy()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Same reuse-by-index scheme as the kingdom list, skipping tasks without AllianceTaskGDS. A
    /// reused row gets the new task data at once.
    /// </summary>
    public void refreshAllianceTaskItems(List<WelveLia.AllianceTaskVO> dataList)
    {
        int size = 0;
        int max = itemList.Count;
        AllianceTaskItem item = null;
        foreach (WelveLia.AllianceTaskVO vo in dataList)
        {
            if (vo.AllianceTaskGDS == null)
            {
                continue;
            }
            
            if (size < max)
            {
                item = (AllianceTaskItem)itemList[size];
                item.initData(vo);
            }
            else
            {
                AllianceTaskGDS data = vo.AllianceTaskGDS;
                if (data != null)
                {
                    item = Instantiate(allianceTaskItem) as AllianceTaskItem;
                    item.transform.parent = itemBorder.transform;
                    item.initUI();
                    item.initData(vo);
                    itemList.Add(item);
                }
            }
            size += 1;
        }

        // Surplus rows are removed one by one at index size until the list has size entries. A row
        // still playing its accept animation is not destroyed, and the last one found is appended
        // again at the end.
        if (size < max)
        {
            int index = size;
            AllianceTaskItem accepting = null;
            while (itemList.Count > index)
            {
                AllianceTaskItem it = itemList[size] as AllianceTaskItem;
                itemList.Remove(it);
                if (it.isAcceptAnimation())
                {
                    accepting = it;
                }
                else
                {
                    Destroy(it.gameObject);
                }
            }

            if(accepting != null)
            {
                itemList.Add(accepting);
            }
        }

        // A kept accepting row counts here, so the warning stays hidden while that row remains.
        emptyWarning.SetActive(itemList.Count == 0);
    }
	
	/// <summary>
	/// Same top-down stacking as the kingdom layout, but using AllianceTaskItem heights.
	/// </summary>
	public void refreshAllianceTasksTransform()
	{
		float height = 0;
		
		Vector3 position;
        for (int i = 0; i < itemList.Count; ++i)
		{
			position = itemList[i].transform.localPosition;
			position.x = 0;
			position.y = height;
			itemList[i].transform.localPosition = position;
			
			height -= (itemList[i] as AllianceTaskItem).getHeight(); 
		}

        shadow.UpdateShadow();
	}

    public void onClickAllianceTaskHelpButton()
    {
        allianceTaskHelpContent.SetActive(!allianceTaskHelpContent.activeSelf);
        allianceTaskHelpButton.gameObject.SetActive(!allianceTaskHelpContent.activeSelf);
    }

    // 刷新
    public void onClickRefreshButton()
    {
        // A positive value means the free refresh is not available yet, so the refresh costs the
        // store price.
        int deltaTime = TaskProxy.Instance.allianceTaskRefreshTime - Settings.ServerTime;
        // When the refresh is free or the price is 0, gold is 0 and the request is sent at once
        // below. Otherwise the item dialog decides whether the refresh goes ahead.
        int gold = deltaTime > 0 ? StoreProxy.Instance.getStorePrice(ItemProxy.ID_ALLIANCE_TASK_REFRESH) : 0;
        if (gold > 0)
        {
            GetAndUseItemData itemData = new GetAndUseItemData(new int[] { ItemProxy.ID_ALLIANCE_TASK_REFRESH }, null, string.Empty,
                delegate ()
                {
                    // If the player holds the refresh item after the purchase or use dialog, the refresh
                    // is sent with 0 gold.
                    if (ItemProxy.Instance.isPlayerItem(ItemProxy.ID_ALLIANCE_TASK_REFRESH))
                    {
                        gold = 0;
                    }
                    RefreshAllianceTask(gold);
                },
                delegate ()
                {
                    errorResume();
                },
                null, true);
            QuickWindow.instance.Show("getanduse_item_content", itemData);
        }
        else
        {
            refreshBegin();
            RefreshAllianceTask(gold);
        }
    }

    //刷新联盟任务
    private void RefreshAllianceTask(int gold)
    {
        // On success a toast is shown and the list is reloaded through successResume. On failure
        // errorResume only restores the button and the animation.
        NetProxy.Instance.OnRefreshAllianceTaskList(1, gold, delegate () { ToasterProxy.Instance.ShowToaster(I18n.T("toaster.quest.questlist_refresh_success"), "ico_quest", 0f); successResume(); }, delegate () { errorResume(); });
    }

    private void successResume()
    {
        // Server callbacks can arrive after the view is destroyed or hidden. In that case nothing
        // is touched.
        if(this == null || !gameObject.activeSelf)
        {
            return;
        }

        updateAllianceTaskList();
        stopRefreshRotation();
        Utils.enabledButton(refreshBUtton);
    }

    private void errorResume()
    {
        if(this == null || !gameObject.activeSelf)
        {
            return;
        }

        stopRefreshRotation();
        Utils.enabledButton(refreshBUtton);
    }

    /// <summary>
    /// Public so the mediator can start it from the "alliance_task_refresh_begin" notification.
    /// Rows spin and the refresh button is disabled until successResume or errorResume runs.
    /// </summary>
    public void refreshBegin()
    {
        playRefreshRotation();
        Utils.disabledButton(refreshBUtton);
    }

    private void playRefreshRotation()
    {
        foreach(ViewListItem item in itemList)
        {
            AllianceTaskItem allianceTaskItem = item as AllianceTaskItem;
            // Only rows whose ApiAllianceTaskVO.status is 0 spin. The start time is recorded for
            // the 16-second timeout in refreshAllianceTaskLefttime.
            if(allianceTaskItem != null && allianceTaskItem.taskVO.ApiAllianceTaskVO.status == 0)
            {
                allianceTaskItem.playRefreshRotation();
            }
        }
        refreshRotationTime = Settings.ServerTime;
    }

    private void stopRefreshRotation()
    {
        foreach (ViewListItem item in itemList)
        {
            AllianceTaskItem allianceTaskItem = item as AllianceTaskItem;
            if (allianceTaskItem != null && allianceTaskItem.taskVO.ApiAllianceTaskVO.status == 0)
            {
                allianceTaskItem.stopRefreshRotation();
            }
        }
        refreshRotationTime = -1;
    }

    //设置任务的按钮状态，如果有接受的情况下，不能接受别的任务
    public void setTaskItemButtons()
    {
        // Every entry must be an AllianceTaskItem, because a null from the as-cast would throw. A
        // row with status 1 makes every status-0 row disabled and the others enabled. With no such
        // row, all rows are enabled.
        bool haveAcceptStatus = false;
        foreach (ViewListItem item in itemList)
        {
            AllianceTaskItem allianceTaskItem = item as AllianceTaskItem;
            if (allianceTaskItem.taskVO.ApiAllianceTaskVO.status == 1)
            {
                haveAcceptStatus = true;
                break;
            }
        }
        if (haveAcceptStatus)
        {
            foreach (ViewListItem item in itemList)
            {
                AllianceTaskItem allianceTaskItem = item as AllianceTaskItem;
                if (allianceTaskItem.taskVO.ApiAllianceTaskVO.status == 0)
                {
                    allianceTaskItem.disableButton();
                }
                else
                {
                    allianceTaskItem.enabledButton();
                }
            }
        }
        else
        {
            foreach (ViewListItem item in itemList)
            {
                AllianceTaskItem allianceTaskItem = item as AllianceTaskItem;
                allianceTaskItem.enabledButton();
            }
        }
    }

    public void DisableAllButtons()
    {
        foreach (ViewListItem item in itemList)
        {
            AllianceTaskItem allianceTaskItem = item as AllianceTaskItem;
            allianceTaskItem.disableButton();
        }
    }

    /// <summary>
    /// Lays out the help panel once, top to bottom, with posY as a running cursor that starts at
    /// content1's y. Text blocks take their label height plus a 20 gap. Icons are centered at posY
    /// minus half their height, which is rounded down by the shift. The collider is then sized to
    /// the total height.
    /// </summary>
    private void setAllianceTaskHelp()
    {
        if(isSetAllianceTaskHelp)
        {
            return;
        }
        isSetAllianceTaskHelp = true;
        // 第一行
        Transform trans = allianceTaskHelpBorder.transform.FindChild("content1");
        UILabel uiLabel = trans.GetComponent<UILabel>();
        uiLabel.text = I18n.T("content.alliance_quest_help1");
        float posY = trans.localPosition.y;
        // Example: content1 at y = 0 with height 60 gives posY = -80. A 40-high icon is then
        // placed at -100 and posY becomes -120.
        posY -= (uiLabel.height + 20);

        // 史诗品质的任务
        Transform trans2 = allianceTaskHelpBorder.transform.FindChild("ico_epic");
        trans2.FindChild("task_type_epic").GetComponent<UILabel>().text = I18n.T("common.epic_quest");
        UISprite us = trans2.GetComponent<UISprite>();
        Vector3 v = trans2.localPosition;
        v.y = posY - (us.height >> 1);
        trans2.localPosition = v;
        posY -= us.height;

        trans2 = allianceTaskHelpBorder.transform.FindChild("ico_master");
        trans2.FindChild("task_type_master").GetComponent<UILabel>().text = I18n.T("common.master_quest");
        us = trans2.GetComponent<UISprite>();
        v = trans2.localPosition;
        v.y = posY - (us.height >> 1);
        trans2.localPosition = v;
        posY -= us.height;

        trans2 = allianceTaskHelpBorder.transform.FindChild("ico_experts");
        trans2.FindChild("task_type_experts").GetComponent<UILabel>().text = I18n.T("common.experts_quest");
        us = trans2.GetComponent<UISprite>();
        v = trans2.localPosition;
        v.y = posY - (us.height >> 1);
        trans2.localPosition = v;
        posY -= us.height;

        trans2 = allianceTaskHelpBorder.transform.FindChild("ico_rare");
        trans2.FindChild("task_type_rare").GetComponent<UILabel>().text = I18n.T("common.rare_quest");
        us = trans2.GetComponent<UISprite>();
        v = trans2.localPosition;
        v.y = posY - (us.height >> 1);
        trans2.localPosition = v;
        posY -= us.height;

        trans2 = allianceTaskHelpBorder.transform.FindChild("ico_unusual");
        trans2.FindChild("task_type_unusual").GetComponent<UILabel>().text = I18n.T("common.unusual_quest");
        us = trans2.GetComponent<UISprite>();
        v = trans2.localPosition;
        v.y = posY - (us.height >> 1);
        trans2.localPosition = v;
        posY -= us.height;

        trans2 = allianceTaskHelpBorder.transform.FindChild("ico_normal");
        trans2.FindChild("task_type_normal").GetComponent<UILabel>().text = I18n.T("common.normal_quest");
        us = trans2.GetComponent<UISprite>();
        v = trans2.localPosition;
        v.y = posY - (us.height >> 1);
        trans2.localPosition = v;
        posY -= us.height;

        trans2 = allianceTaskHelpBorder.transform.FindChild("ico_base");
        trans2.FindChild("task_type_base").GetComponent<UILabel>().text = I18n.T("common.base_quest");
        us = trans2.GetComponent<UISprite>();
        v = trans2.localPosition;
        v.y = posY - (us.height >> 1);
        trans2.localPosition = v;
        // The last icon of the group adds an extra 20 gap before content2.
        posY -= us.height + 20;

        // 第二行
        Transform trans3 = allianceTaskHelpBorder.transform.FindChild("content2");
        UILabel uiLabel2 = trans3.GetComponent<UILabel>();
        uiLabel2.text = I18n.T("content.alliance_quest_help2");   
        v = trans3.localPosition;
        v.y = posY;
        trans3.localPosition = v;
        posY -= (uiLabel2.height + 20);

        // 独特任务类
        trans2 = allianceTaskHelpBorder.transform.FindChild("ico_special");
        trans2.FindChild("task_type_special").GetComponent<UILabel>().text = I18n.T("common.special_quest");
        us = trans2.GetComponent<UISprite>();
        v = trans2.localPosition;
        v.y = posY - (us.height >> 1);
        trans2.localPosition = v;
        posY -= us.height + 20;

        // 第三行
        Transform trans4 = allianceTaskHelpBorder.transform.FindChild("content3");
        UILabel uiLabel3 = trans4.GetComponent<UILabel>();
        uiLabel3.text = I18n.T("content.alliance_quest_help3");
        v = trans4.localPosition;
        v.y = posY;
        trans4.localPosition = v;
        posY -= (uiLabel3.height + 20);

        // 重新计算help border的hight
        BoxCollider border = allianceTaskHelpBorder.GetComponent<BoxCollider>();
        Vector3 size = border.size;
        // The collider spans from the origin down to the final cursor. Example: posY = -900 gives
        // size.y 900 and center.y -450.
        size.y = -posY;
        border.size = size;
        Vector3 center = border.center;
        center.y = size.y * -0.5f;
        border.center = center;
    }
    #endregion

    /// <summary>
    /// Sets the clip height and centers the clip region at -height/2, so its top edge sits at the
    /// panel origin. It clears the scroll offset and puts the panel back at its base y. Example:
    /// height 520 makes the view span 0 to -520 and places the bottom shadow at -520.
    /// </summary>
    private void resetScrollView(int height)
    {
        Vector4 clipRegion = scrollViewPanel.baseClipRegion;
        clipRegion.w = height;
        clipRegion.y = clipRegion.w * -0.5f;
        scrollViewPanel.baseClipRegion = clipRegion;

        scrollViewPanel.clipOffset = Vector2.zero;

        // 位置版面要跟著調整
        Vector3 itemPosition = scrollViewPanel.transform.localPosition;
        itemPosition.y = scrollViewPanelY;
        scrollViewPanel.transform.localPosition = itemPosition;

        Vector3 bottonShadowPosition = shadow.bottomshadow.transform.localPosition;
        bottonShadowPosition.y = -scrollViewPanel.baseClipRegion.w;
        shadow.bottomshadow.transform.localPosition = bottonShadowPosition;
    }

    /// <summary>
    /// Rows are dropped only when the tab changed. A refresh of the same tab reuses the existing
    /// rows.
    /// </summary>
    private void clearItemBorder()
    {
        if(preTaskType != taskType)
        {
            clearData();
            preTaskType = taskType;             
        }
    }

    public void OnClickKingdomButton()
    {
        if (taskType != TASKTYPE_KINGDOM)
        {
            taskType = TASKTYPE_KINGDOM;
            initData();
        }
    }
    
    /// <summary>
    /// The tab switches only for alliance members. initData shows the cached list at once, then a
    /// fresh list is requested and applied in updateAllianceTaskList. Otherwise the kingdom toggle
    /// is selected again after 0.5 s.
    /// </summary>
    public void OnClickAllianceButton()
    {
        if (AllianceProxy.Instance.isJoinAlliance())
        {
            if (taskType != TASKTYPE_ALLIANCE)
            {
                taskType = TASKTYPE_ALLIANCE;
                initData();
                NetProxy.Instance.GetAllianceTaskList(1, () =>
                {
                    updateAllianceTaskList();
                });
            }
        }
        else // 条件不满足不切页签
        {
            Utils.PressAllianceButton(false);
            Invoke("resumeKingdomToggle", 0.5f);
        }
    }

    public void onToggleKingdomChange()
    {
        UIToggle toggle = kingdomLabel.transform.parent.GetComponent<UIToggle>();
        // The tab's background sprite is shown only while the toggle is not selected.
        toggle.transform.FindChild("Background").GetComponent<UISprite>().enabled = !toggle.value;
    }

    public void onToggleAllianceChange()
    {
        UIToggle toggle = allianceLabel.transform.parent.GetComponent<UIToggle>();
        toggle.transform.FindChild("Background").GetComponent<UISprite>().enabled = !toggle.value;
    }

    public void hideTaskWindow()
    {
        window.OnClose();
    }


    /// <summary>
    /// Each tab's dot is shown when its list holds at least one completed task. The this == null
    /// guard covers calls made after the component was destroyed.
    /// </summary>
    public void updateTasksPoint()
    {
        if(this == null)
        {
            return;
        }

        WelveLia.TaskVO kingdom = TaskProxy.Instance.getPlayerTasks().Find(t => t.isTaskCompleted());
        kingdomPoint.SetActive(kingdom != null);

        WelveLia.AllianceTaskVO alliance = TaskProxy.Instance.getPlayerAllianceTasks().Find(t => t.isTaskCompleted());
        alliancePoint.SetActive(alliance != null);
    }

    protected void resumeKingdomToggle()
    {
        kingdomLabel.transform.parent.GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Removes one row; the remaining rows are not laid out again here.
    /// </summary>
    public void DestroyAllianceTaskItem( AllianceTaskItem item )
    {
        itemList.Remove( item );
        Destroy( item.gameObject );
    }
}
