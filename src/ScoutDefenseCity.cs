/*
 * Scout report section for city defense. It shows current over total defense from ScoutContent, or
 * a caller's own title and text. Its bottom and height come from the header sprite, so a parent
 * can stack sections.
 */
using UnityEngine;
using WelveLia;

using SELSAVIO.I18N;

public class ScoutDefenseCity : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblDefenseNumber;
    public UISprite header;

    public void SetData(ScoutContent content)
    {
        lblTitle.text = I18n.T("common.scoutcity");
        lblDefenseNumber.text = content.currentDefense + "/" + content.totalDefense;
    }

    public void SetData(string title, string desc)
    {
        lblTitle.text = title;
        lblDefenseNumber.text = desc;
    }


    public float bottom
    {
        get { return transform.localPosition.y - header.height; }
    }

    public float height
    {
        get { return header.height; }
    }
}
