/*
 * Dialog that shows one scout report in a GKListView. Row 0 is a header item, and the other rows
 * are ScoutListItem rows built from the stored ScoutContent. Awake wires the list's row, count and
 * height callbacks, and SetData stores the report and reloads the list. When a scout row reports a
 * height change, the list reloads with the new height.
 */
using System.Collections.Generic;
using UnityEngine;
using WelveLia;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[ContentID("reportcontent"), RegisterAttribute(typeof(ScoutSingleDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ScoutSingleDialog : GKContent
{
    public GKListView listView;
    public MessageHeadItem headItemTemplate;
    public ScoutListItem itemTemplate;

    private ScoutContent vo;
    /// <summary>
    /// This list holds one entry, so GetTotal gives two rows: the header and one scout row.
    /// </summary>
    private List<int> scoutList = new List<int>{ 0 };
    /// <summary>
    /// Height of the scout row until that row reports its own height through ChangeHeight.
    /// </summary>
    private int itemHeight = 1456;

    public void Awake()
    {
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
        listView.heightForRowAtIndexPath = GetHeight;
    }

    public void SetData(ScoutContent vo)
    {
        this.vo = vo;

        listView.ReloadData();

        GKWindow.UpdateWindowDepth(gameObject, window);
    }

    private IListItem GetItems(GKListView listView, int index)
    {
        IListItem item = null;

        if (index == 0)
        {
            // A reused item keeps the data it was given when it was created; SetData runs only for
            // newly created items.
            item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
            if (item == null)
            {
                item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
                (item as MessageHeadItem).SetData(vo.headbg);
            }
        }
        else
        {
            item = listView.DequeueReusableItem(ScoutListItem.TypeName) as ScoutListItem;
            if (item == null)
            {
                item = listView.CreateNewItem(itemTemplate) as ScoutListItem;
                (item as ScoutListItem).OnHeightChange += ChangeHeight;
                (item as ScoutListItem).shardBtn.gameObject.SetActive(false);

                (item as ScoutListItem).SetData(vo);
            }
        }

        return item;
    }

    private int GetTotal(GKListView listView)
    {
        return scoutList == null ? 1 : scoutList.Count + 1;
    }

    private void ChangeHeight(int height)
    {
        itemHeight = height;
        listView.ReloadData();
    }

    private float GetHeight(GKListView listView, int index)
    {
        if (index == 0)
        {
            return MessageHeadItem.height;
        }

        // Each scout row gets 100 added to its height: a reported 1456 gives 1556.
        return itemHeight + 100;
    }
}
