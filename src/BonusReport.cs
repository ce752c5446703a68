/*
 * Builds the bonus panel of a scouting or battle report. Both SetData overloads clear the grid,
 * clone bonusItem once per ReportBonus and then call Layout, which sizes the background and border
 * from the line count. The border height is then cached as the panel height. The battle overload
 * also moves the panel below the given troops panel, and bottom gives the y where the panel ends.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class BonusReport : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblNoBonus;
    public UISprite border;
    public UIGrid content;
    public UISprite bodyBg;
    public ReportBonusItem bonusItem;
    List<ReportBonus> list;
    public List<ReportBonusItem> items;
    private float itemHeight;


    public void Awake()
    {
        lblTitle.text = I18n.T("dialogs.report.bonusdetails.title");
    }

    public void SetData(ScoutContent report)
    {
        lblTitle.text = I18n.T("dialogs.report.bonusdetails.title");
        list = report.GetScoutBonus;
        // Lines of an earlier report are removed first, so a reused row shows only its own bonuses.
        while (content.transform.childCount > 0)
        {
            DestroyImmediate(content.transform.GetChild(0).gameObject);
        }

        foreach (ReportBonus var in list)
        {
            var item = (ReportBonusItem)Instantiate(bonusItem);
            item.SetData(var.BonusName, var.displayArrow);
            content.AddChild(item.transform);
            item.transform.localScale = Vector3.one;
        }

        Layout();
        itemHeight = border.height;
    }

    public float bottom
    {
        // Local y minus the cached height; before any SetData has run, itemHeight is 0, so this
        // equals the local y.
        get { return transform.localPosition.y - itemHeight; }
    }

    public float height
    {
        get
        {
            return itemHeight;
        }
    }

    public void SetData(ReportContent report, bool isAttacker, TroopsReport troopsItem)
    {
        Vector3 pos = transform.localPosition;
        // Places the panel 10 units under the troops panel: troops at y -200 with a border 300
        // high put this panel at -510.
        pos.y = troopsItem.transform.localPosition.y - troopsItem.border.height - 10;
        transform.localPosition = pos;
        list = report.GetReportBonus(isAttacker);
        // Lines of an earlier report are removed first, so a reused row shows only its own bonuses.
        while (content.transform.childCount > 0)
        {
            DestroyImmediate(content.transform.GetChild(0).gameObject);
        }

        foreach (ReportBonus var in list)
        {
            var item = (ReportBonusItem)Instantiate(bonusItem);
            item.SetData(var.BonusName, var.displayArrow);
            content.AddChild(item.transform);
            item.transform.localScale = Vector3.one;
        }

        Layout();
        itemHeight = border.height;
    }

    private void Layout()
    {
        int length = list.Count;

        // An empty list still reserves one line for the no-bonus text: 0 bonuses give 50 * 1 + 80
        // = 130, while 3 bonuses give 50 * 3 + 80 = 230.
        if (length == 0)
        {
            length = 1;
            lblNoBonus.gameObject.SetActive(true);
            lblNoBonus.text = I18n.T("common.nobonus");
        }
        else
        {
            lblNoBonus.gameObject.SetActive(false);
        }

        bodyBg.height = 50 * length + 80;
        border.height = bodyBg.height;
    }
}
