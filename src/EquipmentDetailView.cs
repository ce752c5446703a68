/*
 * Popup showing one piece of equipment: icon, quality-coloured background, level and name, and its
 * buff rows. Type 1 uses the congratulation layout, whose change button opens the owned list
 * focused on this item; other types show equip/unequip and break buttons. Opening adds a
 * TweenScale from 0.25 to full size. The first OnFinish sets isReverse, after which OnClose plays
 * it backwards, and the second OnFinish destroys the tween and closes the window. Equip, unequip
 * and break actions go out through delegates the mediator subscribes to.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

/// <summary>
/// Payload the mediator casts from OnCreate data: the equipment and the layout type.
/// </summary>
public class EquipmentDetailData
{
    public WelveLia.EquipVO equipVO;
    public int type;
}


[SELSAVIO.MVC.Register(typeof(EquipmentDetailViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("equip_detail_content")]
public class EquipmentDetailView : GKContent
{
    public System.Action<long> EquipHandler;
    public System.Action<long, int> UnEquipHandler;
    public System.Action<long> BreakEquipmenthandler;

    public UILabel lblTitle;
    public UILabel lblEquip;
    public UILabel lblBreak;
    public UILabel lblEquipName;
    public UITexture ico;
    public UITexture icoBG;
    public GameObject equip;
    public GameObject collection;
    public UILabel lblChangeEquip;
    public UILabel lblCollectTitle;
    public GKListView listView;
    public EquipDetailItem detailItemTemplate;
    public UIButton btnEquip;
    public UIButton btnBreak;
    public GameObject equipmentAnim;

    private WelveLia.EquipVO vo;
    private int type;
    /// <summary>
    /// Buff table; GetTotalNum uses its first dimension as the row count, and each row index is
    /// handed to EquipDetailItem.SetData with the whole table.
    /// </summary>
    private string[,] buffs;
    /// <summary>
    /// False until the opening tween finishes; OnClose ignores close requests before then.
    /// </summary>
    private bool isReverse = false;

    void Awake()
    {
        lblBreak.text = I18n.T("common.breakitem");
        // The list callbacks are wired in Awake so the ReloadData calls in InitUI can use them;
        // buffs must be assigned before any reload because GetTotalNum reads it.
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;
    }

    public void InitUI(WelveLia.EquipVO equipVO, int type)
    {
        vo = equipVO;
        this.type = type;
        ico.mainTexture = EquipProxy.Instance.loadIcoTexture(equipVO.ID);
        icoBG.mainTexture = EquipProxy.Instance.loadIcoBGTexture(equipVO);
        icoBG.color = Utils.getQualityColor(equipVO.equipmentBuffGDS.EQUIP_QUALITY);
        lblEquipName.text = I18n.T("common.lv") + equipVO.equipmentGDS.EQUIP_LV + " " + equipVO.Name;
        buffs = equipVO.getEquipBuffs();

        if (type == 1)
        {
            equip.SetActive(false);
            collection.SetActive(true);
            lblChangeEquip.text = I18n.T("equipment.equip_now");
            lblCollectTitle.text = I18n.T("equipment.player_got_equipment_congratuation");
            lblTitle.text = I18n.T("common.congratulation");
            equipmentAnim.SetActive(true);
        }
        else
        {
            lblTitle.text = I18n.T("common.equipment.detail");
            equip.SetActive(true);
            collection.SetActive(false);
            equipmentAnim.SetActive(false);
            RefreshUI();
        }

        listView.ReloadData();

        PlayAnimation(); 
    }

    void PlayAnimation()
    {
        var s = window.gameObject.AddComponent<TweenScale>();
        // 0.3 s for the congratulation layout, 0.15 s otherwise.
        s.duration = (type == 1 ? 0.3f : 0.15f);
        s.from = new Vector3(0.25f, 0.25f, 0.25f);
        s.to = new Vector3(1f, 1f, 1f);
        EventDelegate d = new EventDelegate();
        d.target = this;
        // OnFinish is resolved by name, so renaming that method breaks both the open and close
        // completion.
        d.methodName = "OnFinish";
        s.onFinished.Add(d);
    }

    public void OnClose()
    {
        if (!isReverse)
        {
            return;
        }
        window.gameObject.GetComponent<TweenScale>().PlayReverse();
    }

    void OnFinish()
    {
        if (!isReverse)
        {
            isReverse = true;
        }
        else
        {
            Dispose();
        }
    }

    void Dispose()
    {
        Destroy(window.gameObject.GetComponent<TweenScale>());
        window.CloseWindow();
    }

    public void OnEquipmentAnimFinished()
    {
        equipmentAnim.SetActive(false);
    }

    public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Reuses a pooled row when one is available and only creates one from the template
        // otherwise.
        EquipDetailItem item = listView.DequeueReusableItem(EquipDetailItem.TypeName) as EquipDetailItem;
        if (item == null)
        {
            item = listView.CreateNewItem(detailItemTemplate) as EquipDetailItem;
        }
        item.SetData(buffs, index);
        return item;
    }

    public int GetTotalNum(GKListView listView)
    {
        return buffs.GetLength(0);
    }

    

    public void RefreshUI()
    {
        if (vo.isEquiped)
        {
            lblEquip.text = I18n.T("common.unequip");
        }
        else
        {
            lblEquip.text = I18n.T("common.equip");
        }
        listView.ReloadData();
    }

    public void OnEquip()
    {
        if (vo.isEquiped)
        {
            // The handlers are invoked without a null check; the mediator subscribes them in
            // OnRegister.
            UnEquipHandler(vo.PlayerEquipID, vo.equipmentGDS.EQUIP_TYPE);
        }
        else
        {
            EquipHandler(vo.PlayerEquipID);
        }
    }

    public void OnBreakItem()
    {
        // Equipped items only get a notice. Unequipped items get a confirm dialog whose confirm
        // action calls the break handler.
        if (vo.isEquiped)
        {
            GKAlert.Show(I18n.T("alert.warning.break.equipitem"),
                I18n.T("common.warning"),
                WelveLia.ALERT_LEVEL.NOTICE
            );
        }
        else
        {
            GKAlert.Show(I18n.T("alert.warning.break.unequipitem"),
                I18n.T("common.warning"),
                WelveLia.ALERT_LEVEL.NOTICE, 6, I18n.T("common.confirm"),
                () =>
                {
                    if (BreakEquipmenthandler != null)
                    {
                        BreakEquipmenthandler(vo.PlayerEquipID);
                    }
                }, 
                null, 
                I18n.T("common.cancel")
            );
        }
    }

    public void OnChangeEquip()
    {
        GKFrameManager.Instance.Hide(window.id);
        // Reopens the list in owned mode with this equipment's id so that list focuses and
        // highlights it.
        GKFrameManager.Instance.Show("equip_type_list_dialog", "equip_type_list_content", new EquipTypeListData(vo.equipmentGDS.EQUIP_TYPE, 1, vo.PlayerEquipID), "popbigwindow");
    }

    public long EquipID
    {
        get
        {
            return vo.PlayerEquipID;
        }
    }
}
