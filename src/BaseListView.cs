/*
 * Provides the shared data-to-view wiring for list screens built on GKListView. Awake points the
 * list view's row-count and row-creation callbacks at GetTotalNum and ItemForRowAtIndexPath, so
 * the list reads its length from the protected datas list on every reload. initUI sizes the cells
 * from the template item's BoxCollider. clearData and OnDestroy empty both datas and the items the
 * list has drawn. Subclasses fill datas, and setEmptyWarning toggles a placeholder depending on
 * whether datas holds anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BaseListView : GKContent
{
    private const int BLANK = 0;
    public GKListView listView;
    public ViewListItem listItem;
    public GameObject emptyWarning;

    /// <summary>
    /// Backing rows for the list. This can stay null, and GetTotalNum and setEmptyWarning both
    /// treat null as empty.
    /// </summary>
    protected List<WelveLiaVO> datas;

    protected bool isInitUI;
    /// <summary>
    /// Copied into listView.focusItem only inside initUI, so a subclass has to set it before that
    /// call for it to take effect.
    /// </summary>
    protected bool isFocusItem = false;

    #region panel and items
    private BoxCollider boxCollider;
    #endregion

    // Use this for initialization
    public virtual void Awake()
    {
        listView.dragPanel.disableDragIfFits = false;
        listView.dragPanel.GetComponent<UIPanel>().clipSoftness = Vector2.zero;
        // The list gets its row count and row items through these delegates. Both targets are
        // virtual, so any subclass overrides are what the list calls.
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;
    }

    public virtual void initUI()
    {
        // Runs only while no collider is cached, so repeat calls do nothing once a collider has
        // been found. If the template has none, the error is logged and a later call tries again.
        if (boxCollider == null)
        {
            boxCollider = (BoxCollider)listItem.GetComponent(typeof(BoxCollider));
            if (boxCollider == null)
                Debug.LogError("-----BoxCollider is not exist!!");
            else if (listView.movement == UIScrollView.Movement.Horizontal)
            {
                listView.cellWidth = boxCollider.size.x;
                listView.cellHeight = boxCollider.size.y;
                // The focus point sits half a cell along the scroll axis. For example, a 200-wide
                // cell gives an offset of 100 and a focus area of 200.
                listView.focusOffset = listView.cellWidth * 0.5f;
                listView.focusScale = 1f;
                listView.focusArea = listView.cellWidth;
                listView.focusItem = isFocusItem;
            }
            else
            {
                listView.cellWidth = boxCollider.size.x;
                listView.cellHeight = boxCollider.size.y;
                listView.focusOffset = listView.cellHeight * 0.5f;
                listView.focusScale = 1f;
                listView.focusArea =listView.cellHeight;
                listView.focusItem = isFocusItem;
            }
            BoxCollider bc = (BoxCollider)listView.GetComponent(typeof(BoxCollider));
            bc.enabled = false;
        }
    }

    public virtual void clearData()
    {
        if (datas != null)
        {
            datas.Clear();
        }
        if (listView != null)
        {
            listView.RemoveAll(true);
            listView.ReloadData();
        }
    }

    #region list view callbacks
    public virtual ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Reuses a pooled item keyed by the template's Type string. Only newly created items get
        // initUI, so pooled items keep their earlier setup.
        var item = (ViewListItem)listView.DequeueReusableItem(listItem.Type);
        if (item == null)
        {
            item = listView.CreateNewItem(listItem) as ViewListItem;
            item.initUI();
        }
        return item;
    }

    protected virtual int GetTotalNum(GKListView listView)
    {
        if (datas == null)
        {
            return 0;
        }
        return datas.Count;
    }
    #endregion

    public void OnDestroy()
    {
        // Stops pending Invoke calls on this component before the data and items are released.
        CancelInvoke();
        clearData();
    }

    public virtual void setEmptyWarning()
    {
        if (emptyWarning == null)
            return;
        // The warning shows when datas is null or empty and hides otherwise.
        if (datas != null && datas.Count > 0)
            emptyWarning.SetActive(false);
        else
            emptyWarning.SetActive(true);
    }
}
