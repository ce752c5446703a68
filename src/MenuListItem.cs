/*
 * Configures and handles a single button in the radial menu. SetData sets the icon, label,
 * description, description colour, enabled state and optional mask. OnClick runs the stored
 * callback once, first closing the parent MenuList when the item is enabled.
 */
using UnityEngine;
using System;

public class MenuListItem : MonoBehaviour
{
    public UISprite ico;
    public UISprite icoMask;
    public UILabel label;

    public UILabel lblDesc;

    Action callBack;

    private bool enable;
    private String s_name;

    /// <summary>
    /// The colour is a hex string that NGUIText.ParseColor reads from offset 0. A disabled item
    /// shows its sprite with a "_gray" suffix. The mask stays hidden unless processIco is given and
    /// icoMask exists, and then processIco receives the mask to draw on.
    /// </summary>
    public void SetData(string spriteName, string title, string desc, System.Action action, bool enable = true, Action<UISprite> processIco = null,string color = "47FDFFFF")
    {
        s_name = spriteName;

        this.enable = enable;

        label.text = title;

        callBack = action;

        if (icoMask != null)
        {
            icoMask.gameObject.SetActive(false);
        }

        if (lblDesc != null)
        {
            lblDesc.color = NGUIText.ParseColor(color,0);
            if (string.IsNullOrEmpty(desc))
            {
                lblDesc.gameObject.SetActive(false);
            }
            else
            {
                lblDesc.gameObject.SetActive(true);
                lblDesc.text = desc;
            }
        }

        if (spriteName == "ico_gold")
        {
            ico.width = 88;
            ico.height = 88;
        }
        else
        {
            ico.width = 89;
            ico.height = 89;
        }

        if (!enable)
        {
            ico.spriteName = s_name + "_gray";
        }
        else
        {
            ico.spriteName = s_name;
        }

        if (processIco != null && icoMask!=null)
        {
            icoMask.gameObject.SetActive(true);
            processIco(icoMask);
        }
    }



    /// <summary>
    /// A disabled item still runs its callback but leaves the menu open. The callback is cleared
    /// after one use, so further clicks do nothing until SetData is called again.
    /// </summary>
    public void OnClick()
    {
        if (callBack != null)
        {
            if (canClose())
            {
                GetComponentInParent<MenuList>().Close();
            }
            callBack();
            callBack = null;
        }
    }

    bool canClose()
    {
        if (!enable)
        {
            return false;
        }
        return true;
    }
}
