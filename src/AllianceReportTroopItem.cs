/*
 * Fills one alliance report row with a player's name and a list of troop lines, and reports how
 * tall that row has become. setData clones itemTemplate once per ReportTroop into the content
 * grid, then sets the flag sprite and name colour by side. It also records the grid height, which
 * ItemHeight later adds to the grid's vertical offset.
 */
using UnityEngine;
using WelveLia;
using System.Collections.Generic;
using SELSAVIO;

public class AllianceReportTroopItem : ViewListItem
{
    public static string TypeName = "AllianceReportTroopItem";
    public UILabel lblPlayerName;
    public UISprite bgPlayer;
    public UIGrid content;
    public ReportTroopItem itemTemplate;

    private int cellHeight = 0;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void Awake()
    {
        lblPlayerName.effectStyle = UILabel.Effect.Outline;
        lblPlayerName.effectColor = NGUIText.ParseColor("061b12");
    }

    public void setData(string playerName, bool isAttacker, List<ReportTroop> list)
    {
        lblPlayerName.text = playerName;

        foreach (ReportTroop var in list)
        {
            var item = (ReportTroopItem)Instantiate(itemTemplate);
            item.SetData(var);
            content.AddChild(item.transform);
            item.transform.localScale = Vector3.one;
        }

        // The cast binds to content.cellHeight before the multiply: a cell of 40.5 with 3 troops
        // gives 40 * 3 = 120, and ItemHeight adds the grid's offset, so a grid at y -50 makes 170.
        cellHeight = (int)content.cellHeight * list.Count;

        if (isAttacker)
        {
            bgPlayer.spriteName = "common_red_flag";
            lblPlayerName.color = NGUIText.ParseColor("ff6815");
        }
        else
        {
            bgPlayer.spriteName = "common_green_flag";
            lblPlayerName.color = NGUIText.ParseColor("9fdc89");
        }
    }

    public int ItemHeight
    {
        get { return cellHeight + Mathf.Abs((int)content.transform.localPosition.y); }
    }
}
