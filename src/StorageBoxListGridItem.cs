/*
 * Fills one list row with storage cells: for each VO, ItemProxy builds a StorageBoxItem from the
 * row's item template. Each cell is added to uigrid, and the grid is repositioned once after all
 * cells are in. The row removes its grid items when destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;

public class StorageBoxListGridItem : ListGridItem
{
    public static string TypeName = "StorageBoxListGridItem";

    public StorageBoxListGridItem()
    {
    }

    public override string Type
    {
        get { return TypeName; }
    }

    public override void addItemIntoGrid(List<WelveLiaVO> list)
    {
        int count = list.Count;

        for (int i = 0; i < count; i++)
        {
            StorageBoxItem cellItem = ItemProxy.Instance.setStorageBoxItem(transform, item, list[i]);
            uigrid.AddChild(cellItem.transform);
        }
        // Positions are laid out once for the whole row, not once per added cell.
        uigrid.Reposition();
    }

    public void OnDestroy()
    {
        removeGridItems();
    }
}
