/*
 * Shows the incoming marches two per row. SetData stores the list and reloads the list view, whose
 * row callbacks pair consecutive VOs into one DoubleWatchtowerItem. Clicks on either half of a row
 * are relayed through ClickItemHandler, and an empty list shows the no-warning label instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("watch_tower_list")]
[Register(typeof(WatchtowerListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WatchtowerList : GKContent
{
    public GKListView listView;
    public DoubleWatchtowerItem doubleWatchItem;
    public UILabel lblNoWarning;
    public event Action<GKView.WatchTowerVO> ClickItemHandler;

    private List<GKView.WatchTowerVO> list;
    public UILabel lblTips;
    
    public void Awake()
    {
        lblTips.text = I18n.T("dialogs.upgradebuilding.watchtower");

        lblNoWarning.gameObject.SetActive(false);
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = NumOfRows;
    }

    public void SetData(List<GKView.WatchTowerVO> list)
    {
        this.list = list;
        if (this.list.Count > 0)
        {
            lblNoWarning.gameObject.SetActive(false);
            listView.ReloadData();
        }
        else
        {
            listView.ReloadData();
            lblNoWarning.gameObject.SetActive(true);
        }
          
    }

    /// <summary>
    /// Row i holds list[2i] on the left and list[2i+1] on the right. With 5 VOs there are 3 rows;
    /// row 2 gets index 4 on the left, and index 5 is past the end, so the right half is hidden.
    /// </summary>
    IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        var item = listView.DequeueReusableItem(DoubleWatchtowerItem.TypeName)
                               as DoubleWatchtowerItem;
        if (item == null)
        {
            item = listView.CreateNewItem(doubleWatchItem) as DoubleWatchtowerItem;
            // Handlers are attached only when a row is first created, so pooled rows keep one
            // subscription each instead of gaining another on every reuse.
            item.leftItem.OnClickItemHandler += OnClickItemHandler;
            item.rightItem.OnClickItemHandler += OnClickItemHandler;
        }

        item.Visible = true;

        int num = Mathf.CeilToInt(list.Count / 2.0f);
        if (index < num)
        {
            int leftIndex = index * 2;
            item.leftItem.Data = list[leftIndex];
            int rightIndex = index * 2 + 1;
            bool visible = rightIndex < list.Count;
            if (visible)
            {
                item.rightItem.Data = list[rightIndex];
            }
            item.rightItem.gameObject.SetActive(visible);
        }
        return item;
    }

    void OnClickItemHandler(GKView.WatchTowerVO obj)
    {
        if (ClickItemHandler != null)
        {
            ClickItemHandler(obj);
        }
    }

    int NumOfRows(GKListView listView)
    {
        // Half the count rounded up, and 0 before SetData; 4 VOs give 2 rows and 5 give 3.
        return list == null ? 0 : Mathf.CeilToInt(list.Count / 2.0f);
    }
}
