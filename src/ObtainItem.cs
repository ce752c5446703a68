/*
 * Shows one item in an obtain list: its name, count, icon and a quality background tinted by the
 * item's quality, with the row background alternating by index parity.
 */
using System;
using UnityEngine;

public class ObtainItem : ViewListItem
{
    public static string TypeName = "ObtainItem";
    public UITexture icon;
    public UITexture icon_quality;
    public UILabel lblNum;
    public UILabel lblName;
    public UISprite odd;
    public UISprite even;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void SetData(WelveLia.ItemVO vo,int i)
    {
        lblName.text = vo.name;
        lblNum.text = vo.count.ToString();
        icon.mainTexture = ItemProxy.Instance.loadIcoTexture(vo);
        icon_quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo);
        icon_quality.color = Utils.getQualityColor(vo.getIcoQuality());
        // Odd indices show the even sprite and even indices show the odd one; for example, i = 3
        // has its low bit set, so even is shown.
        if ((i & 1) != 0)
        {
            odd.gameObject.SetActive(false);
            even.gameObject.SetActive(true);
        }
        else
        {
            odd.gameObject.SetActive(true);
            even.gameObject.SetActive(false);
        }
    }
}
