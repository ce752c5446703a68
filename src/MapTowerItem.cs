/*
 * List row for one player's towers on the fog map. The row shows each tower's coordinates as a map
 * link and a red or green status flag. A row with no towers has two forms. At index 0 it explains
 * why the player has no outposts, with a research shortcut if a research entry is still at level
 * 0. At any other index it shows only a join-alliance button. Clicking a link, the join button or
 * the research button closes the tower list dialog and moves to the map, alliance tutorial or
 * city.
 */
using SELSAVIO;
using UnityEngine;
using System.Collections.Generic;

public class MapTowerItem : ViewListItem
{
    /// <summary>
    /// Reuse key that MapTowerList passes to DequeueReusableItem.
    /// </summary>
    public static string TypeName = "MapTowerItem";

    public UILabel lblName;
    /// <summary>
    /// items, linkCoords and flags are parallel arrays: slot i holds one tower, and all three need
    /// at least items.Length entries.
    /// </summary>
    public GameObject[] items;
    public LinkButton[] linkCoords;
    public UISprite[] flags;
    public GameObject group;
    public GameObject descGroup;
    public UILabel lblDesc;
    public UIGrid grid;

    public UIButton btnJoinAlliance;

    public UIButton btnResearch;
    public UILabel lblResearch;

    public override string Type
    {
        get { return TypeName; }
    }

    public void Awake()
    {
        foreach (LinkButton btn in linkCoords)
        {
            // Each coordinate link jumps the map to its tower through OnLinkHandler.
            btn.OnLinkHandler += OnLinkHandler;
        }
        lblResearch.text = SELSAVIO.I18N.I18n.T("common.research");
        btnResearch.gameObject.SetActive(false);
    }

    public void SetData(List<MapViewPoint> points, int index)
    {
        // Rows are recycled, so the research button is reset before each fill.
        btnResearch.gameObject.SetActive(false);
        if (points.Count == 0)
        {
            // Row 0 is the player's own towers, so an empty row 0 explains the absence rather than
            // offering an alliance.
            if (index == 0)
            {
                group.SetActive(true);
                descGroup.SetActive(true);
                // When research "6011" is at level 0, the row points the player to research;
                // otherwise it says no tower is built yet.
                if (ResearchProxy.Instance.getPlayerResearchLevel("6011") == 0)
                {
                    btnResearch.gameObject.SetActive(true);
                    lblDesc.text = SELSAVIO.I18N.I18n.T("common.notechtowerdesc");
                }
                else
                {
                    btnResearch.gameObject.SetActive(false);
                    lblDesc.text = SELSAVIO.I18N.I18n.T("common.nobuildtowerdesc");
                }
                lblName.text = SELSAVIO.I18N.I18n.T("common.myoutpost");
                
                grid.gameObject.SetActive(false);
                btnJoinAlliance.gameObject.SetActive(false);
            }
            else
            {
                descGroup.SetActive(false);
                group.SetActive(false);
                grid.gameObject.SetActive(false);
                btnJoinAlliance.gameObject.SetActive(true);
            }
        }
        else
        {
            group.SetActive(true);
            grid.gameObject.SetActive(true);
            descGroup.SetActive(false);
            btnJoinAlliance.gameObject.SetActive(false);
            lblName.text = points[0].playerName;


            // Only as many towers as there are slots are shown; extra points beyond items.Length
            // are not displayed.
            for (int i = 0; i < items.Length; i++)
            {
                if (i < points.Count)
                {
                    items[i].gameObject.SetActive(true);
                    linkCoords[i].SetLinkText("X: " + points[i].x + " Y: " + points[i].y, points[i].x, points[i].y);

                    // A tower is flagged red when under 600 time remains or hp is below 100;
                    // left_time 500 with hp 100 gives red, while 900 with 100 gives green.
                    if (points[i].left_time < 600 || points[i].hp < 100)
                    {
                        flags[i].spriteName = "common_fog_redflag";
                    }
                    else
                    {
                        flags[i].spriteName = "common_fog_greenflag";
                    }
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void OnLinkHandler(int x, int y)
    {
        MapProxy.Instance.GoToMap(x, y);
        GKFrameManager.Instance.Hide("map_towerList_dialog");
    }

    public void OnJoinAlliance()
    {
        GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
		GKFrameManager.Instance.Hide("map_towerList_dialog");
    }

    public void onClickResearch()
    {
        GKFrameManager.Instance.Hide("map_towerList_dialog");
        WelveLia.BuildingVO buildingValue = CityProxy.Instance.City.FindCollegeBuilding();
        if(buildingValue != null){
            SceneProxy.Instance.ChangeScene(SceneState.CITY);
			// Moves to the city, focuses the college slot, then opens the research window once the
			// move's callback runs.
			SELSAVIO.MVC.Facade.Instance.SendNotification(new MoveSlotNotication(buildingValue.slot, 1.0f, () => GKFrameManager.Instance.Show("researchmapfogview_dialog", "researchfogview_content", null, "popwindow")));
		}else{
            GKAlert.Show(SELSAVIO.I18N.I18n.T("attack.research.level"));
        }
    }
}
