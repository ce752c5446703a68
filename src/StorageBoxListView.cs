/*
 * Shows the storage box as a two-tab list, equipment and materials, with both lists held at once.
 * The list view builds rows on demand through ItemForRowAtIndexPath. CurrentTab starts as NONE,
 * and the first InitStorageBoxData call fixes it. Later updates refresh only the list of the
 * active tab. Cell clicks reach clickItem and buyUnlockItem through StorageBoxItem's
 * SendMessageUpwards, and are passed on to the mediator's handlers.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(StorageBoxListViewMediator))]
[ContentID("equip_materials_content")]
public class StorageBoxListView : GridItemListView
{

    public System.Action<WelveLiaVO> OnClickItemHandler;
    public System.Action OnClickLockHandler;

    public UIToggle tabEquip;
    public UILabel lblEquip;
    public UIToggle tabMaterials;
    public UILabel lblMaterials;

    public UILabel lblCraft;

    public enum StorageTAB
    {
        NONE = -1,
        EQUIPMENT = 0,      
        MATERIAL = 1,
    }

    List<WelveLiaVO> materialList, equipList;

    public StorageTAB CurrentTab
    {
        get;
        private set;
    }


    public void Awake()
    {
        base.Awake();
        // NONE marks that no tab is chosen yet. InitStorageBoxData uses the requested tab only in
        // this state.
        CurrentTab = StorageTAB.NONE;

        lblEquip.text = I18N.I18n.T("storagebox.tab.equipment");
        lblMaterials.text = I18N.I18n.T("storagebox.tab.material");
        lblCraft.text = I18N.I18n.T("common.craft");

        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;

    }


    /******************* UI OPERATION **********************/

    public void InitStorageBoxData(List<WelveLiaVO> materialList, List<WelveLiaVO> equipList, int storageTab )
    {
        this.equipList = equipList;
        this.materialList = materialList;

        List<WelveLiaVO> list = null;

        // On first open, -1 becomes EQUIPMENT and 1 becomes MATERIAL. On later calls the current
        // tab is kept, and storageTab is ignored.
        if(CurrentTab == StorageTAB.NONE)
        {
            if(storageTab == (int)StorageTAB.NONE)
            {
                storageTab = (int)StorageTAB.EQUIPMENT;
            }
            CurrentTab = (StorageTAB)storageTab;
        }

        switch (CurrentTab)
        {
            case StorageTAB.EQUIPMENT:
                list = equipList;
                // The toggles are set to match the chosen tab. OnSelectEquip and OnSelectMaterials
                // return early when CurrentTab already matches.
                tabEquip.value = true;
                tabMaterials.value = false;
                break;
            case StorageTAB.MATERIAL:
                list = materialList;
                tabEquip.value = false;
                tabMaterials.value = true;
                break;
        }
        initData(list);
    }

    public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        ListGridItem item = initListViewCell(listView, index);
        // Fills the row with datas[index], the VOs that belong to that row.
        item.addItemIntoGrid(datas[index]);
        return item;
    }

    public void UpdateData(List<WelveLiaVO> materialList, List<WelveLiaVO> equipList)
    {
        this.equipList = equipList;
        this.materialList = materialList;

        // Both lists are stored, but only the one for the visible tab is redrawn. The other is
        // used when its tab is selected.
        switch (CurrentTab)
        {
            case StorageTAB.EQUIPMENT:
                RefreshData(equipList);
                break;
            case StorageTAB.MATERIAL:
                RefreshData(materialList);
                break;
        }

    }

    public void UpdateEquipmentData(List<WelveLiaVO> equipList)
    {
        this.equipList = equipList;
        if (CurrentTab == StorageTAB.EQUIPMENT)
        {
            // Passes isReset false, so a slot or equipment change keeps the scroll position.
            RefreshData(equipList, false);
        }
    }

    private void RefreshData(List<WelveLiaVO> list, bool isReset = true)
    {
        formatDatas(list);
        setEmptyWarning();
        if (isReset)
        {
            // Jumps back to the top of the list. Tab switches and full updates use this.
            listView.ResetPosition();
        }
        listView.ReloadData();;
    }

    public void OnSelectEquip()
    {
        if (CurrentTab == StorageTAB.EQUIPMENT) { return; }

        // The toggle handler only acts when its tab is turned on, not when it is turned off.
        if (tabEquip.value )
        {
            CurrentTab = StorageTAB.EQUIPMENT;
            RefreshData(equipList);
        }
    }

    public void OnSelectMaterials()
    {
        if (CurrentTab == StorageTAB.MATERIAL) { return; }
        if (tabMaterials.value )
        {
            CurrentTab = StorageTAB.MATERIAL;
            RefreshData(materialList);
        }
    }

    public void OnCraft()
    {
        if (EquipProxy.Instance.IsBlacksmithUpgrade())
        {
            GKAlert.Show( I18N.I18n.T("alert.notice.blacksmith.upgrading"), I18N.I18n.T("common.notice"));
        }
        else
        {
            GKFrameManager.Instance.Hide("equip_materials_dialog");
            GKFrameManager.Instance.Show("equip_type_board_dialog", "equip_type_board_content", null, "popbigwindow");
        }
    }

    public bool InMaterialsTab
    {
        get { return (CurrentTab == StorageTAB.MATERIAL) ? true : false; }
    }

    public void OnDestroy()
    {
        clearData();
    }

    /// <summary>
    /// Reached by SendMessageUpwards from a StorageBoxItem click. Without a subscribed handler, the
    /// click does nothing.
    /// </summary>
    public void clickItem(WelveLiaVO vo) {

        if (OnClickItemHandler != null)
        {
            OnClickItemHandler(vo);
        }
    }

    public void buyUnlockItem() {
        if (OnClickLockHandler != null)
        {
            OnClickLockHandler();
        }
    }   
}
