using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// cell of ListGridView and item is children of cell.
/// </summary>
public class ListGridItem : ViewListItem {

    public static string TypeName = "ListGridItem";
    /// <summary>
    /// using to init cell of UIGrid.
    /// </summary>
    public GridItem item;

    /// <summary>
    /// arrangement of UIGrid;
    /// </summary>
    public Arrangement arrangement;

    /// <summary>
    /// item's count in cell
    /// </summary>
    public int count = 1;
    /// <summary>
    /// blank distance between items
    /// </summary>
    public int blank = 8;

    
    /// <summary>
    /// UIGrid's component of gameobject
    /// </summary>
    protected UIGrid uigrid;
    /// <summary>
    /// child item's colider of UIGrid
    /// </summary>
    BoxCollider cellCollider;

    public override string Type {
       get{
           return TypeName;
       }
   }

    /// <summary>
    /// The UIGrid is cached here. Without it, initUI does nothing.
    /// </summary>
    public void Awake() {
        if (uigrid == null) {
            uigrid = GetComponent(typeof(UIGrid)) as UIGrid;
            if (uigrid == null) {
                Debug.LogError("-----UIGrid is not exist!!");
                return;
            }
        }

        
    }

    /// <summary>
    /// initialize the width, height of cell and UIGrid.
    /// </summary>
    /// <param name="count">item's count in cell</param>
    public virtual void initUI(int count) {
        if (uigrid == null) {
            return;
        }
        // calculate cell's and item's sizes

        if (item == null) {
            Debug.LogError("-----Child gameobject is not exist!!");
            return;
        }

        // The count is also used as the grid's maxPerLine, so one cell's items stay on one line.
        this.count = count;

        if (cellCollider == null) {
            cellCollider = item.gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
            if (cellCollider == null) {
                Debug.LogError("-----Collider of child gameobject is not exist!!");
            }
        }

        // parent gameobject's sizes
        float parentWidth = 100, parentHeight = 100;
        // Falls back to a 100x100 size when the item has no collider.
        if (cellCollider != null) {
            parentWidth = cellCollider.size.x;
            parentHeight = cellCollider.size.y;
        }

        // set uigrid's sizes
        if (arrangement == Arrangement.Horizontal) {
            // blank is added only along the arrangement direction. An item of 90x90 with blank 8
            // gives horizontal cells 98 wide and 90 tall.
            uigrid.arrangement = UIGrid.Arrangement.Horizontal;
            uigrid.cellWidth = parentWidth + blank;
            uigrid.cellHeight = parentHeight;
        } else {
            uigrid.arrangement = UIGrid.Arrangement.Vertical;
            uigrid.cellWidth = parentWidth;
            uigrid.cellHeight = parentHeight + blank;
        }

        uigrid.maxPerLine = count;
        transform.Reset();
    }

    /// <summary>
    /// Cache all the item's childs of UIGrid.
    /// </summary>
    public virtual void removeGridItems() {
        // Passes the grid's children and this cell's parent to ItemProxy's cache under the item's
        // type, then repositions the emptied grid.
        ItemProxy.Instance.cacheGridItem(item.GetType(), uigrid.GetChildList(), transform.parent);
        uigrid.Reposition();
    }

    /// <summary>
    /// The base adds nothing; subclasses fill the grid from one cell's data.
    /// </summary>
    public virtual void addItemIntoGrid(List<WelveLiaVO> sgList) { }

    /// <summary>
    /// arrangement for ListGridView and item
    /// </summary>
    public enum Arrangement {
        Horizontal,
        Vertical
    }
}
