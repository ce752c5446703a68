/*
 * Shows the four resource rows of a report in one of two colour themes. The TransportContent
 * overload always uses the green theme and a fixed green prefix. The ReportContent overload uses
 * red loot styling when isAttacker is set and green loss styling otherwise, and it builds each
 * row's prefix through GetPrefix, which reads the stored report. Both overloads end in Layout,
 * which hides stone and ore unless CityProxy says they are displayed and sizes the borders to
 * match.
 */
using WelveLia;
using UnityEngine;

using SELSAVIO.I18N;

public class ResourceReport : MonoBehaviour
{
    public UILabel lblTitle;
    public UnityEngine.GameObject content;
    public ReportResourceItem wood;
    public ReportResourceItem food;
    public ReportResourceItem stone;
    public ReportResourceItem ore;
    public UISprite bg;
    public UISprite bgTab;
    public UISprite border;
    public UISprite bgBorder;
    private ReportContent report;

    public void Awake()
    {
        lblTitle.text = I18n.T("common.resource");
    }

    public void SetData(TransportContent transport)
    {
        bg.spriteName = "common_bluebg";
        bgTab.spriteName = "common_messagetab_green";
        bgBorder.spriteName = "common_out_bg";
        lblTitle.effectColor = NGUIText.ParseColor("364838");
        lblTitle.color = NGUIText.ParseColor("a9e5c8");

        wood.SetData(transport.wood, "[2A5E2F]");
        food.SetData(transport.food, "[2A5E2F]");
        stone.SetData(transport.stone, "[2A5E2F]");
        ore.SetData(transport.ore, "[2A5E2F]");

        Layout();
    }

    public void SetData(ReportContent report)
    {
        // This is stored before the prefix calls below, because GetPrefix reads report.isAttacker.
        this.report = report;

        if (report.isAttacker)
        {
            lblTitle.text = I18n.T("dialogs.report.resource.loot");
            bg.spriteName = "common_redbg";
            bgTab.spriteName = "common_messagetab_red";
            bgBorder.spriteName = "hongsediban";
            lblTitle.effectColor = NGUIText.ParseColor("061b12");
            lblTitle.color = NGUIText.ParseColor("ff6815");
        }
        else
        {
            lblTitle.text = I18n.T("dialogs.report.resource.lost");
            bg.spriteName = "common_bluebg";
            bgTab.spriteName = "common_messagetab_green";
            bgBorder.spriteName = "common_out_bg";
            lblTitle.effectColor = NGUIText.ParseColor("364838");
            lblTitle.color = NGUIText.ParseColor("a9e5c8");
        }

        wood.SetData(report.wood, this.GetPrefix(report.wood.lost));
        food.SetData(report.food, this.GetPrefix(report.food.lost));
        stone.SetData(report.stone, this.GetPrefix(report.stone.lost));
        ore.SetData(report.ore, this.GetPrefix(report.ore.lost));

        Layout();
    }

    private void Layout()
    {
        stone.gameObject.SetActive(false);
        ore.gameObject.SetActive(false);
        // A height of 127 fits wood and food alone. Showing stone or ore raises it to 177, and
        // showing both still gives 177.
        border.height = bgBorder.height = 127;
        if (CityProxy.Instance.IsResDisplay(ResourceConstants.STONE))
        {
            border.height = bgBorder.height = 177;
            stone.gameObject.SetActive(true);
        }
        if (CityProxy.Instance.IsResDisplay(ResourceConstants.ORE))
        {
            border.height = bgBorder.height = 177;
            ore.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds a colour tag plus a sign for one resource amount. With isAttacker set, 300 gives
    /// "[2A5E2F]+" and 0 gives only the tag; otherwise 300 gives "[9D1E0C]-". Zero and negative
    /// amounts get no sign.
    /// </summary>
    private string GetPrefix(int num)
    {
        string result = string.Empty;
        if (report.isAttacker)
        {
            result = "[2A5E2F]" + (num > 0 ? "+" : string.Empty);
        }
        else
        {
            result = "[9D1E0C]" + (num > 0 ? "-" : string.Empty);
        }

        return result;
    }
}
