/*
 * Fills a list view with one MapTowerItem per group of towers handed in by MapTowerListMediator.
 * Each row receives its group and index, because MapTowerItem treats index 0 as the player's own
 * row. Awake wires the list callbacks before SetData reloads.
 */
using SELSAVIO;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(MapTowerListMediator))]
[ContentID("map_tower_list")]
public class MapTowerList : GKContent
{
    public GKListView list;
    public MapTowerItem itemTemplate;

    /// <summary>
    /// Each inner list is one player's towers; index 0 is the local player's and may be empty.
    /// </summary>
    private List<List<MapViewPoint>> points;

    public void Awake()
    {
        list.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        list.numOfRows = GetTotalNum;
    }

    public void SetData(List<List<MapViewPoint>> points)
    {
        this.points = points;
        list.ReloadData();
    }

    IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        IListItem item = listView.DequeueReusableItem(MapTowerItem.TypeName);

        if (item == null)
        {
            // No free recycled row exists, so a new one is built from the template.
            item = listView.CreateNewItem(itemTemplate) as MapTowerItem;
        }

        (item as MapTowerItem).SetData(points[index], index);

        return item;
    }


    int GetTotalNum(GKListView listView)
    {
        return points.Count;
    }
}
