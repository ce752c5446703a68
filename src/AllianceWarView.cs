/*
 * Lists the alliance's current war rallies on two tabs, attack and defence, in a recycled list
 * view. initData selects a tab and requests the rally list. The response is cached on
 * AllianceProxy, and setData copies the matching side into datas, reloads the list and updates the
 * count badges. Switching tabs reuses the cached response without a new request. Tapping an item
 * opens the rally detail content with that item's VO.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;
using UnityEngine;

[ContentID("alliancewarview_content")]
[SELSAVIO.MVC.Register(typeof(AllianceWarViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceWarView : BaseListView
{
    /// <summary>
    /// Tab ids, also passed to each AllianceWarItem as its display type.
    /// </summary>
    public const int TYPE_WAR_RALLY = 1;
    public const int TYPE_WAR_DEFENSE = 2;

    public UIButton warRallyButton;
    public UILabel warRallyLabel;
    public UIButton warDefenseButton;
    public UILabel warDefenseLabel;

    public GameObject attackPoint;
    public GameObject defensePoint;

    /// <summary>
    /// True from sending the list request until its response is handled, so setData does not show
    /// the empty warning while loading.
    /// </summary>
    bool isRequesting;

    public override void clearData()
    {
    }

    /// <summary>
    /// Rows come from the base list's recycled items and are bound again to the VO at the same
    /// index and the current tab type.
    /// </summary>
    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        AllianceWarItem item = (AllianceWarItem)base.ItemForRowAtIndexPath(listView, index);
        item.initData(datas[index], this.type);
        return item;
    }

    public int type
    {
        get;
        set;
    }

    public void Awake()
    {
        base.Awake();

        datas = new List<WelveLiaVO>();

        warRallyLabel.text = I18n.T("common.war_rally");
        warDefenseLabel.text = I18n.T("common.war.defense");

        attackPoint.SetActive(false);
        defensePoint.SetActive(false);

        emptyWarning.SetActive(false);

    }

    /// <summary>
    /// Always issues a fresh request; rows appear only when the response arrives.
    /// </summary>
    public void initData(int type)
    {
        this.initUI();
        this.type = type;
        setWarButton();
        refreshRallyList();
    }

    public void OnClickWarRallyButton()
    {
        // Tapping the tab already selected does nothing; a change rebinds rows from the cached
        // response.
        if (type != TYPE_WAR_RALLY)
        {
            type = TYPE_WAR_RALLY;
            setWarButton();
            setData();
        }
    }

    public void OnClickWarDefenseButton()
    {
        if (type != TYPE_WAR_DEFENSE)
        {
            type = TYPE_WAR_DEFENSE;
            setWarButton();
            setData();
        }
    }

    /**
     * 点击某个条目进攻，转发给Content
     */ 
    public void clickWarRallyItem(object obj)
    {
        window.ShowContent("alliancewarrallyview_content", obj);
    }

    /**
    * 点击某个条目防守，转发给Content
    */
    public void clickWarDefenseItem(object obj)
    {
        window.ShowContent("alliancewarrallyview_content", obj);
    }

    public void clickDefenseIco(int[] position)
    {
        MapProxy.Instance.GoToMap(position[0], position[1], -1, true);
        window.CloseWindow();
    }

    public void refreshRallyList()
    {
        isRequesting = true;
        this.emptyWarning.gameObject.SetActive(false);

        NetIndicatorManager.Instance.ShowIndicator(13035, new NetIndicatorVO()
        {
            POS = INDICATOR_POS.LIST,
            Mask = true,
            trigger = listView.gameObject
        });
        NetProxy.Instance.OnGetHallofwarRallyList((response) =>
        {
            AllianceProxy.Instance.RallyListResponse = response;

            // The cache is set before this check, so data fetched for a view that closed meanwhile
            // is still kept for the next setData.
            if (this == null || !gameObject.activeSelf)
            {
                return;
            }

            isRequesting = false;
            setData();

        });
    }

    /// <summary>
    /// 更新resolve中的条数
    /// </summary>
    void setData()
    {
        // Overwrites datas in place: existing entries are replaced by position, extra entries
        // appended and leftovers removed. Example: 5 cached rows and 3 new rallies replace rows 0
        // to 2 and remove rows 3 and 4. If the response or that tab's list is null, datas keeps
        // its old contents.
        if (this.type == TYPE_WAR_RALLY)
        {
            if (AllianceProxy.Instance.RallyListResponse != null && AllianceProxy.Instance.RallyListResponse.rally_attack != null)
            {
                int start = 0;
                int end = datas.Count;
                foreach (GKServer.RallyAttackVO vo in AllianceProxy.Instance.RallyListResponse.rally_attack)
                {
                    if (start < end)
                    {
                        datas[start] = vo;
                    }
                    else
                    {
                        datas.Add(vo);
                    }
                    start++;
                }

                if (start < end)
                {
                    datas.RemoveRange(start, end - start);
                }
            }

        }
        else if (this.type == TYPE_WAR_DEFENSE)
        {
            if (AllianceProxy.Instance.RallyListResponse != null && AllianceProxy.Instance.RallyListResponse.rally_defend != null)
            {
                int start = 0;
                int end = datas.Count;
                foreach (GKServer.RallyDefendVO vo in AllianceProxy.Instance.RallyListResponse.rally_defend)
                {
                    if (start < end)
                    {
                        datas[start] = vo;
                    }
                    else
                    {
                        datas.Add(vo);
                    }
                    start++;
                }
                if (start < end)
                {
                    datas.RemoveRange(start, end - start);
                }
            }
        }
        // The empty warning appears only after a response has been handled and the tab has no
        // rows.
        if (!isRequesting)
        {
            this.emptyWarning.gameObject.SetActive(datas.Count == 0);
        }

        listView.ReloadData();
        setPoint();
    }

    void setWarButton()
    {
        if (type == TYPE_WAR_RALLY)
        {
            // The selected tab's button is disabled and tinted white, and the other is enabled.
            Utils.disabledButton(warRallyButton, Color.white);
            Utils.enabledButton(warDefenseButton);
        }
        else if (type == TYPE_WAR_DEFENSE)
        {
            Utils.enabledButton(warRallyButton);
            Utils.disabledButton(warDefenseButton, Color.white);
        }
    }

    /// <summary>
    /// Badges show both the attack and defence counts whatever tab is selected. They are hidden
    /// when there is no response, when a list is null or when a count is 0.
    /// </summary>
    void setPoint()
    {
        if (AllianceProxy.Instance.RallyListResponse == null)
        {
            defensePoint.SetActive(false);
            attackPoint.SetActive(false);
            return;
        }

        if (AllianceProxy.Instance.RallyListResponse.rally_attack != null)
        {
            attackPoint.SetActive(AllianceProxy.Instance.RallyListResponse.rally_attack.Count > 0);
        }
        else
        {
            attackPoint.SetActive(false);
        }

        if (AllianceProxy.Instance.RallyListResponse.rally_defend != null)
        {
            defensePoint.SetActive(AllianceProxy.Instance.RallyListResponse.rally_defend.Count > 0);
        }
        else
        {
            defensePoint.SetActive(false);
        }

        //显示更多的数据
        if (attackPoint.activeSelf)
        {
            attackPoint.GetComponent<UILabel>().text = AllianceProxy.Instance.RallyListResponse.rally_attack.Count.ToString();
        }

        if (defensePoint.activeSelf)
        {
            defensePoint.GetComponent<UILabel>().text = AllianceProxy.Instance.RallyListResponse.rally_defend.Count.ToString();
        }
    }
}
