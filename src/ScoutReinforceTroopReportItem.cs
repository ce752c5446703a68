/*
 * Block for one reinforcing player in a scout report. It shows the player's name and level on top,
 * then that player's troops two per row in a grid. ItemHeight gives the block's height to the
 * parent that stacks it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelveLia;
using SELSAVIO.I18N;
using UnityEngine;

public class ScoutReinforceTroopReportItem : ViewListItem
{
    public static string TypeName = "ScoutReinforceTroopReportItem";

    public UITexture bg;
    public UILabel lblPlayerName;
    public UILabel lblPlayerLevel;
    public UIGrid content;
    public ScoutDefenseDoubleTroopItem itemTemplate;

    /// <summary>
    /// Stays 0 until setData runs.
    /// </summary>
    private int itemHeight;

    public override string Type
    {
        get { return TypeName; }
    }

    public void setData(string playerName, int playerLevel, List<TroopVO> troops, bool isRough)
    {
        lblPlayerName.text = playerName;

        lblPlayerLevel.text = I18n.T("common.lv")
            + " " + playerLevel.ToString();

        // A null or empty list adds no rows, so the height is just the background plus 6.
        if (null == troops || troops.Count == 0)                                // no troop defense.
        {
            itemHeight = bg.height + 6;
        }
        else
        {
            // Five troops give three rows, and the third row holds only a left cell.
            int rowCount = Mathf.CeilToInt(troops.Count / 2.0f);
            for (int i = 0; i < rowCount; i++)
            {
                ScoutDefenseDoubleTroopItem item = Instantiate(itemTemplate) as ScoutDefenseDoubleTroopItem;
                content.AddChild(item.transform);
                item.transform.localScale = Vector3.one;

                // Left
                int index = i * 2;
                item.left.SetData(troops[index], isRough);

                // Right
                int indexRight = i * 2 + 1;
                if (indexRight < troops.Count)
                {
                    item.right.SetData(troops[indexRight], isRough);
                }
                item.right.gameObject.SetActive(indexRight < troops.Count);
            }

            if (rowCount >= 1)
            {
                // The height is one grid cell per row, plus the background, plus 6: with a
                // cellHeight of 100, 3 rows and a 60 background, this gives 366.
                itemHeight = (int)content.cellHeight * rowCount + bg.height + 6;
            }
        }
    }

    public int ItemHeight
    {
        get
        {
            return itemHeight;
        }
    }
}
