/*
 * Shows a ranking list with two collapsible toggle groups, alliance and kingdom, each holding
 * category tabs. A tab click raises OnGetRankList with a category id and the list object, and the
 * mediator answers with UpdateRankList and UpdateTime. The list is virtualised: Awake wires row,
 * count and height delegates, and rows 0, 1–2 and 3 onward use big, middle and small prefabs of
 * 135, 105 and 85 height. The header shows the alliance badge or the player's avatar. rankList is
 * set only by UpdateRankList, so the list must not reload before then.
 */
using System;
using System.Collections.Generic;
using WelveLia;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("settings_rank")]
[Register(typeof(RankViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class RankView : GKContent
{
    //server data
    private List<RankVO> rankList;
    /// <summary>
    /// The player's own position, shown comma-formatted in lblRank.
    /// </summary>
    private int myRank;
    //define
    public GKListView listView;
    public RankViewItem rankViewBigItemPrefab;
    public RankViewItem rankViewMiddleItemPrefab;
    public RankViewItem rankViewSmallItemPrefab;
    public UILabel lblAlliancePower;
    public UILabel lblAllianceKill;
    public UILabel lblKingdomPower;
    public UILabel lblKingdomKill;
    public UILabel lblKingdomCityLevel;
    public UILabel lblKingdomLordLevel;
    public UILabel lblTimeTitle;
    public UILabel lblTime;
    public UILabel lblRankName;
    public UILabel lblRank;
    public UILabel lblAlliance;
    public UILabel lblKingdom;
    public UIToggle btnAlliance;
    public UIToggle btnKingdom;
    public UIToggle btnAlliancePower;
    public UIToggle btnAllianceKill;
    public UIToggle btnKingdomPower;
    public UIToggle btnKingdomKill;
    public UIToggle btnKingdomCityLevel;
    public UIToggle btnKingdomLordLevel;

    public GameObject btnAllianceGroup;
    public GameObject btnKingdomGroup;
    public GameObject btnAllianceOpen;
    public GameObject btnAllianceClose;
    public GameObject btnKingdomOpen;
    public GameObject btnKingdomClose;

    public AllianceBadge badge;
    public UITexture avatar;
    public UILabel lblUserName;

    /// <summary>
    /// Click handlers invoke this without a null check, so they expect RankViewMediator to have
    /// subscribed in OnRegister.
    /// </summary>
    public event Action<int, GameObject> OnGetRankList;
    public event Action<int> OnGetUserInfo;


    private void Awake()
    {
        // The list calls these three delegates to build, count and size rows on demand.
        listView.itemForRowAtIndexPath = new GKListView.GetItem(ItemForRowAtIndexPath);
        listView.numOfRows = new GKListView.NumOfRows(GetTotalNum);
        listView.heightForRowAtIndexPath = new GKListView.ItemHeight(GetHeight);
        // Only the alliance group's tabs are visible at start.
        btnKingdomGroup.SetActive(false);
        lblAlliance.text = I18N.T("common.alliance");
        lblKingdom.text = I18N.T("common.kingdom");
        lblTimeTitle.text = I18N.T("rank.ui.refreshtime");
        lblAlliancePower.text = I18N.T("rank.tab.common.power");
        lblAllianceKill.text = I18N.T("rank.tab.common.kill");
        lblKingdomPower.text = I18N.T("rank.tab.common.power");
        lblKingdomKill.text = I18N.T("rank.tab.common.kill");
        lblKingdomCityLevel.text = I18N.T("rank.tab.kingdom.city.level");
        lblKingdomLordLevel.text = I18N.T("rank.tab.kingdom.lord.level");
    }

    private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        RankViewItem item = null;
        // Index 0 uses the big prefab, indexes 1 and 2 the middle one, and the rest the small one;
        // for example, index 2 reuses or creates a middle item. Each tier has its own reuse key.
        if (index < 1)
        {
            item = (RankViewItem)listView.DequeueReusableItem(RankViewItem.TypeName + 0);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewBigItemPrefab) as RankViewItem;
            }
        }
        else if (index < 3)
        {
            item = (RankViewItem)listView.DequeueReusableItem(RankViewItem.TypeName + 1);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewMiddleItemPrefab) as RankViewItem;
            }
        }
        else
        {
            item = (RankViewItem)listView.DequeueReusableItem(RankViewItem.TypeName + 2);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewSmallItemPrefab) as RankViewItem;
            }
        }
        // Assigning Data runs RankViewItem.SetData, which fills the row.
        item.Data = rankList[index];
        return item;
    }

    private int GetTotalNum(GKListView listView)
    {
        // Reads rankList directly, which is null until UpdateRankList runs.
        return rankList.Count;
    }

    public void InitData()
    {
    }

    public void UpdateRankList(int Rank, List<RankVO> rankList)
    {
        myRank = Rank;
        lblRank.text = ExtraMethods.FormatWithComma(myRank);
        this.rankList = rankList;
        // Resetting the scroll before reloading shows the new list from its top.
        listView.ResetPosition();
        listView.ReloadData();
    }

    public void ClickAlliance()
    {

        // The toggle state drives the open and closed icons and whether the group's tabs show.
        btnAllianceOpen.SetActive(btnAlliance.value);
        btnAllianceClose.SetActive(!btnAlliance.value);
        btnAllianceGroup.SetActive(btnAlliance.value);
        if (btnAlliance.value)
        {
            lblRankName.text = I18N.T("rank.ui.alliancerank");
            // Forces the power tab on so the highlighted tab matches the category requested next.
            if (!btnAlliancePower.value)
            {
                btnAlliancePower.value = true;
            }
            // The list object is passed on as the trigger of the loading indicator; the mediator
            // ignores a repeat of the last type.
            OnGetRankList((int)ALLIANCE_TYPE.POWER, listView.gameObject);
        }
        else
        {

        }
        // The badge and alliance tag with name appear only when the alliance group is open and the
        // player has an allianceID above zero; otherwise the avatar and player name appear.
        if (btnAlliance.value && PlayerProxy.Instance.allianceID > 0)
        {
            badge.SetBadge(AllianceProxy.Instance.alliance.badge);
            badge.gameObject.SetActive(true);
            avatar.gameObject.SetActive(false);
            lblUserName.text = string.Format("({0}){1}",AllianceProxy.Instance.alliance.tag,AllianceProxy.Instance.alliance.Name);
        }
        else
        {
            badge.gameObject.SetActive(false);
            avatar.gameObject.SetActive(true);
            int tempAvatar = PlayerProxy.Instance.Avatar;
            avatar.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(tempAvatar));
            lblUserName.text = PlayerProxy.Instance.Name;
        }
    }

    public void ClickKingdom()
    {
        btnKingdomOpen.SetActive(btnKingdom.value);
        btnKingdomClose.SetActive(!btnKingdom.value);
        btnKingdomGroup.SetActive(btnKingdom.value);
        if (btnKingdom.value)
        {
            // Moves the kingdom toggle between two fixed local positions depending on its state.
            this.btnKingdom.transform.localPosition = new Vector3(-33, -190, 0);
            lblRankName.text = I18N.T("rank.ui.myrank");
            if (!btnKingdomPower.value)
            {
                btnKingdomPower.value = true;
            }
            OnGetRankList((int)KINGDOM_TYPE.POWER, listView.gameObject);

        }
        else
        {
            this.btnKingdom.transform.localPosition = new Vector3(-33, -278, 0);
        }
    }

    public void ClickAlliancePower()
    {
        // Each tab handler needs both its own toggle and its group toggle on, so a tab turning off
        // or a tab in a closed group sends no request.
        if (btnAlliancePower.value && btnAlliance.value)
        {
            OnGetRankList((int)ALLIANCE_TYPE.POWER, listView.gameObject);
        }
    }


    public void ClickAllianceKill()
    {
        if (btnAllianceKill.value && btnAlliance.value)
        {
            OnGetRankList((int)ALLIANCE_TYPE.KILLMONSTER, listView.gameObject);
        }
    }

    public void ClickKingdomPower()
    {
        if (btnKingdomPower.value && btnKingdom.value)
        {
            OnGetRankList((int)KINGDOM_TYPE.POWER, listView.gameObject);
        }
    }


    public void ClickKingdomKill()
    {
        if (btnKingdomKill.value && btnKingdom.value)
        {
            OnGetRankList((int)KINGDOM_TYPE.KILLMONSTER, listView.gameObject);
        }
    }

    public void ClickKingdomCityLevel()
    {
        if (btnKingdomCityLevel.value && btnKingdom.value)
        {
            OnGetRankList((int)KINGDOM_TYPE.CITYLEVEL, listView.gameObject);
        }
    }


    public void ClickKingdomLordLevel()
    {
        if (btnKingdomLordLevel.value && btnKingdom.value)
        {
            OnGetRankList((int)KINGDOM_TYPE.USERLEVEL, listView.gameObject);
        }
    }

    /// <summary>
    /// Heights follow the same index tiers as ItemForRowAtIndexPath.
    /// </summary>
    float GetHeight(GKListView listView, int index)
    {
        if (index < 1)
            return 135f;
        if (index < 3)
            return 105f;
        return 85f;
    }

    public void UpdateTime(string time)
    {
        lblTime.text = time;
    }

    /// <summary>
    /// Target of SendMessageUpwards from RankViewItem.Click; its body is empty.
    /// </summary>
    public void getUserInfo(int PlayerID)
    {
    }
}
