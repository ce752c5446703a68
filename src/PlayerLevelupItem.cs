/*
 * One reward entry in the level-up popup. PlayerLevelupView clones it from a hidden prefab and
 * calls initUI, then initData, which stores the item and shows its icon, name and comma-formatted
 * count. ShowTooltip shows the stored item's name and description at the entry's screen position.
 */
using UnityEngine;
using SELSAVIO.I18N;

public class PlayerLevelupItem : ViewListItem
{
    public static string TypeName = "PlayerLevelupItem";

    public UITexture ico;
    public UILabel name;
    public UILabel number;

    private WelveLia.ItemVO itemVO;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }
    

    public void initUI()
    {
        transform.Reset();
    }

    public void initData(WelveLia.ItemVO itemVO)
    {
        this.itemVO = itemVO;
        ico.mainTexture = ItemProxy.Instance.loadIcoTexture(itemVO);
        name.text = itemVO.name;
        number.text = ExtraMethods.FormatWithComma(itemVO.count);
    }

    public void ShowTooltip()
    {
        Vector3 pos = transform.localPosition;
        pos.x += ico.width / 2f;
        UIItemTip.Show(itemVO.name, itemVO.desc, ico.width, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(transform.position));
    }
}
