/*
 * Draws one storage grid cell from vo, which is either a material ItemVO or an equipment EquipVO.
 * Placeholder ids select the state: -9999 is an empty cell for either kind, and -99999 is a locked
 * equipment cell. setData picks icon, quality background, count and mark for each state. Clicks go
 * to ancestor objects through SendMessageUpwards as "buyUnlockItem" or "clickItem".
 */
using SELSAVIO;
using UnityEngine;
using I18N = SELSAVIO.I18N;

public class StorageBoxItem : GridItem
{
    /// <summary>
    /// Found from the body's child named "number" in initUI, not assigned in the inspector.
    /// </summary>
    private UILabel number;

    public UISprite mark_m;
    public UISprite mark_e;
    public UISprite locked;

    public UITexture qualityTexture;

    private WelveLiaVO vo;

    public StorageBoxItem()
    {
    }

    public override void initUI(Transform parent)
    {
        base.initUI(parent);

        // Looked up only once. If the child or its UILabel is missing, an error is logged and
        // number stays null.
        if (number == null)
        {
            Transform numberT = body.transform.FindChild("number");
            if (numberT != null)
            {
                number = (UILabel)numberT.GetComponent( typeof(UILabel));
            }
            if (numberT == null || number == null)
            {
                Debug.LogError("-----Can't find child 'number' in PlayerItem!");
            }
        }

        transform.parent = parent;
        transform.Reset();
    }

    public void setData(Transform parent, WelveLiaVO clientVO) {
        gameObject.SetActive(true);
        transform.parent = parent;
        transform.Reset();
        
        vo = clientVO;

        // Materials are never locked. Only equipment can carry the locked placeholder id.
        if (isMaterial)
        {
            locked.gameObject.SetActive(false);

            // Empty material cells hide the count along with the icon and marks.
            if (isEmpty)
            {
                number.gameObject.SetActive(false);
                empty();
            }
            else
            {
                // The object name is set to the material id, as a string.
                this.name = materialVO.id.ToString();
                Id = materialVO.id;

                setIco(ItemProxy.Instance.loadIcoTexture(materialVO));
                setQuality();
                setNumber(materialVO.count);
                setMaterialMark();
                locked.gameObject.SetActive(false);
            }
        }
        else
        {
            if (isLocked)
            {
                locked.gameObject.SetActive(true);
                empty();
            }
            else
            {
                locked.gameObject.SetActive(false);
                // Equipment cells never show a count.
                number.gameObject.SetActive(false);
                if (isEmpty)
                {
                    empty();
                }
                else
                {
                    Id = equipVO.ID;

                    setIco(EquipProxy.Instance.loadIcoTexture(equipVO.ID));

                    setQuality();
                    setEquipMark();
                }
                
            }
        }
    }

    public void setQuality()
    {
        if (isMaterial)
        {
            qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture(materialVO);
            qualityTexture.color = Utils.getQualityColor(materialVO.getIcoQuality());
        }
        else
        {
            qualityTexture.mainTexture = EquipProxy.Instance.loadIcoBGTexture(equipVO.ID);
            qualityTexture.color = Utils.getQualityColor(equipVO.equipmentBuffGDS.EQUIP_QUALITY);
        }
    }


    public void setNumber(int number)
    {
        this.number.gameObject.SetActive(true);

        // The count is shown with thousands separators, for example 12345 as 12,345.
        this.number.text = number.FormatWithComma();
    }

    public void onClick()
    {
        // Clicks on empty cells do nothing. Locked cells ask ancestors to unlock. Materials at MAX
        // quality show a toaster instead of opening the combine view.
        if (isEmpty) { return; }
        if (isLocked)
        {
            SendMessageUpwards("buyUnlockItem");
            return;
        }
        // MAX is the top quality, so such materials cannot be combined further.
        if (isMaterial && materialVO.quality == (int)ItemQualityConstants.MAX) {
            ToasterProxy.Instance.ShowToaster(I18N.I18n.T("toaster.material.combine.maxquality"), "common_tanhao");
            return;
        }
        // SendMessageUpwards calls clickItem on every script of this object and its ancestors;
        // StorageBoxListView receives it.
        SendMessageUpwards("clickItem", vo);
    }

    void setMaterialMark()
    {
        mark_e.gameObject.SetActive(false);
        // Shows the combine mark only when at least four are owned and the quality is below MAX,
        // matching what the combine view needs.
        if( materialVO.count < 4 || materialVO.quality >= (int)ItemQualityConstants.MAX)
        {
            mark_m.gameObject.SetActive(false);
        }
        else
        {
            mark_m.gameObject.SetActive(true);
        }
    }

    void setEquipMark()
    {
        mark_m.gameObject.SetActive(false);
        if (equipVO.isEquiped)
        {
            mark_e.gameObject.SetActive(true);
        }
        else
        {
            mark_e.gameObject.SetActive(false);
        }
    }


    void empty()
    {
        qualityTexture.mainTexture = null;
        mark_e.gameObject.SetActive(false);
        mark_m.gameObject.SetActive(false);
        setIco(null);
    }

    /// <summary>
    /// Anything that is not an ItemVO is treated as equipment.
    /// </summary>
    bool isMaterial { get{ return (vo is WelveLia.ItemVO) ? true : false; }}
    WelveLia.ItemVO materialVO { get{ return vo as WelveLia.ItemVO; }}
    WelveLia.EquipVO equipVO { get{ return vo as WelveLia.EquipVO; }}

    /// <summary>
    /// Only equipment with id -99999 counts as locked.
    /// </summary>
    bool isLocked { get{
        if (!isMaterial)
        {
            if (equipVO.ID == -99999)
                return true;
        }
        return false;
    }}

    /// <summary>
    /// An id of -9999 means empty, for either kind.
    /// </summary>
    bool isEmpty { get{
        if (!isMaterial) {
            if (equipVO.ID == -9999) { return true; }
        }
        else {
            if (materialVO.id == -9999) { return true; }
        }
        return false;
    }}


}
