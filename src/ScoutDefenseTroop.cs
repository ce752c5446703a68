/*
 * Scout report section that lists defending troops two per row. ShowHeader sets the count text
 * and, for a rough scout, collapses the section to its header. SetData calls it, then shows the
 * tab and body again, rebuilds the grid rows from content.defenseTroops and derives itemHeight.
 * bottom and height report that value to the parent layout.
 */
using System.Collections.Generic;
using UnityEngine;
using WelveLia;

using SELSAVIO.I18N;

public class ScoutDefenseTroop : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblDefenseNumber;
    public UIGrid grid;
    public UISprite header;
    public UISprite bg;
    public UISprite border;
    public UISprite tab;
    public UISprite decbar;
    public GameObject body;
    public ScoutDefenseDoubleTroopItem itemTemplate;

    private List<TroopVO> troopList;
    private float itemHeight;

    public void Awake()
    {
        lblTitle.text = I18n.T("common.scouttroops");
    }

    public void ShowHeader(ScoutContent content, bool isRough)
    {
        if (isRough)
        {
            lblDefenseNumber.text = content.roughTroopCount;
            tab.gameObject.SetActive(false);
            decbar.gameObject.SetActive(true);
            border.height = header.height;
            bg.height = header.height;

            body.SetActive(false);

            itemHeight = header.height;
        }
        else
        {
            lblDefenseNumber.text = content.troopCount;
        }
    }

    public void SetData(ScoutContent content, bool isRough)
    {
        ShowHeader(content, isRough);

        // These lines undo the collapsed state that ShowHeader sets for a rough scout, so the body
        // is visible here in both modes.
        tab.gameObject.SetActive(true);
        decbar.gameObject.SetActive(false);
        body.SetActive(true);

        troopList = content.defenseTroops;
        // Rows of an earlier report are removed first, so a reused row shows only its own troops.
        while (grid.transform.childCount > 0)
        {
            DestroyImmediate(grid.transform.GetChild(0).gameObject);
        }
        // Each row holds two troops, rounded up: 5 troops give ceil(2.5) = 3 rows.
        int rowCount = Mathf.CeilToInt(troopList.Count / 2.0f);
        for (int i = 0; i < rowCount; i++)
        {
            ScoutDefenseDoubleTroopItem item = Instantiate(itemTemplate) as ScoutDefenseDoubleTroopItem;
            grid.AddChild(item.transform);
            item.transform.localScale = Vector3.one;

            // Left
            int index = i * 2;
            item.left.SetData(troopList[index], isRough);

            // Right
            int indexRight = i * 2 + 1;
            if (indexRight < troopList.Count)
            {
                item.right.SetData(troopList[indexRight], isRough);
            }
            // With an odd troop count, the last row's right cell stays hidden.
            item.right.gameObject.SetActive(indexRight < troopList.Count);
        }

        // The height grows by one grid cell for each row after the first: with a cellHeight of 100
        // and 3 rows, bg becomes 416 and border 415. With no troops, or with the body inactive in
        // the hierarchy, only the header height counts.
        if (rowCount >= 1 && body.activeInHierarchy)
        {
            bg.height = 216 + (int)grid.cellHeight * (rowCount - 1);
            border.height = 215 + (int)grid.cellHeight * (rowCount - 1);
            itemHeight = border.height;
        }
        else
        {
            itemHeight = header.height;
        }
    }

    public float bottom
    {
        get { return transform.localPosition.y - itemHeight; }
    }

    public float height
    {
        get { return itemHeight; }
    }


}
