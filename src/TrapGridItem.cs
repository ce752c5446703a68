/*
 * Lays out one group of trap cells under a level heading. SetData stores the worker and trap list
 * and titles the group with the level of the first trap. SetGridCell then creates or reuses
 * TrapCellItem instances and passes each one the same worker, so any cell can show training state.
 * Cells are placed four per row, offset from the group origin.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using WelveLia;
using I18N = SELSAVIO.I18N;

public class TrapGridItem : ViewListItem
{
    public static string TypeName = "TrapGridItem";

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }
    public UILabel lblLevel;

    public TrapCellItem trapCellItemPrefabs;

    [SerializeField]
    public int _CellWidth;

    [SerializeField]
    public int _CellHeight;

    List<TrapCellItem> _cellList = new List<TrapCellItem>();

    List<TroopVO> _trapsList;
    public void SetData(Worker worker, List<TroopVO> trapsList)
    {
        this.worker = worker;
        _trapsList = trapsList;
        // Reads the first element, so trapsList must hold at least one trap or this throws before
        // any cell is built.
        lblLevel.text = string.Format(I18N.I18n.T("common.traplevel"), _trapsList[0].Level.ToString());
        SetGridCell();
    }

    Worker worker;

    public void SetGridCell()
    {
        if (_trapsList == null)
            return;

        int count = 0;
        // Cells are created on the first call; later calls reuse them by index, adding cells when the
        // list grows and hiding cells the list no longer fills.
        if (_cellList.Count == 0)
        {
            foreach (TroopVO trapVO in _trapsList)
            {
                TrapCellItem trapCellItem = GameObject.Instantiate(trapCellItemPrefabs) as TrapCellItem;
                trapCellItem.transform.parent = this.transform;
                trapCellItem.transform.localScale = Vector3.one;
                // Column is count % 4 and row is count / 4. For example, with _CellWidth 100 and
                // _CellHeight 120, cell 5 lands at x = 100 + 50 + 40 = 190 and y = -120 - 60 - 50
                // = -230, so the position is the cell center plus a fixed margin.
                trapCellItem.transform.localPosition = new Vector3(count % 4 * _CellWidth + _CellWidth / 2 + 40, -(count / 4) * _CellHeight - _CellHeight / 2 - 50, 0);
                trapCellItem.SetData(worker, trapVO);
                _cellList.Add(trapCellItem);
                count++;
            }
        }
        else
        {
            foreach (TroopVO trapVO in _trapsList)
            {
                TrapCellItem trapCellItem;
                if (count < _cellList.Count)
                {
                    trapCellItem = _cellList[count];
                    trapCellItem.gameObject.SetActive(true);
                }
                else
                {
                    trapCellItem = GameObject.Instantiate(trapCellItemPrefabs) as TrapCellItem;
                    trapCellItem.transform.parent = this.transform;
                    trapCellItem.transform.localScale = Vector3.one;
                    // A position is set only when a cell is created; a reused cell keeps the slot
                    // that matches its index.
                    trapCellItem.transform.localPosition = new Vector3(count % 4 * _CellWidth + _CellWidth / 2 + 40, -(count / 4) * _CellHeight - _CellHeight / 2 - 50, 0);
                    _cellList.Add(trapCellItem);
                }
                trapCellItem.SetData(worker, trapVO);
                count++;
            }
            for (int i = count; i < _cellList.Count; i++)
            {
                _cellList[i].gameObject.SetActive(false);
            }
        }
    }
}
