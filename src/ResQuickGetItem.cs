/*
 * Shows one item in a quick-get list. initData stores the item id, shows the player's owned count,
 * loads the icon and clears the selection mark. A click sends "clickItem" up the hierarchy with
 * the id as a string.
 */
using System;
using UnityEngine;
using WelveLia;

public class ResQuickGetItem : ViewListItem
{
    /// <summary>
    /// This is the type key that the Type property returns.
    /// </summary>
    public static String TypeName = "ResQuickGetItem";
    public UITexture _ico;
    public GameObject select;
    public UILabel number;
    private int id;

    public override String Type
    {
        get
        {
            return TypeName;
        }
    }

    public override void initUI()
    {
        base.transform.Reset();
    }

    public void initData(ItemVO itemVO)
    {
        id = itemVO.id;
        this.setUse(itemVO);
        this._ico.mainTexture = ItemProxy.Instance.loadIcoTexture(itemVO);
        this.setSelect(false);
    }

    public void setSelect(bool isSelect)
    {
        this.select.SetActive(isSelect);
    }


    /// <summary>
    /// The count is hidden when the player does not own the item. When shown, it is formatted with
    /// thousands separators.
    /// </summary>
    public void setUse(ItemVO itemVO)
    {
        bool hasItem = ItemProxy.Instance.isPlayerItem(itemVO);
        this.number.gameObject.SetActive(hasItem);
        if (hasItem)
        {
            ItemVO playerItemVO = ItemProxy.Instance.getPlayerItemVO(itemVO.id);
            if (playerItemVO != null)
            {
                this.number.text = ExtraMethods.FormatWithComma(playerItemVO.count);
            }
        }
    }

    public int Id
    {
        get { return id; }
    }

    public void onItemClick()
    {
        base.SendMessageUpwards("clickItem", this.id.ToString());
    }
}
