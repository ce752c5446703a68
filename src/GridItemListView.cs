using System;
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;

/// <summary>
/// Show a cell with UIGrid in GKListView. 
/// this class must be children of GKContent.
/// </summary>
public class GridItemListView : GKContent {
    public GKListView listView;
    /// <summary>
    /// the cell of 'listView'
    /// </summary>
    public ListGridItem listGridItem;
    public StoreConstants storeType;
    /// <summary>
    /// using with 'ListItemPanel'
    /// </summary>
    public int tab;
    /// <summary>
    /// show message when emptyWarning.active == true
    /// </summary>
    public GameObject emptyWarning;

    /// <summary>
    /// datas of 'listView'
    /// </summary>
    protected List<List<WelveLiaVO>> datas;
    /// <summary>
    /// 'listView' can focus, default is false.
    /// </summary>
    protected bool isFocusItem = false;

    /// <summary>
    /// the item count in per cell.
    /// </summary>
    int itemCount;
    /// <summary>
    /// last cell's index of 'listView'
    /// </summary>
    protected int currItem;

    bool isInitListView;


    /// <summary>
    /// Items in a cell run across the scroll direction: a horizontal list stacks them vertically,
    /// and a vertical list lays them out horizontally.
    /// </summary>
    public void Awake() {
        // Dragging stays enabled even when the content fits, and clip softness is zero.
        listView.dragPanel.disableDragIfFits = false;
        listView.dragPanel.GetComponent<UIPanel>().clipSoftness = Vector2.zero;

        if (listView.movement == UIScrollView.Movement.Horizontal) {
            listGridItem.arrangement = ListGridItem.Arrangement.Vertical;
        } else {
            listGridItem.arrangement = ListGridItem.Arrangement.Horizontal;
        }

        // The row count is the number of cells (item groups), not the number of items.
        listView.numOfRows = GetTotalNum;
    }

    /// <summary>
    /// Init datas and reload 'listView'.
    /// </summary>
    /// <param name="voList">needed datas</param>
    public void initData(List<WelveLiaVO> voList) {
        // initListView must run before formatDatas, because it sets itemCount.
        initListView();
        formatDatas(voList);
        // -1 means no item has been clicked.
        currItem = -1;
        setEmptyWarning();
        listView.ReloadData();
    }

    public void clearData() {
        if (datas != null)
            datas.Clear();
        if (listView != null)
            listView.RemoveAll();
    }

    /// <summary>
    /// format datas which can use in 'ItemsForRowAtIndexPath'
    /// </summary>
    /// <param name="voList">needed datas</param>
    public void formatDatas(List<WelveLiaVO> voList) {
        // Splits the items into cells of itemCount. Ten items with itemCount 4 give cells of 4, 4
        // and 2, and an empty list gives no cells. If itemCount is still 0, count never equals it,
        // so every item lands in one cell.
        datas = new List<List<WelveLiaVO>>();
        List<WelveLiaVO> list = new List<WelveLiaVO>(itemCount);
        int count = 0;
        foreach (WelveLiaVO vo in voList) {
            list.Add(vo);
            count++;
            if (count == itemCount) {
                datas.Add(list);
                list = new List<WelveLiaVO>(itemCount);
                count = 0;
            }
        }
        if (count != 0)
            datas.Add(list);

    }

    /// <summary>
    /// Calculate 'listView' sizes and cell's count in per cell.
    /// </summary>
    public virtual void initListView() {
        // Measurement runs at most once, even when a collider is missing.
        if (!isInitListView && listGridItem.item != null) {
            isInitListView = true;
            BoxCollider itemCollider = listGridItem.item.GetComponent(typeof(BoxCollider)) as BoxCollider;
            if (itemCollider == null) {
                Debug.LogError("-----Collider of item is not exist!!");
                return;
            }

            BoxCollider collider = listView.GetComponent(typeof(BoxCollider)) as BoxCollider;
            if (collider == null) {
                Debug.LogError("-----Collider of ListView is not exist!!");
                return;
            }

            Vector3 listSizes = collider.size;
            Vector3 itemSizes = itemCollider.size;
            if (listView.movement == UIScrollView.Movement.Horizontal) {
                // Items per cell = list height / (item height + blank), rounded to the nearest
                // integer by Convert.ToInt32. For example, 400/(90+8) = 4.08 gives 4, and
                // 450/(120+8) = 3.52 gives 4.
                itemCount = Convert.ToInt32(listSizes.y / (itemSizes.y + listGridItem.blank));
                listView.cellWidth = itemSizes.x + listGridItem.blank;
                listView.cellHeight = listSizes.y;

                // The focus area is one cell, centered on that cell.
                listView.focusOffset = listView.cellWidth * 0.5f;
                listView.focusScale = 1.0f;
                listView.focusArea = listView.cellWidth;
                listView.focusItem = isFocusItem;
            } else {
                itemCount = Convert.ToInt32(listSizes.x / (itemSizes.x + listGridItem.blank));
                listView.cellWidth = listSizes.x;
                listView.cellHeight = itemSizes.y + listGridItem.blank;

                listView.focusOffset = listView.cellHeight * 0.5f;
                listView.focusScale = 1.0f;
                listView.focusArea = listView.cellHeight;
                listView.focusItem = isFocusItem;
            }
            // The list's collider is only read for its size and is disabled after measuring.
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Init a cell for 'listView'.
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public ListGridItem initListViewCell(GKListView listView, int index) {
        // A new cell is sized once with itemCount. A reused cell first hands its old items back to
        // the cache.
        ListGridItem gridItem = listView.DequeueReusableItem(listGridItem.Type) as ListGridItem;
        if (gridItem == null) {
            gridItem = listView.CreateNewItem(listGridItem) as ListGridItem;
            gridItem.initUI(itemCount);
        } else {
            gridItem.removeGridItems();
        }
        return gridItem;
    }

    /// <summary>
    /// GetTotalCount foe 'listView'
    /// </summary>
    /// <param name="listView"></param>
    /// <returns></returns>
    protected int GetTotalNum(GKListView listView) {
        if (datas == null) {
            return 0;
        }
        return datas.Count;
    }

    /// <summary>
    /// Click a item.
    /// </summary>
    /// <param name="id">item's id</param>
    public void clickItem(string id) {
        // id must parse as an integer. Convert.ToInt32 throws FormatException otherwise and
        // returns 0 for null.
        currItem = Convert.ToInt32(id);
    }

    /// <summary>
    /// Click item and show desc about item.
    /// </summary>
    /// <param name="id">item's id</param>
    public void clickItemDesc(string id) {
        currItem = Convert.ToInt32(id);
    }

    public void OnDestroy() {
        // Clearing empties the list view as well as the data.
        clearData();
    }

    public void setEmptyWarning() {
        if (emptyWarning == null) return;
        // Needs datas, which formatDatas sets before this is called in initData.
        if (datas.Count > 0) {
            emptyWarning.SetActive(false);
        } else {
            emptyWarning.SetActive(true);
        }
    }
}
