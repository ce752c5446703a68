using System;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

/// <summary>
/// One entry in the quest list. It shows a quest, expands to show its rewards, and runs the claim
/// sequence. That sequence is: reward panel opens, reward icons jump one after another, panel
/// closes, body rotates, and the next quest is loaded.
/// </summary>
public class TaskItem : ViewListItem
{
    public static string TypeName = "TaskItem";
    
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

    // the border
    private const int FRAME_BLANK = 6;

    public UISprite ico;
    public UILabel desc;
    public UILabel number;
    public UILabel buttonText;

    public GameObject body;
    public GameObject reward;
    public TaskRewardItem[] rewardItems;

    public UISprite frame;
    public UIButton button;

    public Transform statu;

    private WelveLia.TaskVO taskVO;
    private bool addHighLight;

    private float bodyHeight;
    private float gridHeight;
    private int frameHeight;

    /// <summary>
    /// Closed means collapsed, Opening means expanded or expanding, and Closing means collapsing. The
    /// reward tween finishing in reverse sets it back to Closed.
    /// </summary>
    private int ExtendStatus;

    /// <summary>
    /// True from the claim response until the body turns back. While it is set, new data is held in
    /// acceptTempVO and clicks on the button are ignored.
    /// </summary>
    private bool isAccepting = false;
    private WelveLia.TaskVO acceptTempVO = null;

    #region override

    public override void initUI()
    {
		transform.Reset();
    }

    #endregion

	public void initData(WelveLia.TaskVO taskVO, bool addHighLight = false)
    {
        // Data that arrives during the claim animation is kept and applied in changeNewData.
        // Applying it now would swap the quest under the running tweens.
        if (isAcceptAnimation())
		{
			acceptTempVO = taskVO;
			return;
		}

		this.taskVO = taskVO;
        this.addHighLight = addHighLight;
        
        // The prefab sizes are read once, on the first call, and kept as the collapsed baseline.
        // Later calls change frame.height, so reading it again would compound the growth.
        if (bodyHeight == 0)
        {
            bodyHeight = GetComponent<BoxCollider>().size.y;
            gridHeight = reward.GetComponent<BoxCollider>().size.y;
            frameHeight = frame.height;
        }

        // collapse the reward part when completed
        if (taskVO.isTaskCompleted()) 
		{
            ExtendStatus = (int)ExtendStatusEnum.Closed;
            frame.height = frameHeight;
        }

        setIco();
        setDesc();
        setNumber();

        // The button is re-enabled here because a previous claim leaves it disabled.
        Utils.enabledButton(button);
        setButtonText();

        setExtendStatus();

        setGridItems();
    }
    
    public void onClickButton()
    {
        if (isAcceptAnimation())
		{
			return;
		}

		if (taskVO.isTaskCompleted()) 
		{
            acceptTask();
        } 
		else 
		{
            taskGotoTarget();
        }
    }

    /// <summary>
    /// Tapping the body of a finished quest claims it, just like the button. Otherwise each tap
    /// moves 0 to 1 (expand) or 1 to 2 (collapse). A tap while the state is 2 replays the close.
    /// </summary>
    public void onClickBody()
    {
        if (taskVO.isTaskCompleted())
        {
            acceptTask();
        }
        else
        {
            if (ExtendStatus == (int)ExtendStatusEnum.Closed)
            {
                ExtendStatus = (int)ExtendStatusEnum.Opening;
                this.sendUpwardsRefreshTransform();
            }
            else if (ExtendStatus == (int)ExtendStatusEnum.Opening)
            {
                ExtendStatus = (int)ExtendStatusEnum.Closing;
            }

            setExtendStatus();
        }
    }

    /// <summary>
    /// The body tween ends at both ends of its rotation. Only the forward end, the half turn away,
    /// swaps in the new data and turns it back.
    /// </summary>
    public void onBodyTweenFinish()
    {
        if (this.isBodyRotated())
		{
			this.changeNewData();
		}
		this.SendMessageUpwards("OnClaimKingdomItemTransitionCompleteMessage");
    }

    /// <summary>
    /// A reverse finish means the reward panel is fully closed, so the layout resets. During a
    /// claim this starts the body rotation. A forward finish during a claim starts the reward icon
    /// jumps.
    /// </summary>
    public void onRewardTweenFinish()
    {
        if (reward.GetComponent<TweenScale>().direction == AnimationOrTween.Direction.Reverse)
		{
			this.ExtendStatus = (int)ExtendStatusEnum.Closed;
			this.frame.height = frameHeight;
            this.closedExtend();
            this.sendUpwardsRefreshTransform();

			if (this.isAcceptAnimation())
			{
				this.Invoke("rotateBodytoChange", 0.2f);
			}
		}
		else
		{
			if  (this.isAcceptAnimation())
			{
				this.Invoke("acceptAniStartJump", 0.2f);
			}
		}
		this.sendUpwardsSetItemPosition();
    }

    /// <summary>
    /// Set the ico.
    /// </summary>
    private void setIco()
    {
        ico.spriteName = TaskProxy.Instance.getTaskIcoSpriteName(taskVO, true);
    }

    /// <summary>
    /// Set the desc.
    /// </summary>
    private void setDesc()
    {
        desc.text = TaskProxy.Instance.getTaskDesc(taskVO, true);
    }

    /// <summary>
    /// Set the number.
    /// </summary>
    private void setNumber()
    {
        TaskGDS taskGDS = TaskProxy.Instance.getTaskGDS(taskVO, true);
        if (taskGDS == null)
        {
            number.text = string.Empty;
        }
        else
        {
            // Join-alliance quests show no progress count.
            if (taskGDS.MISSION_TYPE == TaskConstRef.MISSION_JOIN_ALLIANCE)
            {
                number.text = string.Empty;
            }
            else
            {
                // A finished quest shows COUNT/COUNT rather than the server count, so the server
                // count can never make it look incomplete. Example: 1,200/1,000 would show as
                // 1,000/1,000.
                number.text = string.Format("{0}/{1}", 
					taskVO.isTaskCompleted() ? taskGDS.COUNT.FormatWithComma() : taskVO.ApiTaskVO.count.FormatWithComma(),
					taskGDS.COUNT.FormatWithComma());
            }
        }
    }

    /// <summary>
    /// Set the text of the button.
    /// </summary>
    private void setButtonText()
    {
        if (taskVO.isTaskCompleted()) 
		{
            if(!button.gameObject.activeSelf)
            {
               button.gameObject.SetActive(true);
            }
            button.normalSprite = "greenbtn";
            buttonText.text = I18n.T("common.claim");
        } 
		else 
		{
            // Unfinished hero-level quests have no go-to button.
            button.gameObject.SetActive(taskVO.TaskGDS.MISSION_TYPE != TaskConstRef.MISSION_HERO_LEVEL);

            if (button.gameObject.activeSelf)
            {
                button.normalSprite = "walldefense_blue";
                buttonText.text = I18n.T("common.goto");
            }
        }

        TutorialHighlightTargetMarker tutorialHighlight = button.GetComponent<TutorialHighlightTargetMarker>();

        // Items are reused for different quests, so the tutorial marker is added or removed on
        // every refresh to keep only the highlighted entry marked.
        if (addHighLight)
        {
            if (tutorialHighlight == null)
            {
                tutorialHighlight = button.gameObject.AddComponent<TutorialHighlightTargetMarker>();
            }

            tutorialHighlight.ID = "RecommendedQuestItemButton";
        }
        else if (tutorialHighlight != null)
        {
            UnityEngine.Object.Destroy(tutorialHighlight);
        }
    }

    /// <summary>
    /// Set the status of the extend reward items part.
    /// </summary>
    private void setExtendStatus()
    {
        if (ExtendStatus == (int)ExtendStatusEnum.Opening)
        {
            this.openExtend();
        }
        else if (ExtendStatus == (int)ExtendStatusEnum.Closing)
        {
            this.closeExtend();
        }
        else if (ExtendStatus == (int)ExtendStatusEnum.Closed)
        {
            this.closedExtend();
        }
    }

    /// <summary>
    /// Init the reward item grid.
    /// </summary>
    private void setGridItems()
    {
        // Rewards fill the slots in a fixed order: resources first, then up to four items. Any
        // reward beyond the number of slots is dropped silently. Example: with 3 slots and rewards
        // EXP, food, wood and stone, stone is not shown.
        int index = 0;
        int length = rewardItems.Length;

        var taskGDS = TaskProxy.Instance.getTaskGDS(taskVO, true);
        if (taskGDS != null)
        {
            if (taskGDS.REWARD_EXP > 0 && index < length)
            {
                this.setResourceData(index, taskGDS.REWARD_EXP, TaskRewardType.EXP);
                index++;
            }
            if (taskGDS.REWARD_FOOD > 0 && index < length)
            {
                this.setResourceData(index, taskGDS.REWARD_FOOD, TaskRewardType.FOOD);
                index++;
            }
            if (taskGDS.REWARD_WOOD > 0 && index < length)
            {
                this.setResourceData(index, taskGDS.REWARD_WOOD, TaskRewardType.WOOD);
                index++;
            }
            if (taskGDS.REWARD_STONE > 0 && index < length)
            {
                this.setResourceData(index, taskGDS.REWARD_STONE, TaskRewardType.STONE);
                index++;
            }
            if (taskGDS.REWARD_ORE > 0 && index < length)
            {
                this.setResourceData(index, taskGDS.REWARD_ORE, TaskRewardType.ORE);
                index++;
            }
            if (taskGDS.REWARD_SILVER > 0 && index < length)
            {
                this.setResourceData(index, taskGDS.REWARD_SILVER, TaskRewardType.SILVER);
                index++;
            }
            if (taskGDS.REWARD_GOLD > 0 && index < length)
            {
                this.setResourceData(index, taskGDS.REWARD_GOLD, TaskRewardType.GOLD);
                index++;
            }
			if (taskGDS.REWARD_CLAN > 0 && index < length)
            {
                this.setResourceData(index, taskGDS.REWARD_CLAN, TaskRewardType.CLAN);
                index++;
            }
            if (taskGDS.ITEM_ID1 > 0 && index < length)
            {
                this.setItemData(index, taskGDS.ITEM_COUNT1, TaskRewardType.ITEM, taskGDS.ITEM_ID1);
                index++;
            }
            if (taskGDS.ITEM_ID2 > 0 && index < length)
            {
                this.setItemData(index, taskGDS.ITEM_COUNT2, TaskRewardType.ITEM, taskGDS.ITEM_ID2);
                index++;
            }
            if (taskGDS.ITEM_ID3 > 0 && index < length)
            {
                this.setItemData(index, taskGDS.ITEM_COUNT3, TaskRewardType.ITEM, taskGDS.ITEM_ID3);
                index++;
            }
            if (taskGDS.ITEM_ID4 > 0 && index < length)
            {
                this.setItemData(index, taskGDS.ITEM_COUNT4, TaskRewardType.ITEM, taskGDS.ITEM_ID4);
                index++;
            }
        }

        // Slots left over from a previous quest that had more rewards are hidden here.
        if (index < length)
        {
            for (int i = index; i < length; i++)
            {
                rewardItems[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Task goto target.
    /// </summary>
    private void taskGotoTarget()
    {
        TaskProxy.Instance.taskGoto(this.taskVO);

        this.SendMessageUpwards("hideTaskWindow");
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>The height.</returns>
    public float getHeight()
    {
        float height = bodyHeight;

        // State 2 counts as expanded because the panel is still visible while it shrinks.
        if (ExtendStatus == (int)ExtendStatusEnum.Opening || ExtendStatus == (int)ExtendStatusEnum.Closing)
        {
            height = getExtendedHeight();
        }
        
        return height;
    }

    /// <summary>
    /// Gets the extended height.
    /// </summary>
    /// <returns>The extended height.</returns>
    public float getExtendedHeight()
    {
        // reward sits below the item origin, so its localPosition.y is usually negative.
        // Subtracting it adds that offset to the height. Example: grid 80 at y -60 gives 80 + 60 +
        // 6 = 146.
        return gridHeight - reward.transform.localPosition.y + FRAME_BLANK;
    }

    /// <summary>
    /// Unlike getHeight, a collapsing entry counts as its collapsed height here.
    /// </summary>
    public float getAcceptingHeight()
	{
	    float height = bodyHeight;

	    if (ExtendStatus == (int)ExtendStatusEnum.Opening)
	    {
			height = getExtendedHeight();
	    }

		return height;
	}

    /// <summary>
    /// Accept task.
    /// </summary>
    private void acceptTask()
    {
        // The disabled state guards against double claims. The button stays disabled until the
        // claim animation ends or the request fails.
        if (button.state == UIButtonColor.State.Disabled)
        {
            return;
        }

		Utils.disabledButton(button);
        NetProxy.Instance.OnAcceptTask(taskVO.getCompletedTaskId(), callbackAcceptTask, (receive) => 
        {
        	// the item may have been destroyed before the response arrived
            if (this != null && button != null) 
            {
                Utils.enabledButton(button);
            }
        });
    }

    /// <summary>
    /// Callbacks the accept task.
    /// the animation sequence is: AcceptAni.
    ///                      And   RewardsAni.
    ///                      And   CloseExtendAni.
    ///                      And   ChangeAni (it will change the data of item, play the rotate animation and leave off).
    /// </summary>
    private void callbackAcceptTask()
    {
		// The response can arrive after the item was destroyed or hidden. Unity's overloaded ==
		// reports a destroyed object as null.
		if (this == null || !gameObject.activeSelf)
		{
			return;
		}

        SendMessageUpwards("updateTasksPoint");
        
        isAccepting = true;
        // Opening the rewards, even when the quest was collapsed, starts the chain:
        // onRewardTweenFinish, then acceptAniStartJump, then taskItemAnimationFinished, then
        // closeExtend, then rotateBodytoChange, then onBodyTweenFinish.
        ExtendStatus = (int)ExtendStatusEnum.Opening;
        
        this.sendUpwardsRefreshTransform();

        this.openExtend();
    }

    /// <summary>
    /// Acceptes the ani start jump.
    /// </summary>
    protected void acceptAniStartJump()
    {
        // The chain needs slot 0 to be active. A quest with no rewards skips the jumps and closes
        // the panel directly.
        if (rewardItems[0].gameObject.activeSelf == true)
        {
            rewardItems[0].playAnimation();
        }
        else
        {
            this.Invoke("closeExtend", 0.2f);
        }
    }

    /// <summary>
    /// Tasks the item animation finished.
    /// </summary>
    /// <param name="index">Index.</param>
    public void taskItemAnimationFinished(int index)
    {
        // Each finished reward hands off to the next active slot. The chain stops at the first
        // hidden slot or at the end of the array, and then the panel closes.
        if ((index + 1) < rewardItems.Length)
        {
            if (rewardItems[index + 1].gameObject.activeSelf == true)
            {
                rewardItems[index + 1].playAnimation();
            }
            else
            {
                this.Invoke("closeExtend", 0.2f);
            }
        }
        else
        {
            this.Invoke("closeExtend", 0.2f);
        }
    }

    /// <summary>
    /// Rotates the bodyto change.
    /// </summary>
    public void rotateBodytoChange()
    {
        this.rotateBody();
    }

    /// <summary>
    /// Changes the new data.
    /// </summary>
    private void changeNewData()
    {
        isAccepting = false;

		// The body rotates back first, and then the new data is applied while the item is turned
		// away.
		this.reverseBody();
        
        if (acceptTempVO != null)
		{
			initData(acceptTempVO);
			acceptTempVO = null;
		}

		Utils.enabledButton(button);
    }

    /// <summary>
    /// Determines whether this instance is accept animation.
    /// </summary>
    /// <returns><c>true</c> if this instance is accept animation; otherwise, <c>false</c>.</returns>
    private bool isAcceptAnimation()
    {
        return isAccepting;
    }

    /// <summary>
    /// Determines whether this instance is body rotated.
    /// </summary>
    /// <returns><c>true</c> if this instance is body rotated; otherwise, <c>false</c>.</returns>
    private bool isBodyRotated()
    {
        return body.GetComponent<TweenRotation>().direction == AnimationOrTween.Direction.Forward;
    }

    /// <summary>
    /// Sends the upwards refresh transform.
    /// </summary>
    private void sendUpwardsRefreshTransform()
    {
        SendMessageUpwards("refreshKingdomTasksTransform", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Sends the upwards set item position.
    /// </summary>
    private void sendUpwardsSetItemPosition()
    {
        SendMessageUpwards("setItemExpendChangedPosition", this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Opens the extend.
    /// </summary>
    private void openExtend()
    {
        this.openedExtend();
        reward.GetComponent<TweenScale>().PlayForward();

        // The frame grows by the grid height on top of the collapsed height that was stored.
        frame.height = System.Convert.ToInt32(gridHeight + frameHeight);
        statu.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Closes the extend.
    /// </summary>
    private void closeExtend()
    {
        reward.GetComponent<TweenScale>().PlayReverse();
        // statu is rotated 90 degrees while collapsed and 0 degrees while expanded.
        statu.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));
    }

    /// <summary>
    /// Openeds the extend.
    /// </summary>
    private void openedExtend()
    {
        reward.SetActive(true);
    }

    /// <summary>
    /// Closeds the extend.
    /// </summary>
    protected void closedExtend()
    {
        reward.SetActive(false);
    }

    /// <summary>
    /// Rotates the body.
    /// </summary>
    private void rotateBody()
    {
        body.GetComponent<TweenRotation>().PlayForward();
    }

    /// <summary>
    /// Reverses the body.
    /// </summary>
    private void reverseBody()
    {
        body.GetComponent<TweenRotation>().PlayReverse();
    }

    /// <summary>
    /// Sets the resource data.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="rewardCount">Reward count.</param>
    /// <param name="rewardType">Reward type.</param>
    private void setResourceData(int index, int rewardCount, TaskRewardType rewardType)
    {
        setRewardData(index, rewardCount, rewardType, 0);
    }

    /// <summary>
    /// Sets the item data.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="rewardCount">Reward count.</param>
    /// <param name="rewardType">Reward type.</param>
    /// <param name="id">Identifier.</param>
    private void setItemData(int index, int rewardCount, TaskRewardType rewardType, int id)
    {
        setRewardData(index, rewardCount, rewardType, id);
    }

    /// <summary>
    /// Sets the reward data.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="rewardCount">Reward count.</param>
    /// <param name="rewardType">Reward type.</param>
    /// <param name="id">Identifier.</param>
    private void setRewardData(int index, int rewardCount, TaskRewardType rewardType, int id)
    {
        if (!rewardItems[index].gameObject.activeSelf)
        {
            rewardItems[index].gameObject.SetActive(true);
        }

        rewardItems[index].initData(rewardCount, rewardType, index, id);
    }
}
