/*
 * Shows the member slots of one alliance war rally as a two-column grid of AllianceWarRallyItem
 * children under itemBorder. The rally is either an attack (RallyAttackVO) or a defence
 * (RallyDefendVO). initData picks the mode from the runtime type of its argument, sets isAttack
 * and the control button, rebuilds the items, then calls refreshAllianceWarListTransform to lay
 * them out and report the grid height to the shadow. The refresh methods reuse existing itemList
 * entries in order, clone the allianceWarRallyItem template when more are needed and destroy the
 * surplus. refreshRallyList and the unlock callback update the stored VO and run the same path
 * again, while click handlers check march slots and capacity before sending a march or opening
 * another window.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using System;
using System.Collections.Generic;
using UnityEngine;

[ContentID("alliancewarrallyview_content")]
[SELSAVIO.MVC.Register(typeof(AllianceWarRallyViewMediator))]

[RequireComponent(typeof(__RegisterMediator))]
public class AllianceWarRallyView : GKContent
{
    // 加入了 1, 未解锁可加入 2, 加锁 3, 已结束 4
    public const int STATUS_JOINED = 1;
    public const int STATUS_UNLOCKED = 2;
    public const int STATUS_LOCKED = 3;
    public const int STATUS_CLOSED = 4;

    /// <summary>
    /// Shows the rally header; its rallyStatues is read in refreshRallyAttackItems to decide
    /// whether special and open slots are listed at all.
    /// </summary>
    public AllianceWarItem allianceWarItem;
    /// <summary>
    /// Template that newRallyItem clones; the template itself is never added to itemList.
    /// </summary>
    public AllianceWarRallyItem allianceWarRallyItem;
    /// <summary>
    /// Parent of every cloned item; its local y is given to the shadow as both the top and the
    /// bottom item position.
    /// </summary>
    public GameObject itemBorder;

    public GKListViewShadow shadow;

    public UIButton controlButton;
    public UILabel controlLabel;

    public bool isAttack
    {
        get;
        set;
    }

    public GKServer.RallyAttackVO rallyAttackVO
    {
        get;
        set;
    }

    public GKServer.RallyDefendVO rallyDefendVO
    {
        get;
        set;
    }

    /// <summary>
    /// Items currently shown, in layout order, where index parity decides the column. Created on
    /// the first initData and emptied by clearData.
    /// </summary>
    List<AllianceWarRallyItem> itemList;

    /// <summary>
    /// Job id of the member whose march type marks the rally leader, found in
    /// refreshRallyAttackItems and passed with the RALLY_JOIN march in showJoinTroop. It keeps its
    /// previous value if no member matches.
    /// </summary>
    long rallyJobID;
    
    /// <summary>
    /// Last attack march type for which the control label was written. It starts at 0, so the label
    /// is set on the first refresh for the rally owner and afterwards only when the type changes.
    /// </summary>
    int pre_march_type;

    /// <summary>
    /// Height of the left column from the last layout, returned to the shadow as the bottom item
    /// height.
    /// </summary>
    private float height;
    /// <summary>
    /// The shadow gets delegates rather than values, so it reads itemBorder and height at the time
    /// UpdateShadow runs, after each layout.
    /// </summary>
    public void Awake()
    {
        shadow.GetTopItemY = GetTopItemY;
        shadow.GetBottomItemY = GetBottomItemY;
        shadow.GetBottomItemHeight = GetBottomHeight;
    }

    float GetTopItemY()
    {
        return itemBorder.transform.localPosition.y;
    }

    float GetBottomItemY()
    {
        return itemBorder.transform.localPosition.y;
    }

    float GetBottomHeight()
    {
        return height;
    }

    /// <summary>
    /// Expects a RallyAttackVO or RallyDefendVO; any other type leaves the items as they were and
    /// only lays them out again. Repeated calls reuse items, so earlier slots are overwritten
    /// rather than duplicated.
    /// </summary>
    public void initData(object data)
    {
        if(itemList == null)
        {
            itemList = new List<AllianceWarRallyItem>();
        }

        if(data is GKServer.RallyAttackVO)
        {

            rallyAttackVO = (GKServer.RallyAttackVO)data;
            isAttack = true;
            // The second argument matches AllianceWarView.TYPE_WAR_RALLY (1) or TYPE_WAR_DEFENSE
            // (2).
            allianceWarItem.initData(rallyAttackVO, 1);
            // The cancel or disband button is shown only to the rally owner, and never for the
            // HALL_OF_WAR_WAR march type. Its label is set later, in refreshRallyAttackItems.
            controlButton.gameObject.SetActive(PlayerProxy.Instance.playerId == rallyAttackVO.a_player_id && rallyAttackVO.a_march_type != (int)AllianceProxy.AttackMarchSubType.HALL_OF_WAR_WAR);

            // Orders members by start_time ascending, so the earliest joiner takes slot 0 (left
            // column, top). The sort reorders the VO's own list.
            rallyAttackVO.rally_members.Sort((t1, t2) =>
            {
                if (t1.start_time > t2.start_time)
                {
                    return 1;
                }
                else if (t1.start_time < t2.start_time)
                {
                    return -1;
                }

                return 0;
            });
            
            refreshRallyAttackItems();
        }
        else if(data is GKServer.RallyDefendVO)
        {
			
            rallyDefendVO = (GKServer.RallyDefendVO)data;
            isAttack = false;
            allianceWarItem.initData(rallyDefendVO, 2);
            
            // 自已不加支援
            controlButton.gameObject.SetActive(PlayerProxy.Instance.playerId != rallyDefendVO.d_player_id);
            controlLabel.text = I18n.T("common.reinforce");
			
            refreshRallyDefenceItems();
		}
		// Layout runs after either branch, so positions and the shadow height always follow the
		// new item count.
		refreshAllianceWarListTransform();
    }

    /// <summary>
    /// Destroys every item object and empties the list but keeps the stored VOs. The next initData
    /// therefore clones all items anew.
    /// </summary>
    public void clearData()
    {
        if(itemList != null)
        {
            foreach(AllianceWarRallyItem item in itemList)
            {
                UnityEngine.Object.Destroy(item.gameObject);
            }
            itemList.Clear();
        }
    }

    /**
     * 请求战争详细
     * 如果当前这个Item在Supply or Rally集合中,那么刷新
     * 否则关闭当前这个Content
     */
    public void refreshRallyList()
    {
        // Fetches the whole rally list and caches it on AllianceProxy even if this view is gone,
        // then looks up this rally by its attacker and defender city ids. A match runs initData
        // again with the fresh VO; no match means the rally is no longer listed, so the window
        // goes back.
        NetProxy.Instance.OnGetHallofwarRallyList((response) =>
        {
            AllianceProxy.Instance.RallyListResponse = response;

            // Unity makes a destroyed component compare equal to null, so this stops the callback
            // from touching a view destroyed while the request was pending.
            if (this == null)
            {
                return;
            }

            // An inactive view skips the refresh; the cached response above is still updated.
            if (gameObject.activeSelf)
            {
                long a_city_id = 0;
                long d_city_id = 0;

                if (isAttack)
                {
                    a_city_id = rallyAttackVO.a_city_id;
                    d_city_id = rallyAttackVO.d_city_id;
                }
                else
                {
                    a_city_id = rallyDefendVO.a_city_id;
                    d_city_id = rallyDefendVO.d_city_id;
                }
                // Rallies are matched on the city pair only, so the first entry with the same
                // attacker and defender cities is taken.
                if (isAttack)
                {
                    GKServer.RallyAttackVO item = AllianceProxy.Instance.RallyListResponse.rally_attack.Find(r => r.a_city_id == a_city_id && r.d_city_id == d_city_id);

                    if (item != null)
                    {
                        this.initData(item);
                    }
                    else
                    {
                        //不存在Back
                        window.OnBack();
                    }
                }
                else
                {
                    GKServer.RallyDefendVO item = AllianceProxy.Instance.RallyListResponse.rally_defend.Find(r => r.a_city_id == a_city_id && r.d_city_id == d_city_id);

                    if (item != null)
                    {
                        this.initData(item);
                    }
                    else
                    {
                        //不存在Back
                        window.OnBack();
                    }
                }

            }
        });
    }

    /// <summary>
    /// 重新计算本页面的Track, 左右Track相等时, 纵坐标为0, 往下延伸
    /// </summary>
    public void refreshAllianceWarListTransform()
    {
        // Even indices go to the left column at x 0, and odd indices go to the right column at x
        // equal to the item's own width. Each column stacks downward from y 0 by subtracting item
        // heights. Example: three items of height 100 put item 0 at (0, 0), item 1 at (width, 0)
        // and item 2 at (0, -100), leaving leftTrack -200 and rightTrack -100.
        float leftTrack = 0;
        float rightTrack = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i % 2 == 0)
            {
                Vector3 pos = itemList[i].transform.localPosition;
                pos.x = 0;
                pos.y = leftTrack;
                itemList[i].transform.localPosition = pos;
                leftTrack -= itemList[i].getHeight();
            }
            else
            {
                Vector3 pos = itemList[i].transform.localPosition;
                pos.x = itemList[i].getWidth();
                pos.y = rightTrack;
                itemList[i].transform.localPosition = pos;
                rightTrack -= itemList[i].getHeight();
            }
        }

        // The left column always holds at least as many items as the right, so its track is taken
        // as the grid height.
        height = Mathf.Abs(leftTrack);
        shadow.UpdateShadow();
    }

    /**
    * 利用现有条目刷新进攻
    */
    public void refreshRallyAttackItems()
    {
        // Fills the attack grid in up to four runs: joined members, special reserved slots, open
        // slots, then locked padding. Each run writes into existing items by itemIndex and clones
        // only past itemCount, then whatever is left over is destroyed.
        int itemIndex = 0;
        int itemCount = itemList.Count;
        AllianceWarRallyItem item = null;
        foreach (GKServer.RallyMemberVO memberVO in rallyAttackVO.rally_members)
        {
            if (itemIndex < itemCount)
            {
                item = itemList[itemIndex];
                item.initData(memberVO, null, STATUS_JOINED, isAttack);
            }
            else
            {
                item = newRallyItem();
                item.initData(memberVO, null, STATUS_JOINED, isAttack);
                itemList.Add(item);
            }
            itemIndex++;

            //主帅的jobId
            if (memberVO.march_type == (int)AllianceProxy.AttackMarchSubType.MERGING_RALLY_WAITING ||
                memberVO.march_type == (int)AllianceProxy.AttackMarchSubType.MERGED_RALLY)
            {
                rallyJobID = memberVO.job_id;
            }
        }

        int place = 0;
        /// 特殊部队是通过申请开启的不受slotsnum限制
        if (allianceWarItem.rallyStatues != STATUS_UNLOCKED)
        {
            // Each special slot entry becomes one item. Non-masters see it unlocked, with its key
            // and value passed to the item, while a merged rally shows it closed.
            foreach(KeyValuePair<string, string> special in rallyAttackVO.a_slots_special)
            {
                if(itemIndex < itemCount)
                {
                    item = itemList[itemIndex];
                    if (isAttackMaster())
                    {
                        item.initData(null, null, STATUS_CLOSED, isAttack);
                    }
                    else
                    {
                        item.initData(null, new string[] { special.Key, special.Value }, STATUS_UNLOCKED, isAttack);
                    }
                }
                else
                {
                    item = newRallyItem();
                    if (isAttackMaster())
                    {
                        item.initData(null, null, STATUS_CLOSED, isAttack);
                    }
                    else
                    {
                        item.initData(null, new string[] { special.Key, special.Value }, STATUS_UNLOCKED, isAttack);
                    }
                    itemList.Add(item);
                }
                itemIndex++;
            }

            // Open slots are what remains of a_slots_num after special slots and members. Example:
            // 10 slots, 2 special and 5 members give 3 open items; a zero or negative result adds
            // none.
            place = rallyAttackVO.a_slots_num - rallyAttackVO.a_slots_special.Count - rallyAttackVO.rally_members.Count;
            for (int i = 0; i < place; i++)
            {
                if (itemIndex < itemCount)
                {
                    item = itemList[itemIndex];
                    // Reused items test a_march_type against MERGED_RALLY directly, while new
                    // items call isAttackMaster, which applies the same test.
                    if (rallyAttackVO.a_march_type == (int)AllianceProxy.AttackMarchSubType.MERGED_RALLY)
                    {
                        item.initData(null, null, STATUS_CLOSED, isAttack);
                    }
                    else
                    {
                        item.initData(null, null, STATUS_UNLOCKED, isAttack);
                    }
                    

                }
                else
                {
                    item = newRallyItem();
                    if (isAttackMaster())
                    {
                        item.initData(null, null, STATUS_CLOSED, isAttack);
                    }
                    else
                    {
                        item.initData(null, null, STATUS_UNLOCKED, isAttack);
                    }
                    itemList.Add(item);
                }
                itemIndex++;
            }
        }

        // While a merging rally waits, locked items make a_slots_num plus their count equal 50,
        // whatever rallyStatues is. Example: a_slots_num 12 adds 38 locked items; 50 or more adds
        // none.
        if (rallyAttackVO.a_march_type == (int)AllianceProxy.AttackMarchSubType.MERGING_RALLY_WAITING)
        {
            place = 50 - rallyAttackVO.a_slots_num;
            for (int i = 0; i < place; i++)
            {
                if (itemIndex < itemCount)
                {
                    item = itemList[itemIndex];
                    item.initData(null, null, STATUS_LOCKED, isAttack);
                }
                else
                {
                    item = newRallyItem();
                    item.initData(null, null, STATUS_LOCKED, isAttack);
                    itemList.Add(item);
                }
                itemIndex++;
            }
        }

        // Removes the items past those just written, so itemList matches the slot count. itemCount
        // was taken before any appends, so newly cloned items are never destroyed here.
        if(itemIndex < itemCount)
        {
            for (int i = itemIndex; i < itemCount; i++)
            {
                UnityEngine.Object.Destroy(itemList[i].gameObject);
            }

            itemList.RemoveRange(itemIndex, itemList.Count - itemIndex);
        }

        // Only the rally owner's label is set. March types at or past MERGED_RALLY in enum order
        // read disband and lower ones read cancel.
        if (PlayerProxy.Instance.playerId == rallyAttackVO.a_player_id &&
            pre_march_type != rallyAttackVO.a_march_type)
        {
            controlLabel.text = rallyAttackVO.a_march_type >= (int)AllianceProxy.AttackMarchSubType.MERGED_RALLY ? I18n.T("common.disband") : I18n.T("common.cancel");
            pre_march_type = rallyAttackVO.a_march_type;
        }
    }

    /// <summary>
    /// 利用现有条目刷新防御
    /// </summary>
    public void refreshRallyDefenceItems()
    {
        // Lists every member of every reinforcement group as a joined item, in server order. There
        // are no open or locked slots; surplus items are then dropped as in the attack case.
        int itemIndex = 0;
        int itemCount = itemList.Count;
        AllianceWarRallyItem item = null;

        foreach (GKServer.RallyReinforceVO reinforceVO in rallyDefendVO.reinforce)
        {
            foreach (GKServer.RallyMemberVO memberVO in reinforceVO.reinforce_members)
            {
                if (itemIndex < itemCount)
                {
                    item = itemList[itemIndex];
                    item.initData(memberVO, null, STATUS_JOINED, isAttack);
                }
                else
                {
                    item = newRallyItem();
                    item.initData(memberVO, null, STATUS_JOINED, isAttack);
                    itemList.Add(item);
                }
                itemIndex++;
            }
        }

        if (itemIndex < itemCount)
        {
            for (int i = itemIndex; i < itemCount; i++)
            {
                UnityEngine.Object.Destroy(itemList[i].gameObject);
            }

            itemList.RemoveRange(itemIndex, itemList.Count - itemIndex);
        }
    }

    /// <summary>
    /// Clones the template under itemBorder and calls Reset on its transform before
    /// refreshAllianceWarListTransform assigns positions.
    /// </summary>
    AllianceWarRallyItem newRallyItem()
    {
        AllianceWarRallyItem item = UnityEngine.Object.Instantiate(allianceWarRallyItem) as AllianceWarRallyItem;
        item.transform.parent = itemBorder.transform;
        item.transform.Reset();
        return item;
    }

    /// <summary>
    /// True for a merged rally, which shows reserved and open slots as closed instead of joinable.
    /// </summary>
    bool isAttackMaster()
    {
        return rallyAttackVO.a_march_type == (int)AllianceProxy.AttackMarchSubType.MERGED_RALLY;
    }

    //取消召集
    public void onClickControlButton()
    {
        // Attack mode asks for confirmation and then cancels through confirmCancelRallyCallback.
        // Defence mode checks, in order, for an idle march worker, an embassy, embassy room and
        // whether reinforcing is allowed. It shows the first failing notice, or else reinforces
        // the defender.
        if (isAttack)
        {
            GKAlert.Show(I18n.T("alert.notice.cancel.war.rally"),
                string.Empty,
                WelveLia.ALERT_LEVEL.NOTICE,
                AlertType.S2Button,
                I18n.T("common.confirm"),
                confirmCancelRallyCallback,
                null
            );
        }
        else
        {
            if (rallyDefendVO == null)
            {
                return;
            }
            WelveLia.Worker worker = CityProxy.Instance.GetIdleMarchWorker();
            // 如果没有空闲派遣位
            if (worker == null)
            {
                GKAlert.Show(I18n.T("alert.notice.marchslot.full"),
                    I18n.T("common.notice"),
                    WelveLia.ALERT_LEVEL.NOTICE,
                    AlertType.S2Button
                );
                return;
            }

            // A capacity of 0 is reported as no embassy before the fullness check, which would
            // otherwise fail with the troop maximum message.
            if (rallyDefendVO.d_embassy_capacity == 0)
            {
                GKAlert.Show(I18n.T("alert.notice.no.embassy"),
                    I18n.T("common.notice"),
                    WelveLia.ALERT_LEVEL.NOTICE,
                    AlertType.S2Button
                );
                return;
            }

            //其他盟友的防守城市的大使馆容量已满not enough embassy capacity.
            if (AllianceWarItem.getDefendTroopCount(rallyDefendVO) >= rallyDefendVO.d_embassy_capacity)
            {
                GKAlert.Show(I18n.T("alert.notice.war.troop.maximum"),
                    I18n.T("common.notice"),
                    WelveLia.ALERT_LEVEL.NOTICE,
                    AlertType.S2Button
                );
                return;
            }

            //此时不能增援cant reinforce, protection or double reinforce for the same march type
            if (rallyDefendVO.canntReinforce())
            {
                GKAlert.Show(I18n.T("alert.notice.cannt.reinforce"),
                    I18n.T("common.notice"),
                    WelveLia.ALERT_LEVEL.NOTICE,
                    AlertType.S2Button
                );
                return;
            }

            AllianceProxy.Instance.ReinforcePlayer(rallyDefendVO.d_player_id);
        }
    }

    /// <summary>
    /// position holds the map x at index 0 and y at index 1; the window closes after the map moves.
    /// </summary>
    public void clickDefenseIco(int[] position)
    {
        MapProxy.Instance.GoToMap(position[0], position[1], -1, true);
        window.CloseWindow();
    }

    /// <summary>
    /// Runs when an unlocked slot is tapped. After the march slot and single-rally checks, a player
    /// listed in a_slots_special may join even with no open slots. Anyone else needs a_slots_num
    /// minus special slots minus members to be above zero.
    /// </summary>
    public void clickUnlockItem()
    {
        if (rallyAttackVO == null)
        {
            return;
        }

        //行军位是否足够
        WelveLia.Worker worker = CityProxy.Instance.GetIdleMarchWorker();
        if (worker == null)
        {
            GKAlert.Show(I18n.T("alert.notice.marchslot.full"),
                I18n.T("common.notice"),
                WelveLia.ALERT_LEVEL.NOTICE,
                AlertType.S2Button
            );
            return;
        }

        //如果我已经是集结了，不能再打开
        if (rallyAttackVO.cantRally())
        {
            GKAlert.Show(I18n.T("alert.notice.rally.onlyonemarch"),
                I18n.T("common.notice"),
                WelveLia.ALERT_LEVEL.NOTICE,
                AlertType.S2Button
            );
            return;
        }

        //如果有特殊名额，并且就是我
        bool isMe = false;
        if (rallyAttackVO.a_slots_special != null)
        {
            foreach (KeyValuePair<string, string> item in rallyAttackVO.a_slots_special)
            {
                // Special slot keys are compared as player ids; Convert.ToInt32 throws on a key
                // that is not numeric.
                if (Convert.ToInt32(item.Key) == PlayerProxy.Instance.playerId)
                {
                    isMe = true;
                    break;
                }
            }
        }

        if (isMe)
        {
            joinTroop();
        }
        else if (rallyAttackVO.a_slots_num - rallyAttackVO.a_slots_special.Count - rallyAttackVO.rally_members.Count > 0)
        {
            joinTroop();
        }
        else
        {
            GKAlert.Show(I18n.T("alert.notice.rally.slot.notforyou"),
                I18n.T("common.notice"),
                WelveLia.ALERT_LEVEL.NOTICE,
                AlertType.S2Button
            );
            return;
        }
    }

    /// <summary>
    /// Runs when a locked slot is tapped. If attack troops already reach the hall of war capacity
    /// plus the leader's own troops, no slot is offered. Otherwise a use-item window opens with
    /// callbackClickLockedItem as its callback.
    /// </summary>
    public void clickLockedItem()
    {
        if (rallyAttackVO == null)
        {
            return;
        }

        //盟宝添加范围小于等于人数
        bool isFull = AllianceWarItem.getAttackTroopCount(rallyAttackVO) >= (rallyAttackVO.a_hallofwar_capacity + AllianceWarItem.getMainAttackTroopCount(rallyAttackVO));
        if (isFull)
        {
            GKAlert.Show(I18n.T("alert.notice.war.troop.maximum"),
                I18n.T("common.notice"),
                WelveLia.ALERT_LEVEL.NOTICE,
                AlertType.S2Button
            );
            return;
        }

        RallyAttackLockedItem item = new RallyAttackLockedItem();
        item.checkbox1Label = "unlock.for.myself";
        item.checkbox2Label = "unlock.for.othermembers";
        item.rallyAttackVO = rallyAttackVO;
        item.callback = callbackClickLockedItem;

        GetAndUseItemData data = new GetAndUseItemData(new int[] { 40601 }, item);

        QuickWindow.instance.Show("getanduse_item_content", data);
    }

    /// <summary>
    /// Finds the owner's own march among rally_members and recalls it. The call is sent only when a
    /// matching job id above 0 was found, and the window goes back once it completes.
    /// </summary>
    void confirmCancelRallyCallback()
    {
        // 找到行军ID,取消
        WelveLia.Worker worker = new WelveLia.Worker();
        foreach (GKServer.RallyMemberVO memberVO in rallyAttackVO.rally_members)
        {
            if (memberVO.player_id == rallyAttackVO.a_player_id)
            {
                worker.id = memberVO.job_id;
                break;
            }
        }

        if (worker.id > 0)
        {
            NetProxy.Instance.OnMarchCallBack(worker, 0, 0, 0, () => {
                window.OnBack();
            });
        }
    }

    /// <summary>
    /// Resource and inventory changes are applied before the active check, so they take effect even
    /// if the view is hidden. While the view is active, the new slot count and special slots are
    /// copied into rallyAttackVO and the grid is redrawn. A slots_num of 0 or less keeps the old
    /// count.
    /// </summary>
    void callbackClickLockedItem(GKServer.WarRallUnlockSlotResponseVO response)
    {
        if (response.player_resource != null)
        {
            PlayerProxy.Instance.SeedResource(response.player_resource);
        }

        if (response.inventory != null)
        {
            ItemProxy.Instance.ChangePlayerItems(response.inventory);
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        if (response.slots_num > 0)
        {
            rallyAttackVO.a_slots_num = response.slots_num;
        }

        if (response.slots_special != null)
        {
            rallyAttackVO.a_slots_special = response.slots_special;
        }

        refreshRallyAttackItems();
        refreshAllianceWarListTransform();
    }

    /// <summary>
    /// Red warning prompt: Continue goes on to showJoinTroop, and Cancel does nothing.
    /// </summary>
    void joinTroop()
    {
        GKAlert.Show(I18n.T("redconfirm.warning.donating.troops"),
            I18n.T("common.warning"),
            WelveLia.ALERT_LEVEL.WARNING,
            AlertType.S2ButtonRed,
            I18n.T("common.continue"),
            showJoinTroop,
            null,
            I18n.T("common.cancel"));
    }

    /// <summary>
    /// seat is the free troop room: hall of war capacity plus leader troops minus the troops
    /// already in the rally. Example: capacity 100000, leader 20000 and 90000 present leave 30000.
    /// The target cell is the owner's castle at a_x, a_y.
    /// </summary>
    void showJoinTroop()
    {
        //盟宝
        int seat = rallyAttackVO.a_hallofwar_capacity + AllianceWarItem.getMainAttackTroopCount(rallyAttackVO) - AllianceWarItem.getAttackTroopCount(rallyAttackVO);

        //目标城市
        WelveLia.MapCellVO mapCell = new WelveLia.MapCellVO(rallyAttackVO.a_x, rallyAttackVO.a_y, GKGameVO.kid);
        mapCell.obj_type = WelveLia.GAME_OBJECT_TYPE.CASTLE;
        mapCell.obj_id = rallyAttackVO.a_city_id;
        mapCell.playerId = rallyAttackVO.a_player_id;

        //PVE不可以加入PvE else model 不可以
        int pveFormat = 0;

        GKView.MarchVO marchVO = new GKView.MarchVO(MarchSubType.RALLY_JOIN, mapCell, seat, pveFormat, rallyJobID, false);
        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", marchVO, "popbigwindow");
    }
	
	/// <summary>
	/// The mediator hides the castle slot while the selecttroops frame is open and shows it again
	/// when that frame closes.
	/// </summary>
	public void hideCastleSlot()
    {
        allianceWarItem.castleSlot.gameObject.SetActive(false);
    }

    public void showCastleSlot()
    {
        allianceWarItem.castleSlot.gameObject.SetActive(true);
    }
}
