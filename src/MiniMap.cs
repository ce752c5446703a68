/*
 * Draws fog view points onto the mini map. Show writes every view point from MapFogProxy into the
 * fog material as consecutive _View0, _View1 vectors ending in a (0,0,0,1) terminator, and places
 * a marker in the matching MiniMapItem. ShowTower toggles tower points appended after them, using
 * the shared slot counter i. Awake collects the items in child order, and ShowViews indexes that
 * list directly.
 */
using UnityEngine;
using SELSAVIO.MVC;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(MiniMapMediator))]
public class MiniMap : MonoBehaviour
{
    public MiniMapItem item;
    public GameObject content;
    public MeshRenderer fog;
    public GameObject resource;
    private List<MiniMapItem> itemList;
    private  int i;
    private int towerCount;
    private bool showTower;

    public void Awake()
    {
        var items = content.GetComponentsInChildren<MiniMapItem>();
        itemList = new List<MiniMapItem>(items);
        resource.gameObject.SetActive(false);
    }

    public void Show()
    {
        var views = MapFogProxy.Instance.GetAllViewPoints;
        i = 0;
        showTower = false;
        ShowViews(views);
    }

    public void ShowTower()
    {
        if (showTower)
        {
            // Hiding towers rewinds the slot counter and writes a new terminator. Old tower slots stay in the material
            // until they are overwritten.
            i = i - towerCount;
            fog.material.SetVector("_View" + i, new Vector4(0, 0, 0, 1));
            showTower = false;
        }
        else
        {
            var views = MapFogProxy.Instance.GetViewPointByType(MapViewPointType.TOWER);
            // towerCount is kept so the next call can rewind i by exactly the number of slots this
            // call added.
            towerCount = views.Count;
            ShowViews(views);
            showTower = true;
        }
        
    }

    private void ShowViews(List<MapViewPoint> views)
    {
        foreach (var item in views)
        {
            // The map is cut into 80-unit blocks, 10 per column. Example: x 170, y 95 gives item
            // 2*10+1 = 21 with local point (10,15).
            var index = item.x / 80 * 10 + item.y / 80;
            var x = item.x % 80;
            var y = item.y % 80;
            itemList[index].ShowTower(x, y);
            // The counter i is reset by Show, so repeated calls start again at slot 0.
            fog.material.SetVector("_View" + i, new Vector4(item.x, item.y, item.r));
            i++;
        }
        fog.material.SetVector("_View" + i, new Vector4(0, 0, 0, 1));

    }

    public void ShowRes()
    {
        resource.SetActive(!resource.activeInHierarchy);
    }
}
