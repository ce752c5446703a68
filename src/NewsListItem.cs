/*
 * Shows one news message row with an optional reward strip. SetData fills the header, message text
 * and reward list view, sizes the background, and 0.2 seconds later reports the row height through
 * OnHeightChange so the owning list can lay rows out. When a reward is still unclaimed and has an
 * expiry time, UpdateRewardTime runs every second to refresh the countdown, and it disables the
 * claim button once LeftTime goes negative. Claiming raises OnCollectHandler with the content, and
 * a click on a URL in the message raises OnClickHandler. The reward list view pulls its rows from
 * the rewards field through GetItem and GetTotal, which Awake wires in.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using WelveLia;
using SELSAVIO;
using SELSAVIO.I18N;

public class NewsListItem : ViewListItem
{
    public UILabel lblTitle;
    public UILabel lblTime;
    public UIButton btnCollect;
    public UILabel lblCollect;
    public UILabel lblReward;
    public UISprite bg;
    public RewardListItem rewardTemplate;
    public UILabel lblContent;
    public GameObject rewardGroup;
    public UILabel lblRewardTime;
    public GKListView rewardListView;

    public static string TypeName = "NewsListItem";

    /// <summary>
    /// Assigned in SetData before ReloadData, because GetTotal and GetItem read it.
    /// </summary>
    private List<RewardVO> rewards;
    /// <summary>
    /// The height reported through OnHeightChange. Layout sets it when there is a reward, and
    /// SetData derives it from the background height when there is none.
    /// </summary>
    private float itemHeight;
    private NewsContent content;

    /// <summary>
    /// Lower bound for the background height in both layouts.
    /// </summary>
    const int minHeight = 370;
    public NewsListItem()
    {
    }

    public override string Type
    {
        get { return TypeName; }
    }

    public event Action<string> OnClickHandler;
    public event Action<int> OnHeightChange;
    public event Action<NewsContent> OnCollectHandler;

    public void Awake()
    {
        lblCollect.text = I18n.T("common.claim");
        rewardListView.itemForRowAtIndexPath = GetItem;
        rewardListView.numOfRows = GetTotal;
        lblReward.text = I18n.T("common.reward");
    }

    public void SetData(NewsContent messageVO)
    {
        content = messageVO;
        SetHead(messageVO);
        lblContent.text = "[242217]" + messageVO.Message;
        if (messageVO.HasReward)
        {
            rewardGroup.gameObject.SetActive(true);
            // Runs after the message text is set, so lblContent.height already matches the new
            // message.
            Layout();
            rewards = messageVO.rewards;
            rewardListView.ReloadData();
            float gridWidth = rewardListView.dragPanel.panel.baseClipRegion.z;
            // The number of whole cells that fit in the clip width, e.g. a width of 600 with
            // 120-wide cells gives 5.
            int maxNum = (int)(gridWidth / rewardListView.cellWidth);
            // When every reward fits, dragging is turned off and the row is centred, e.g. 3 cells
            // of 120 in 600 give a left margin of (600 - 360) / 2 + 20 = 140 and x positions 140,
            // 260 and 380.
            if (rewards.Count <= maxNum)
            {
                rewardListView.dragPanel.enabled = false;
                float leftMargin = (gridWidth - rewardListView.cellWidth * rewards.Count) / 2 + 20;  
                int i = 0;
                foreach (IListItem item in rewardListView.VisibleItems)
                {
                    Vector3 pos = (item as RewardListItem).transform.localPosition;
                    pos.x = leftMargin + rewardListView.cellWidth * i;
                    (item as RewardListItem).transform.localPosition = pos;
                    i++;
                }
            }
            else
            {
                rewardListView.dragPanel.enabled = true;
            }


        }
        else
        {
            rewardGroup.gameObject.SetActive(false);
            // With no reward the background is max(text height, 370) + 20, e.g. text 100 gives 390
            // and itemHeight 440.
            bg.height = Mathf.Max(lblContent.height, minHeight) + 20;
            itemHeight = 50 + bg.height;
        }
        // The height is reported after a short delay; if nobody has subscribed when it fires,
        // nothing is reported.
        Invoke("updateheight", 0.2f);
        // A countdown left running from the message this row showed before is stopped, so only the
        // current content drives the time label.
        if (IsInvoking("UpdateRewardTime"))
        {
            CancelInvoke("UpdateRewardTime");
        }

        // The countdown is shown only for an unclaimed reward that can expire, and the claim
        // button moves 40 units lower to leave room for it.
        if (content.HasReward&&!content.HasCollect && content.HasExpiredTime)
        {
            UpdateRewardTime();
            InvokeRepeating("UpdateRewardTime", 0, 1);
            btnCollect.transform.localPosition = new Vector3(523, -250, 0);
        }
        else
        {
            lblRewardTime.text = string.Empty;
            btnCollect.transform.localPosition = new Vector3(523, -210, 0);
        }
    }

    private void UpdateRewardTime()
    { 
        // A non-negative LeftTime is formatted into the "time" placeholder; once it goes negative
        // the repeat stops, the expired text is shown and the button is refreshed, which disables
        // it.
        if (content.LeftTime >= 0)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["time"] = Formatter.FormatTime(content.LeftTime,false);
            lblRewardTime.text = I18n.T("common.msgrewardtime",data);
        }
        else
        {
            CancelInvoke("UpdateRewardTime");
            lblRewardTime.text = I18n.T("common.msgrewardexpired");
            UpdateCollectButtonStatus();
        }
    }

    private void UpdateCollectButtonStatus()
    {
        if (content.HasReward)
        {
            btnCollect.gameObject.SetActive(true);
            // The button is disabled when the reward is claimed or expired. Only a claimed reward
            // gets the "claimed" caption, and an expired one keeps "claim".
            if (content.HasCollect || content.LeftTime < 0)
            {
                Utils.disabledButton(btnCollect);
                if (content.HasCollect)
                {
                    lblCollect.text = I18n.T("common.claimed");
                }
                else
                {
                    lblCollect.text = I18n.T("common.claim");
                }
            }
            else
            {
                Utils.enabledButton(btnCollect);
            }
        }
        else
        {
            btnCollect.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        // Looks up a URL in the message at the point where the UI camera last hit; plain text
        // yields an empty string and nothing is raised.
        string v = lblContent.GetUrlAtPosition(UICamera.lastHit.point);
        if (!string.IsNullOrEmpty(v))
        {
            OnClickHandler(v);
        }
    }

    public void OnCollect()
    {
        if (OnCollectHandler != null)
        {
            OnCollectHandler(content);
            // After the handler runs, each visible reward icon is handed to Utils.collectionItems.
            foreach (IListItem item in rewardListView.VisibleItems)
            {
                Utils.collectionItems((item as RewardListItem).ico_item);
            }
            
        }
    }
    
    void updateheight()
    {
        if (OnHeightChange != null)
        {
            OnHeightChange((int)itemHeight);
            CancelInvoke("updateheight");
        }
    }

    void addLinkToTitle()
    { 
        
    }

    void SetHead(NewsContent content)
    {
        if (content.HasTitleLink)
        {
            addLinkToTitle();
        }
        else
        {
            lblTitle.text = content.title;
        }
        UpdateCollectButtonStatus();
        lblTime.text = content.formatTime();
    }

    void Layout()
    {
        int h = lblContent.height;
        Vector3 v = rewardGroup.transform.localPosition;
        // The reward group starts 20 units below the bottom of the message text.
        v.y = lblContent.transform.localPosition.y - h - 20;
        rewardGroup.transform.localPosition = v;
        // e.g. text 100 high gives itemHeight 192 + 100 + 202 = 494 and a background of max(444,
        // 370) = 444.
        itemHeight = 192 + lblContent.height + 202;
        bg.height = Mathf.Max((int)itemHeight - 50, minHeight);
    }

    IListItem GetItem(GKListView listView, int index)
    {
        RewardListItem item = listView.DequeueReusableItem(RewardListItem.TypeName) as RewardListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(rewardTemplate) as RewardListItem;
        }
        item.SetData(rewards[index]);
        return item;
    }

    int GetTotal(GKListView listView)
    {
        return rewards.Count;
    }
}
