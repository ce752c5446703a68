/*
 * List dialog for fog towers. SetData creates one BuildFogTowerItem row per map point under the
 * grid. Each row's click reaches ClickUrl by message, and ClickUrl passes the coordinate array on
 * to the mediator through SearchMapHandler.
 */
using UnityEngine;
using GKView;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("build_fog_tower_list")]
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(BuildFogTowerListMediator))]
public class BuildFogTowerList : GKContent
{
    public UIGrid grid;
    public UILabel lblCoord;
    public UILabel lblLeftTime;

    public BuildFogTowerItem towerItem;
    public event Action<int[]> SearchMapHandler;

    void Awake()
    {
        lblCoord.text = I18n.T("common.position");
        lblLeftTime.text = I18n.T("common.countdown");
    }

    public void SetData(List<MapViewPoint> list)
    {
        // New rows are added after any existing ones, so calling SetData twice shows both sets.
        // Reposition runs once, after every row is added.
        foreach (var item in list)
        {
            BuildFogTowerItem go = UnityEngine.Object.Instantiate<BuildFogTowerItem>(towerItem);
            grid.AddChild(go.transform);
            go.SetData(item);
        }
        grid.Reposition();
    }

    /// <summary>
    /// This method is reached by its name from BuildFogTowerItem.Click, so renaming it breaks that
    /// link.
    /// </summary>
    public void ClickUrl(int[] arr)
    {
        if (SearchMapHandler != null)
        {
            SearchMapHandler(arr);
        }
    }
}
