/*
 * Feeds StorageBoxListView with grid-shaped lists and routes its clicks. Materials and equipment
 * are read from the proxies and padded with placeholder VOs (-9999 empty, -99999 locked) to fill
 * rows of four. On the materials tab, a click opens the combine content. On the equipment tab, a
 * click opens the equipment detail dialog. Locked cells open the get-and-use window for the slot
 * unlock item. Slot and equipment-change notifications redraw the equipment tab only.
 */
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

public class StorageBoxListViewMediator : GKContentMediator
{
    public const string NAME = "StorageBoxListViewMediator";

    public StorageBoxListViewMediator(object viewComponent) : base(NAME, viewComponent) { }

    public override void OnRegister()
    {
        base.OnRegister();
        StorageView.OnClickItemHandler += OnClickItem;
        StorageView.OnClickLockHandler += OnClickLock;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        StorageView.OnClickItemHandler -= OnClickItem;
        StorageView.OnClickLockHandler -= OnClickLock;
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18N.I18n.T("common.storage_box"));

        // data is an optional tab index. null becomes -1, which the view turns into the equipment
        // tab.
        StorageView.InitStorageBoxData(getMaterials(), getEquipments(), (data == null ? -1 : (int)data));
    }

    void OnClickItem(WelveLiaVO vo)
    {
        // The VO type follows the tab: on the materials tab it is an ItemVO, which the combine
        // mediator casts in OnCreate.
        if(StorageView.InMaterialsTab)
        {
            StorageView.window.ShowContent("equip_materials_combine_content", vo);
        }
        else
        {
            EquipmentDetailData detailData = new EquipmentDetailData();
            detailData.equipVO = (WelveLia.EquipVO)vo;
            detailData.type = 0;
            GKFrameManager.Instance.Show("equip_detail_dialog", "equip_detail_content", detailData, "transformwindow");
        }
    }

    void OnClickLock()
    {
        GetAndUseItemData data = new GetAndUseItemData(new int[] { ItemProxy.ID_UNLOCK_STORAGEBOX_SLOT }, batchUse: true);
        QuickWindow.instance.Show("getanduse_item_content", data);
    }

    List<WelveLiaVO> getMaterials()
    {
        List<WelveLia.ItemVO> materials = ItemProxy.Instance.GetMaterialsList();

        return parseMaterials(materials);
    }

    List<WelveLiaVO> getEquipments()
    {
        List<WelveLia.EquipVO> equipList = EquipProxy.Instance.GetPlayerEquipments();
        int ownNum = PlayerProxy.Instance.equipSlot;

        return parseEquipments(equipList, ownNum);
    }

    List<WelveLiaVO> parseMaterials(List<WelveLia.ItemVO> materialsList)
    {
        List<WelveLiaVO> finalList = new List<WelveLiaVO>();
        foreach (WelveLia.ItemVO itemvo in materialsList)
        {
            // Keeps only entries that are valid materials.
            if (itemvo.IsMaterial)     //判断是否是有效数据
            {
                finalList.Add(itemvo);
            }
        }

        // addend is between 1 and 4, never 0, and twelve more empties are always added. With 5
        // materials, addend is 3, so 15 empties give 20 cells. With 8 materials, addend is 4,
        // giving 24.
        int addend = 4 - finalList.Count % 4;
        int count = addend + 12;

        for (int i = 0; i < count; i++)
        {
            finalList.Add(new WelveLia.ItemVO(-9999, 0));
        }
        return finalList;
    }

    /// <summary>
    /// -9999为空格子
    /// -99999 为锁定格子
    /// </summary>
    List<WelveLiaVO> parseEquipments(List<WelveLia.EquipVO> equipList, int ownNum)
    {
        EquipProxy.Instance.sorlEquipmentList(equipList);

        List<WelveLiaVO> finalList = new List<WelveLiaVO>();

        foreach (WelveLia.EquipVO equip in equipList)
        {
            finalList.Add(equip);
        }

        // Fills empty cells from the owned equipment count up to ownNum, the number of slots the
        // player has.
        int i = finalList.Count;
        for ( ; i < ownNum; i++)
        {
            finalList.Add(new WelveLia.EquipVO() { ID = -9999 });     //塞空格子
        }

        // Locked cells continue from ownNum up to ownNum + fillup. With 2 equipped items and
        // ownNum 8, there are 6 empties making 8 cells, then fillup is 4. That adds 4 locked
        // cells, for 12 in total.
        int fillup = 4 - finalList.Count % 4;
        int count = ownNum + fillup;
        for (; i < count; i++)
        {
            finalList.Add(new WelveLia.EquipVO() { ID = -99999 });     //塞锁定格子
        }

        return finalList;
    }

    void RefreshEquipTabView()
    {
        // Goes through UpdateEquipmentData, which redraws only when the equipment tab is showing
        // and keeps the scroll position.
        StorageView.UpdateEquipmentData(getEquipments());
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>()
        {
            {"update_equipment_slot",(arg)=>{
                RefreshEquipTabView();
            }},
            {"player_equip_change",(arg)=>{
                RefreshEquipTabView();
            }}
        };
    }

    public StorageBoxListView StorageView
    {
        get
        {
            return ViewComponent as StorageBoxListView;
        }
    }

}
