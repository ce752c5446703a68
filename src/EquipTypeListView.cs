/*
 * Shows a horizontal list of equipment of one type in one of two modes chosen by `type`. Mode 0
 * lists quality-6 crafting variants and scrolls near the first entry above the player's level.
 * Mode 1 lists the player's owned equipment of that type plus a trailing entry that opens the
 * crafting list. The mediator calls clearData and then initData. It calls
 * updatePlayerEquipList(true) again after equip changes, which updates visible items at once and
 * rebuilds the rows two seconds later through Invoke. `equipmentAniStatus` gates a
 * focus-and-highlight animation on `playerEquipmentID`, and item clicks lead to crafting,
 * equip/unequip requests, or reopening this list in mode 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

/// <summary>
/// 可装备装备类型列表界面
/// </summary>
[SELSAVIO.MVC.Register(typeof(EquipTypeListViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("equip_type_list_content")]
public class EquipTypeListView : BaseListView
{
    /// <summary>
    /// Seconds of list focus time per row index: delays are computed as index * FOCUS_SPEED, so row
    /// 5 takes 0.4 s.
    /// </summary>
    public const float FOCUS_SPEED = 0.08f;
    public UILabel lblSliverValue;
    public UILabel lblStorageBox;
    public UILabel lblPlayerEquipmentStatus;
    public UIHelpContent helpContent;
    public UIButton lblHelp;

    private EquipTypeConstants equipType;
    /// <summary>
    /// 0 selects the crafting list and 1 the owned list; setSliverValue, updatePlayerEquipList,
    /// ItemForRowAtIndexPath, clickEquipButton and the mediator all branch on it.
    /// </summary>
    public int type { get; set; }
    /// <summary>
    /// Equipment to focus and highlight after opening in mode 1; only a value above 0 lets
    /// checkEquipmentAniStatus start the focus sequence.
    /// </summary>
    private long playerEquipmentID;

    /// <summary>
    /// Holds an EquipAniStatus as int and is assigned only to InitPositionFinished and
    /// FocusFinished in this class, so the focus animation runs at most once per view instance.
    /// </summary>
    private int equipmentAniStatus = 0;

    public void Awake()
    {
        base.Awake();
        // Rows accumulate here; initData only appends in mode 0, so callers clear it between
        // openings.
        datas = new List<WelveLiaVO>();
        lblStorageBox.text = I18n.T("storagebox.tab.material");
    }

    public void InitHelpContent()
    {
        // The prefab reference is overwritten by its clone, so later Show/Hide calls act on the
        // live instance parented under this view.
        helpContent = (UIHelpContent)UnityEngine.Object.Instantiate(helpContent);
        helpContent.transform.parent = transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300, -190, 0);
        helpContent.Hide();
        helpContent.SetAttr(
        I18n.T("equipment.equipment_craft_help.title"),
        I18n.T("equipment.equipment_craft_help.content"),
        () =>
        {
            // Close callback: restores the help button hidden by OnClickHelp.
            lblHelp.gameObject.SetActive(true);
            helpContent.Hide();
        }
        );
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void initData(int equipType, int type, long playerEquipmentID)
    {
        initUI();
        setSliverValue();
        this.equipType = (EquipTypeConstants)equipType;
        this.type = type;
        this.playerEquipmentID = playerEquipmentID;

        if (type == 0)
        {
            // init equipment list
            List<EquipClassGDS> buffEquipments = GDSManager.Instance.equipmentGDS.FindAll((EquipClassGDS e) => e.EQUIP_TYPE == equipType && e.EQUIP_LV < PlayerProxy.Instance.Level + 10);
            // Candidate classes have this type and EQUIP_LV below player level + 10 (player level
            // 20 admits up to 29). Each contributes only its quality-6 variant, and classes
            // without one are skipped.
            foreach (EquipClassGDS equip in buffEquipments)
            {
                EquipGDS buffEquip = GDSManager.Instance.equipmentBuffGDS.Find((EquipGDS e) => e.EQUIP_CLASS == equip.EQUIP_CLASS && e.EQUIP_QUALITY == 6);
                if (buffEquip != null)
                {
                    datas.Add(EquipProxy.Instance.getNewEquipVO(buffEquip.EQUIP_ID));
                }
            }

            lblPlayerEquipmentStatus.gameObject.SetActive(false);
            lblStorageBox.transform.parent.gameObject.SetActive(true);
            lblSliverValue.transform.parent.gameObject.SetActive(true);

            int count = datas.Count;

            // -1 means no scroll target; the loop stops at the first row that sets an index of 0
            // or more.
            int index = -1;
            int tmpLevel = 0;
            for (int i = 0; i < count; i++)
            {
                WelveLia.EquipVO equipVO = (WelveLia.EquipVO)datas[i];
                tmpLevel = 0;
                // At the first row above the player's level, walk backwards to the start of the
                // run of rows sharing the previous row's level. Example: levels [10,20,20,30],
                // player 25: i=3 triggers; j=2 sets level 20, index 2; j=1 matches, index 1; j=0
                // differs, stop, so index 1. If i=0 triggers, index stays 0.
                if (equipVO.equipmentGDS.EQUIP_LV > PlayerProxy.Instance.Level)
                {
                    index = 0;
                    for (int j = (i - 1); j >= 0; j--)
                    {
                        equipVO = (WelveLia.EquipVO)datas[j];
                        if (tmpLevel == 0)
                        {
                            tmpLevel = equipVO.equipmentGDS.EQUIP_LV;
                            index = j;
                        }
                        else if (tmpLevel == equipVO.equipmentGDS.EQUIP_LV)
                        {
                            index = j;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else if (i == (count - 3))
                {
                    index = Math.Max(i - 1, 0);
                }
                if (index >= 0)
                {
                    // The scroll position is set directly before reloading, and only the first
                    // target found is used.
                    setListPosition(index, count);
                    listView.ReloadData();
                    break;
                }
            }
        }
        else
        {
            updatePlayerEquipList();
        }
        setEmptyWarning();
    }

    /// <summary>
    /// 设置银币值
    /// </summary>
    public void setSliverValue()
    {
        if (type == 0)
        {
            // Only crafting mode shows silver; in mode 1 its label's parent is hidden.
            lblSliverValue.text = PlayerProxy.Instance.GetSilver();
        }
    }

    /// <summary>
    /// 单项
    /// </summary>
    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        EquipTypeItem viewItem = (EquipTypeItem)base.ItemForRowAtIndexPath(listView, index);
        // Every row is passed the current mode so the item can pick its button layout.
        viewItem.initData((WelveLia.EquipVO)datas[index], type);

        return viewItem;
    }

    public void updatePlayerEquipList(bool isEquip = false)
    {
        if (type == 1)
        {
            lblPlayerEquipmentStatus.gameObject.SetActive(true);
            lblStorageBox.transform.parent.gameObject.SetActive(false);
            lblSliverValue.transform.parent.gameObject.SetActive(false);

            List<WelveLia.EquipVO> vos = EquipProxy.Instance.getPlayerEquipsByType(equipType);
            WelveLia.EquipVO equipedItem = vos.Find(e => e.isEquiped);
            // After an equip change with something equipped, only visible items and the status
            // label change now. PlayEquipedListview rebuilds the rows two seconds later. Otherwise
            // the rows are rebuilt immediately.
            if (isEquip && equipedItem != null)
            {
                updateEquipStatus(vos);
                playColllectionEquipment(equipedItem);
            }
            else
            {
                EquipProxy.Instance.sorlEquipmentList(vos);
                // Appended after sorting so the extra entry stays last; clickEquipButton
                // recognises it by ID 0.
                vos.Add(new WelveLia.EquipVO(0, 0));
                if (datas.Count > 0)
                {
                    datas.Clear();
                }
                foreach (WelveLia.EquipVO item in vos)
                {
                    datas.Add(item);
                }

                updateEquipStatus(vos);

                // The status check must run before focusEquipment, which acts only once the status
                // is InitPositionFinished; ResetPosition comes before ReloadData so rows are laid
                // out from the start.
                checkEquipmentAniStatus();
                listView.ResetPosition();
                listView.ReloadData();
                focusEquipment();
            }
        }
    }

    public void clickItem(string id)
    {
        Debug.Log("-----Click item: " + id);
    }

    public void clickEquipButton(WelveLia.EquipVO equipVO)
    {
        if (type == 0)
        {
            // 点击锻造
            window.ShowContent("equip_crafting_content", equipVO);
        }
        else
        {
            // The ID-0 row is refused while the blacksmith is upgrading; otherwise this window is
            // closed and the same dialog reopens in crafting mode with no target equipment.
            if (equipVO.ID == 0)
            {
                if(EquipProxy.Instance.IsBlacksmithUpgrade())
                {
                        GKAlert.Show(
                            I18n.T("alert.notice.blacksmith.upgrading"),
                            I18n.T("common.notice"),
                            WelveLia.ALERT_LEVEL.NOTICE
                            );
                    return;
                }

                GKFrameManager.Instance.Hide(window.id);
                GKFrameManager.Instance.Show("equip_type_list_dialog", "equip_type_list_content", new EquipTypeListData((int)equipType, 0, 0), "popbigwindow");
            }
            else
            {
                if (equipVO.isEquiped)
                {
                    // Unequipping also sends the equipment's EQUIP_TYPE; equipping sends only the
                    // id.
                    NetProxy.Instance.OnUnEquipItem(equipVO.PlayerEquipID, equipVO.equipmentGDS.EQUIP_TYPE);
                }
                else
                {
                    NetProxy.Instance.OnEquipItem(equipVO.PlayerEquipID);
                }
            }
        }
    }

    public void OnClickStorageBox()
    {
        GKFrameManager.Instance.Hide(window.id);
        EquipProxy.Instance.switchToMaterialWindow();
    }

    public void OnClickHelp()
    {
        // The help button is hidden while the panel is open; the panel's close callback set in
        // InitHelpContent shows it again.
        lblHelp.gameObject.SetActive(false);
        helpContent.Show();
    }

    private void updateEquipStatus(List<WelveLia.EquipVO> list)
    {
        WelveLia.EquipVO equip = null;
        // The first equipped entry in the list is the one named in the status label.
        foreach (var e in list)
        {
            if (e.isEquiped)
            {
                equip = e;
                break;
            }
        }
        if (equip == null)
        {
            lblPlayerEquipmentStatus.text = I18n.T("equipment.player_not_equip");
        }
        else
        {
            var dic = new Dictionary<string, object>();
            dic["name"] = equip.Name;
            lblPlayerEquipmentStatus.text = I18n.T("equipment.player_equiped", dic);
        }
    }

    private void setListPosition(int index, int count)
    {
        // Scrolls so row `index` sits at the left edge, using the template item's BoxCollider
        // width as row width. The offset is clamped so the view cannot pass the last row: width
        // 100, 10 rows, view 300, index 9 gives 900+300 > 1000, so the offset becomes (1000-300)-8
        // = 692.
        UIPanel panel = listView.GetComponentInChildren<UIPanel>();
        Vector2 clipOffset = panel.clipOffset;
        var v3 = ((EquipTypeItem)listItem).GetComponent<BoxCollider>().size;
        clipOffset.x = index * v3.x;
        
        float width = panel.GetViewSize().x;
        if (clipOffset.x + width > count * v3.x)
        {
            clipOffset.x = (count * v3.x - width) - 8f;
        }
        
        panel.clipOffset = clipOffset;

        Vector3 position = panel.transform.localPosition;
        // The panel moves opposite to its clip offset so the clipped area shows the scrolled
        // content.
        position.x = -clipOffset.x;
        panel.transform.localPosition = position;
    }

    private int getEquipedIndex(List<WelveLia.EquipVO> list)
    {
        // Returns -1 when nothing is equipped.
        return list.FindIndex(e => e.isEquiped);
    }

    // when get equipment, play animation
    private void playColllectionEquipment(WelveLia.EquipVO equipedItem)
    {
        // First pass makes every visible item's equipped flag match the newly equipped id. Second
        // pass plays the collection effect on the first visible item flagged.
        foreach (var item in listView.VisibleItems)
        {
            EquipTypeItem equipTypeItem = (EquipTypeItem)item;
            if (equipTypeItem.equipVO.PlayerEquipID == equipedItem.PlayerEquipID)
            {
                equipTypeItem.equipVO.isEquiped = true;
                equipTypeItem.setEquipStatus();
            }
            else
            {
                equipTypeItem.equipVO.isEquiped = false;
                equipTypeItem.setEquipStatus();
            }
        }
        foreach (var item in listView.VisibleItems)
        {
            EquipTypeItem equipTypeItem = (EquipTypeItem)item;
            if (equipTypeItem.equipVO.isEquiped)
            {
                Utils.collectionEquipment(equipTypeItem.ico, equipTypeItem.equipVO.equipmentBuffGDS.EQUIP_QUALITY);
                break;
            }
        }
        // Called by method name, so the string must match PlayEquipedListview; the 2 s delay lets
        // the effect play before rows are rebuilt.
        this.Invoke("PlayEquipedListview", 2);
    }

    protected void PlayEquipedListview()
    {
        List<WelveLia.EquipVO> vos = EquipProxy.Instance.getPlayerEquipsByType(equipType);
        // Index is read before sorting, so the focus delay depends on the equipped entry's
        // position in the unsorted list.
        int index = getEquipedIndex(vos);
        EquipProxy.Instance.sorlEquipmentList(vos);
        vos.Add(new WelveLia.EquipVO(0, 0));
        if (datas.Count > 0)
        {
            datas.Clear();
        }
        foreach (WelveLia.EquipVO item in vos)
        {
            datas.Add(item);
        }
        listView.ReloadData();
        // Scrolls back to row 0 over index * FOCUS_SPEED seconds (index 4 gives 0.32 s), and
        // resets the list once that time has passed.
        listView.Focus(0, index * FOCUS_SPEED, false);
        this.Invoke("ListResetPosition", index * FOCUS_SPEED);
    }

    protected void ListResetPosition()
    {
        listView.ResetPosition();
    }

    /// <summary>
    /// 检查装备播放动画等状态
    /// </summary>
    private void checkEquipmentAniStatus()
    {
        // Only a view opened with a positive playerEquipmentID leaves the initial state; otherwise
        // focusEquipment does nothing.
        if (equipmentAniStatus == (int)EquipAniStatus.InitPosition && playerEquipmentID > 0)
        {
            equipmentAniStatus = (int)EquipAniStatus.InitPositionFinished;
        }
    }

    /// <summary>
    /// 寻找目标装备，将装备列表聚焦到当前装备
    /// </summary>
    private void focusEquipment()
    {
        // Focuses the row holding the target equipment over a time proportional to its position:
        // row 3 gives 0.24 s, and the highlight animation runs 0.08 s later at 0.32 s. If no row
        // matches, the status stays InitPositionFinished.
        if (equipmentAniStatus == (int)EquipAniStatus.InitPositionFinished)
        {
            int length = datas.Count;
            for (int i = 0; i < length; i++)
            {
                WelveLia.EquipVO equipVO = (WelveLia.EquipVO)datas[i];

                if (equipVO.PlayerEquipID == playerEquipmentID)
                {
                    float time = i * FOCUS_SPEED;
                    listView.Focus(i, time, false);
                    equipmentAniStatus = (int)EquipAniStatus.FocusFinished;
                    this.Invoke("playEquipmentAnimation", time + 0.08f);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 播放聚焦正在被装备的装备的动画，在主城中区调用。
    /// </summary>
    protected void playEquipmentAnimation()
    {
        // Searches only visible items, so the target must be on screen after focusEquipment
        // scrolled to it.
        int length = listView.VisibleItems.Count;
        for (int i = 0; i < length; i++)
        {
            EquipTypeItem equipTypeItem = (EquipTypeItem)listView.VisibleItems[i];

            if (equipTypeItem.equipVO.PlayerEquipID == playerEquipmentID)
            {
                equipTypeItem.playEquipmentAni(true);
                break;
            }
        }
    }
    /// <summary>
    /// 主城打开装备界面的动画效果播完后，列表聚焦到可以强化的装备上。
    /// </summary>
    public void PlayEquipmentAniFinished()
    {
        // Scrolls to the first row over 0.3 s and resets the list position once that scroll ends.
        listView.Focus(0, 0.3f, false);
        this.Invoke("ListResetPosition", 0.3f);
    }
}
