/*
 * Drives one row of the alliance task list. initData fills the icon, type, reward slots and a
 * one-second updateLefttime timer; that timer tints the row and relabels the button from the
 * task's closing, starting or completed state. Tapping the body toggles a reward panel through
 * ExtendStatus and a TweenScale, and the parent re-lays out the rows through SendMessageUpwards
 * and getHeight. Collecting a completed task runs a chain: server accept, the panel opens, each
 * reward slot animates in turn, the panel closes, the body rotates, then the row loads data
 * stashed in acceptTempVO or asks its parent to destroy it. While isAccepting is set, initData
 * only stashes data, updateLefttime skips and onClickButton returns early.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;

public class AllianceTaskItem : ViewListItem
{
    public override string Type
    {
        get
        {
            return TypeName;
        }
    }
    /// <summary>
    /// Type returns this shared static value, so every instance reports the same name, and
    /// reassigning it changes all of them.
    /// </summary>
    public static string TypeName = "TaskItem";

    #region Unity inspector UI
    public UISprite ico;
    public UISprite icoBorder;

    public UILabel taskType;
    public UILabel leftTime;
    public UILabel time;

    public UILabel buttonText;

    public GameObject body;
    public GameObject reward;
    public TaskRewardItem[] rewardItems;

    public UISprite frame;
    public UISprite bg;
    public UIButton button;
    public Transform statu;

    public UISprite rewardBg;
    public UISprite rewardBack;

    public TweenRotation refreshRotationTween;

    public UIProgressBar percent;
    /// <summary>
    /// Reward background colors as set in the inspector, captured by initUI and restored by
    /// updateLefttime for tasks that are neither starting nor completed; if initUI has not run they
    /// stay at default(Color), which is transparent black.
    /// </summary>
    private Color rewardBgColor;
    private Color rewardBackColor;
    #endregion

    #region data
    public WelveLia.AllianceTaskVO taskVO
    {
        get;
        set;
    }

    /// <summary>
    /// Heights cached on the first initData; bodyHeight == 0 is the not-yet-cached sentinel, so a
    /// collider of zero height would be re-read on every call.
    /// </summary>
    private float bodyHeight;
    private float gridHeight;
    private int frameHeight;

    /// <summary>
    /// Holds an ExtendStatusEnum value as int: Opening means the reward panel is shown or opening,
    /// Closing means its scale tween is reversing, Closed means it is hidden at the collapsed frame
    /// height.
    /// </summary>
    private int ExtendStatus;
    /// <summary>
    /// Set by callbackAcceptTask and cleared only by changeNewData.
    /// </summary>
    private bool isAccepting;

    /// <summary>
    /// Latest data received during the accept animation; changeNewData applies it once the body
    /// rotation ends, and if it is null the item asks its parent to destroy it.
    /// </summary>
    private WelveLia.AllianceTaskVO acceptTempVO;

    #endregion

    #region color
    /// <summary>
    /// Tints for bg and both reward backgrounds, chosen in updateLefttime by task state.
    /// </summary>
    private readonly Color TASK_STARTING_COLOR = new Color(1f, 0.42f, 1f);
    private readonly Color TASK_COMPLETE_COLOR = new Color(0.42f, 1f, 0.42f);
    private readonly Color TASK_NORMAL_COLOR = Color.white;
    #endregion
    /// <summary>
    /// Padding added by getExtendedHeight to the expanded row height.
    /// </summary>
    private const int FRAME_BLANK = 6;

    public void OnDestroy()
    {
        // Stops the one-second updateLefttime repeat and any pending delayed step of the accept or
        // refresh animations.
        CancelInvoke();
    }

    public override void initUI()
    {
        transform.Reset ();
        // Kept so updateLefttime can undo the state tints on rewardBg and rewardBack.
        rewardBgColor = rewardBg.color;
        rewardBackColor = rewardBack.color;
    }

    public void initData(WelveLia.AllianceTaskVO taskVO)
    {
        // During the accept animation new data only replaces any earlier stashed value;
        // changeNewData applies it after isAccepting is cleared.
        if (isAcceptAnimation())
        {
            acceptTempVO = taskVO;
            return;
        }

        this.taskVO = taskVO;

        // Cached here, before any code below changes frame.height, so frameHeight is the collapsed
        // height.
        if (bodyHeight == 0)
        {
            bodyHeight = GetComponent<BoxCollider>().size.y;
            gridHeight = reward.GetComponent<BoxCollider>().size.y;
            frameHeight = frame.height;
        }

        // Completed tasks are forced closed; setExtendStatus below then hides the reward panel via
        // closedExtend.
        if (taskVO.isTaskCompleted())
        {
            ExtendStatus = (int)ExtendStatusEnum.Closed;
            frame.height = frameHeight;
        }

        setIco();
        setIcoBorder();
        setTypeName();

        Utils.enabledButton(button);


        // Calling InvokeRepeating again with the same name would add a second timer, so a
        // re-initialized item would update twice per second; the 0 s delay also refreshes the
        // labels at once.
        if (IsInvoking("updateLefttime"))
        {
            CancelInvoke("updateLefttime");
        }
        InvokeRepeating("updateLefttime", 0f, 1f);

        // Re-applies the current ExtendStatus so a reused item keeps its panel open or closed in
        // step with the new data.
        setExtendStatus();

        setGridItems();
    }

    private void setIco()
    {
        string iconName = TaskProxy.Instance.getAllianceTaskIcoSpriteName(taskVO);

        ico.spriteName = iconName;
    }

    private void setIcoBorder()
    {
        icoBorder.spriteName = TaskProxy.Instance.getAllianceTaskBorderSpriteName(taskVO);
    }

    private void setTypeName()
    {
        taskType.text = TaskProxy.Instance.getAllianceTaskType(taskVO);
    }

    /// <summary>
    /// Starting tasks show the countdown and progress, completed ones hide both labels, and any
    /// other state shows the task's full duration from ApiAllianceTaskVO.time.
    /// </summary>
    private void setLefttime()
    {
        if (taskVO != null && (taskVO.isTaskStarting() || taskVO.isTaskCompleted()))
        {
            leftTime.gameObject.SetActive(taskVO.isTaskStarting());

            if (leftTime.gameObject.activeSelf)
            {
                leftTime.text = Formatter.FormatTime(taskVO.leftTime(), false);
                percent.value = taskVO.percent();
            }
            if (time.gameObject.activeSelf)
            {
                time.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!time.gameObject.activeSelf)
            {
                time.gameObject.SetActive(true);
            }
            time.text = Formatter.FormatTime(taskVO.ApiAllianceTaskVO.time, false);
            if (leftTime.gameObject.activeSelf)
            {
                leftTime.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Completed tasks get the green collect button; otherwise the blue sprite, with begin for
    /// closing tasks, or help or speedup for starting ones as isShowHelp decides.
    /// </summary>
    private void setButtonText()
    {
        if (taskVO.isTaskCompleted())
        {
            if (!button.gameObject.activeSelf)
            {
                button.gameObject.SetActive(true);
            }

            button.normalSprite = "greenbtn";
            buttonText.text = I18n.T("common.collect");
        }
        else
        {
			button.normalSprite = ("walldefense_blue");

            if (taskVO.isTaskClosing())
            {
                buttonText.text = I18n.T("common.begin");
            }
            else if (taskVO.isTaskStarting())
            {
                if (isShowHelp(CityProxy.Instance.GetAllianceQuestWorker()))
                {
                    buttonText.text = I18n.T("common.help");
                }
                else
                {
                    buttonText.text = I18n.T("common.speedup");
                }
            }
        }
    }

    public void onClickButton()
    {
        // Ignored while the accept animation runs, so the chain cannot be restarted or mixed with
        // another request.
        if (isAcceptAnimation())
        {
            return;
        }
        if (taskVO.isTaskCompleted())
        {
            acceptAllianceTask();
        }
        else if (taskVO.isTaskClosing())
        {
            // The parent's DisableAllButtons handler runs before the start request; on success an
            // open panel is closed, and on failure the parent's setTaskItemButtons handler is
            // called. Without DontRequireReceiver, Unity logs an error if no ancestor handles
            // these messages.
            SendMessageUpwards("DisableAllButtons");
            NetProxy.Instance.OnStartAllianceTask((int)TaskType.TASK_ALLIANCE, taskVO.pos, () =>
            {
                // The callback can arrive after the item is destroyed; Unity's overloaded ==
                // reports a destroyed object as null.
                if (this == null)
                {
                    return;
                }
                if (ExtendStatus == (int)ExtendStatusEnum.Opening)
                {
                    ExtendStatus = (int)ExtendStatusEnum.Closing;
                    setExtendStatus();
                }
            }, () =>
            {
                SendMessageUpwards("setTaskItemButtons");
            });
        }
        else if (taskVO.isTaskStarting())
        {
            Worker worker = CityProxy.Instance.GetAllianceQuestWorker();

            // A special task whose worker has forHelp == 0 asks the alliance for help; any other
            // starting task opens the speed-up item window. Both refresh the parent's task points
            // when done.
            if (isShowHelp(worker))
            {
                NetProxy.Instance.RequestAllianceHelp(worker.id, PlayerProxy.Instance.allianceID, delegate()
                {
                    SendMessageUpwards("updateTasksPoint");
                }, null);
            }
            else
            {
                QuickWindow.instance.Show("speedup_item_content", ItemProxy.Instance.getSpeedupItemData(worker), delegate()
                {
                    SendMessageUpwards("updateTasksPoint");
                }, true);
            }
        }
    }

    public void onClickBody()
    {
        // Tapping the body collects a completed task, like the button; otherwise Closed becomes
        // Opening and the parent re-lays out at once, Opening becomes Closing, and Closing is left
        // as is so closeExtend runs again.
        if (taskVO.isTaskCompleted())
        {
            acceptAllianceTask();
        }
        else
        {
            if (ExtendStatus == (int)ExtendStatusEnum.Closed)
            {
                ExtendStatus = (int)ExtendStatusEnum.Opening;
                sendUpwardsRefreshTransform();
            }
            else if (ExtendStatus == (int)ExtendStatusEnum.Opening)
            {
                ExtendStatus = (int)ExtendStatusEnum.Closing;
            }

            setExtendStatus();
        }
    }

    public void onBodyTweenFinish()
    {
        // isBodyRotated tells the forward rotation apart from the reverse one played by
        // changeNewData, so only the forward one swaps in the new data.
        if (isBodyRotated())
        {
            changeNewData();
        }

        SendMessageUpwards("OnClaimKingdomItemTransitionCompleteMessage");
    }

    public void onRewardTweenFinish()
    {
        // Reverse means the panel has just finished closing: the row collapses, the parent re-lays
        // out, and during an accept the body rotation follows after 0.2 s. A forward finish during
        // an accept starts the reward slot chain after 0.2 s.
        if (reward.GetComponent<TweenScale>().direction == AnimationOrTween.Direction.Reverse)
        {
            ExtendStatus = (int)ExtendStatusEnum.Closed;
            frame.height = frameHeight;

            closedExtend();

            sendUpwardsRefreshTransform();


            if (isAcceptAnimation())
            {
                Invoke("rotateBodytoChange", 0.2f);                
            }
        }
        else
        {
            if (isAcceptAnimation())
            {
                Invoke("acceptAniStartJump", 0.2f);  
            }
        }
        // The parent is told of the size change at either end of the tween, with this item as the
        // argument.
        sendUpwardsSetItemPosition();
    }

    private void setExtendStatus()
    {
        if (ExtendStatus == (int)ExtendStatusEnum.Opening)
        {
            openExtend();
        }
        else if (ExtendStatus == (int)ExtendStatusEnum.Closing)
        {
            closeExtend();
        }
        else if (ExtendStatus == (int)ExtendStatusEnum.Closed)
        {
            closedExtend();
        }
    }

    private void setGridItems()
    {
        // Slots are filled in a fixed order: loyalty, fund, food, wood, stone, ore, the configured
        // item, then gifts, skipping zero amounts and stopping at the slot count. With 4 slots,
        // loyalty 50 and food 200 fill slots 0 and 1, and slots 2 and 3 are hidden. With no config
        // every slot is hidden.
        int itemIndex = 0;
        int itemLength = rewardItems.Length;

        AllianceTaskGDS config = taskVO.AllianceTaskGDS;
        if (config != null)
        {
            if (config.ALLIANCE_LOYALTY > 0 && itemIndex < itemLength)
            {
                setResourceData(itemIndex, config.ALLIANCE_LOYALTY, TaskRewardType.LOYALTY);
                itemIndex += 1;
            }

            if (config.ALLIANCE_FUND > 0 && itemIndex < itemLength)
            {
                setResourceData(itemIndex, config.ALLIANCE_FUND, TaskRewardType.FUND);
                itemIndex += 1;
            }

            if (config.REWARD_FOOD > 0 && itemIndex < itemLength)
            {
                setResourceData(itemIndex, config.REWARD_FOOD, TaskRewardType.FOOD);
                itemIndex += 1;
            }
            if (config.REWARD_WOOD > 0 && itemIndex < itemLength)
            {
                setResourceData(itemIndex, config.REWARD_WOOD, TaskRewardType.WOOD);
                itemIndex += 1;
            }
            if (config.REWARD_STONE > 0 && itemIndex < itemLength)
            {
                setResourceData(itemIndex, config.REWARD_STONE, TaskRewardType.STONE);
                itemIndex += 1;
            }
            if (config.REWARD_ORE > 0 && itemIndex < itemLength)
            {
                setResourceData(itemIndex, config.REWARD_ORE, TaskRewardType.ORE);
                itemIndex += 1;
            }

            if (config.ITEM_ID > 0 && itemIndex < itemLength)
            {
                // Only ITEM_ID > 0 decides whether this row shows; its count comes from
                // ITEM_COUNT.
                setItemData(itemIndex, config.ITEM_COUNT, TaskRewardType.ITEM, config.ITEM_ID);
                itemIndex += 1;
            }

            // Gift entries are read as [?, id, count]. Like the rows above, this loop stops once
            // itemIndex reaches the slot count.
            foreach (var giftItem in taskVO.gifts)
            {
                if (itemIndex >= itemLength)
                {
                    break;
                }
                setItemData(itemIndex, giftItem[2], TaskRewardType.ALLIANCE_GIFT, giftItem[1]);
                itemIndex++;
            }
        }

        if (itemIndex < itemLength)
        {
            for (int i = itemIndex; i < itemLength; i++)
            {
                rewardItems[i].gameObject.SetActive(false);
            }
        }
    }

    private void setResourceData(int index, int rewardCount, TaskRewardType rewardType)
    {
        setRewardData(index, rewardCount, rewardType, 0);
    }
    private void setItemData(int index, int rewardCount, TaskRewardType rewardType, int id)
    {
        setRewardData(index, rewardCount, rewardType, id);
    }

    /// <summary>
    /// Reactivates a slot hidden by an earlier setGridItems and hands it its own index, which the
    /// slot animation chain reports back.
    /// </summary>
    private void setRewardData(int index, int rewardCount, TaskRewardType rewardType, int id)
    {
        if (!rewardItems[index].gameObject.activeSelf)
        {
            rewardItems[index].gameObject.SetActive(true);
        }

        rewardItems[index].initData(rewardCount, rewardType, index, id);
    }

    /// <summary>
    /// Closed rows use bodyHeight; Opening and Closing use the extended height, since the panel is
    /// still visible while its reverse tween plays.
    /// </summary>
    public float getHeight()
    {
        float height = bodyHeight;

        if (ExtendStatus == (int)ExtendStatusEnum.Opening || ExtendStatus == (int)ExtendStatusEnum.Closing)
        {
            height = getExtendedHeight();
        }

        return height;
    }

    /// <summary>
    /// With gridHeight 120 and the reward panel at local y -80, this gives 120 + 80 + 6 = 206; a
    /// lower, more negative panel position makes the row taller.
    /// </summary>
    public float getExtendedHeight()
    {
        return (gridHeight - reward.transform.localPosition.y + FRAME_BLANK);
    }

    /// <summary>
    /// Like getHeight, but counts Closing as collapsed.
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

    private void acceptAllianceTask()
    {
        // The button is disabled below while a request is in flight, or by disableButton, and that
        // blocks a second accept. No request is sent when there is no alliance quest worker.
        if (button.state == UIButtonColor.State.Disabled)
        {
            return;
        }

        Worker worker = CityProxy.Instance.GetAllianceQuestWorker();
        if (worker != null)
        {
            Utils.disabledButton(button);

            long workerID = 0;
            workerID = worker.id;

            NetProxy.Instance.OnAcceptAllianceTask(
                (int)TaskType.TASK_ALLIANCE,
                this.taskVO.pos,
                workerID,
            callbackAcceptTask,
            delegate(SELSAVIO.Net.ServerPacket.Error receive)
            {
                // On failure the button is re-enabled for a retry, unless the item has been
                // destroyed meanwhile.
                if (this != null && button != null)
                {
                    Utils.enabledButton(button);
                }
            });
        }
    }

    private void callbackAcceptTask()
    {
        // A destroyed or inactive item ignores the success, so isAccepting stays false and no
        // animation starts.
        if (this == null || !gameObject.activeSelf)
            return;

        SendMessageUpwards("updateTasksPoint");
        isAccepting = true;
        // The forward scale tween started by openExtend ends in onRewardTweenFinish, which
        // schedules acceptAniStartJump.
        ExtendStatus = (int)ExtendStatusEnum.Opening;
        sendUpwardsRefreshTransform();
        openExtend();
    }

    protected void acceptAniStartJump()
    {
        // The chain starts at slot 0; each item reports back through taskItemAnimationFinished.
        // With slot 0 hidden the panel closes directly.
        if (rewardItems[0].gameObject.activeSelf)
        {
            rewardItems[0].playAnimation();
        }
        else
        {
            Invoke("closeExtend", 0.2f);
        }
    }

    /// <summary>
    /// With 4 slots and slot 2 hidden, finishing 0 plays 1, and finishing 1 finds 2 hidden and
    /// closes the panel after 0.2 s; finishing the last slot also closes it.
    /// </summary>
    public void taskItemAnimationFinished(int index)
    {
        if (index + 1 < rewardItems.Length)
        {
            if (rewardItems[index + 1].gameObject.activeSelf)
            {
                rewardItems[index + 1].playAnimation();
            }
            else
            {
                Invoke("closeExtend", 0.2f);
            }
        }
        else
        {
            Invoke("closeExtend", 0.2f);
        }
    }

    public void rotateBodytoChange()
    {
        rotateBody();
    }

    private void changeNewData()
    {
        // isAccepting must be cleared before initData below, or initData would stash the data
        // again.
        isAccepting = false;
        Utils.enabledButton(button);

        // Plays the rotation back; its finish reaches onBodyTweenFinish with a Reverse direction
        // and swaps no data.
        reverseBody();

        if (acceptTempVO != null)
        {
            initData(acceptTempVO);
            acceptTempVO = null;
        }
        else
        {
            // No newer data arrived during the animation, so this item is sent to the parent's
            // DestroyAllianceTaskItem handler.
            SendMessageUpwards("DestroyAllianceTaskItem", this);
        }
    }

    public bool isAcceptAnimation()
    {
        return isAccepting;
    }

    private bool isBodyRotated()
    {
        // Forward means the last rotation played was rotateBody rather than reverseBody.
        return body.GetComponent<TweenRotation>().direction == AnimationOrTween.Direction.Forward;
    }

    protected void updateLefttime()
    {
        // Skipped during the accept animation so labels and tints stay as they are until
        // changeNewData reloads the item.
        if (isAcceptAnimation())
            return;

        bool isStarting = taskVO != null && taskVO.isTaskStarting();
        bool isCompleted = taskVO != null && taskVO.isTaskCompleted();

        if (isCompleted)
        {
            leftTime.gameObject.SetActive(false);
            if (time.gameObject.activeSelf)
            {
                time.gameObject.SetActive(false);
            }
            if (!button.gameObject.activeSelf)
            {
                button.gameObject.SetActive(true);
            }


            button.normalSprite = "greenbtn";
            buttonText.text = I18n.T("common.collect");

            // Completed rows get the green tint on the body and on both reward backgrounds.
            bg.color = TASK_COMPLETE_COLOR;

            rewardBg.color = TASK_COMPLETE_COLOR;
            rewardBack.color = TASK_COMPLETE_COLOR;
        }
        else
        {
			button.normalSprite = "walldefense_blue";
            if (isStarting)
            {
                if (!leftTime.gameObject.activeSelf)
                {
                    leftTime.gameObject.SetActive(true);
                }
                leftTime.text = Formatter.FormatTime(taskVO.leftTime(), false);

                percent.value = taskVO.percent();

                if (time.gameObject.activeSelf)
                {
                    time.gameObject.SetActive(false);
                }
                if (isShowHelp(CityProxy.Instance.GetAllianceQuestWorker()))
                {
                    buttonText.text = I18n.T("common.help");
                }
                else
                {
                    buttonText.text = I18n.T("common.speedup");
                }


                bg.color = TASK_STARTING_COLOR;


                rewardBg.color = TASK_STARTING_COLOR;
                rewardBack.color = TASK_STARTING_COLOR;
            }
            else
            {
                if (!time.gameObject.activeSelf)
                {
                    time.gameObject.SetActive(true);
                }
                time.text = Formatter.FormatTime(taskVO.ApiAllianceTaskVO.time, false);
                if (leftTime.gameObject.activeSelf)
                {
                    leftTime.gameObject.SetActive(false);
                }

                // The button text changes only for closing tasks; in any other state here the
                // previous text stays.
                if (taskVO.isTaskClosing())
                {
                    buttonText.text = I18n.T("common.begin");
                }

                bg.color = TASK_NORMAL_COLOR;


                // Restores the inspector colors captured in initUI rather than TASK_NORMAL_COLOR.
                rewardBg.color = rewardBgColor;
                rewardBack.color = rewardBackColor;
            }
        }
    }

    private void openExtend()
    {
        openedExtend();

        reward.GetComponent<TweenScale>().PlayForward();

        // The frame grows by the panel height: frameHeight 90 plus gridHeight 120 gives 210, and
        // Convert.ToInt32 rounds a fractional sum to the nearest integer, ties to even.
        // onRewardTweenFinish restores the collapsed height.
        frame.height = Convert.ToInt32(gridHeight + frameHeight);

        statu.localRotation = Quaternion.Euler(Vector3.zero);
    }

    private void closeExtend()
    {
        // Only starts the reverse scale; the Closed status, frame height and hiding follow in
        // onRewardTweenFinish when it ends.
        reward.GetComponent<TweenScale>().PlayReverse();

        statu.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
    }

    private void openedExtend()
    {
        reward.SetActive(true);
    }

    protected void closedExtend()
    {
        reward.SetActive(false);
    }

    private void rotateBody()
    {
        body.GetComponent<TweenRotation>().PlayForward();
    }
    private void reverseBody()
    {
        body.GetComponent<TweenRotation>().PlayReverse();
    }

    private void sendUpwardsRefreshTransform()
    {
        // DontRequireReceiver avoids an error when no ancestor handles the message.
        gameObject.SendMessageUpwards("refreshAllianceTasksTransform", SendMessageOptions.DontRequireReceiver);
    }

    private void sendUpwardsSetItemPosition()
    {
        gameObject.SendMessageUpwards("setItemExpendChangedPosition", this, SendMessageOptions.DontRequireReceiver);
    }

    public void playRefreshRotation()
    {
        // Forces the row closed, blocks taps by disabling the collider and fades the labels and
        // icons to 25% alpha while the rotation loops.
        ExtendStatus = (int)ExtendStatusEnum.Closed;
        frame.height = frameHeight;
        setExtendStatus();

        GetComponent<BoxCollider>().enabled = false;

        float alpha = 0.25f;
        Color color = taskType.color;
        color.a = alpha;
        taskType.color = color;

        color = time.color;
        color.a = alpha;
        time.color = color;

        color = ico.color;
        color.a = alpha;
        ico.color = color;

        color = icoBorder.color;
        color.a = alpha;
        icoBorder.color = color;

        refreshRotationTween.style = UITweener.Style.Loop;
        refreshRotationTween.PlayForward();
    }

    public void stopRefreshRotation()
    {
        // Switching to Once ends the looping; 0.2 s later the collider and full alpha come back.
        refreshRotationTween.style = UITweener.Style.Once;

        Invoke("afterStopRefreshRotation", 0.2f);
    }

    protected void afterStopRefreshRotation()
    {
        GetComponent<BoxCollider>().enabled = true;

        float alpha = 1f;
        Color color = taskType.color;
        color.a = alpha;
        taskType.color = color;

        color = time.color;
        color.a = alpha;
        time.color = color;

        color = ico.color;
        color.a = alpha;
        ico.color = color;

        color = icoBorder.color;
        color.a = alpha;
        icoBorder.color = color;
    }

    /// <summary>
    /// Halves the label alpha alongside Utils.disabledButton; enabledButton reverses both.
    /// </summary>
    public void disableButton()
    {
        Utils.disabledButton(button);
        Color color = buttonText.color;
        color.a = 0.5f;
        buttonText.color = color;
    }
    
    public void enabledButton()
    {
        Utils.enabledButton(button);
        Color color = buttonText.color;
        color.a = 1f;
        buttonText.color = color;
    }

    private bool isShowHelp(Worker worker)
    {
        // A null worker always means speed-up rather than help.
        return taskVO.isSpecialTask() && worker != null && worker.forHelp == 0;
    }
}
