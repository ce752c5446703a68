/*
 * Scout report section that lists reinforcing players, each as its own troop block stacked
 * downward. ShowHeader sets the count and, when the scout is rough, collapses the section to its
 * header. SetData then clears earlier blocks. If any players are reinforcing, it shows the body
 * again, adds one ScoutReinforceTroopReportItem per player and sizes the section from their
 * heights.
 */
using System.Collections.Generic;
using UnityEngine;
using WelveLia;

using SELSAVIO.I18N;

public class ScoutReinforce : MonoBehaviour
{
    public UISprite header;
    public UISprite bg;
    public UISprite border;
    public UISprite tab;
    public UISprite decbar;
    public UILabel lblTitle;
    public UILabel lblDefenseNumber;
    public GameObject body;
    public GameObject content;
    public ScoutReinforceTroopReportItem itemTemplate;

    private float itemHeight;

    public void Awake()
    {
        lblTitle.text = I18n.T("common.reinforcements");
    }

    public void ShowHeader(ScoutContent content, bool isRough)
    {
        if(isRough)
        {
            lblDefenseNumber.text = content.roughReinforceCount;
            tab.gameObject.SetActive(false);
            decbar.gameObject.SetActive(true);
            border.height = header.height;
            bg.height = header.height;

            body.SetActive(false);

            itemHeight = header.height;
        }
        else
        {
            lblDefenseNumber.text = content.reinforcecount;
            // In non-rough mode the height starts as the border's current height, and SetData
            // replaces it when players are listed.
            itemHeight = border.height;
        }
    }

    public void SetData(ScoutContent content, bool isRough)
    {
        ShowHeader(content, isRough);
        List<ReinforcePlayer> reinforcePlayers = content.GetReinforcePlayers();
        // Players of an earlier report are removed first, so a reused row shows only its own.
        while (this.content.transform.childCount > 0)
        {
            DestroyImmediate(this.content.transform.GetChild(0).gameObject);
        }
        // With no players, the state from ShowHeader stays: collapsed if rough, otherwise the
        // existing border height.
        if (reinforcePlayers.Count > 0)
        {
            tab.gameObject.SetActive(true);
            decbar.gameObject.SetActive(false);

            body.gameObject.SetActive(true);
            int height = 0;
            foreach (var item in reinforcePlayers)
            {
                ScoutReinforceTroopReportItem reinforceItem = Instantiate(itemTemplate) as ScoutReinforceTroopReportItem;
                // Troops are looked up by the player's index field, not by the player's position
                // in the list.
                List<TroopVO> troops = content.GetReinforceTroopsByPlayerId(item.index);
                reinforceItem.setData(item.player_name, item.player_level, troops, isRough);

                reinforceItem.transform.parent = this.content.transform;
                reinforceItem.transform.localPosition = new Vector3(0, -height, 0);
                reinforceItem.transform.localScale = Vector3.one;

                // Each block starts 5 below the last one. Blocks of 150 and 200 sit at 0 and -155,
                // height ends at 360, and bg becomes 440.
                height += reinforceItem.ItemHeight + 5;
            }
            bg.height = height + 80;
            border.height = bg.height;

            itemHeight = border.height;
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
