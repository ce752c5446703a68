/*
 * Shows a single report as a two-row list: a header and one ReportListItem. Awake hands the list
 * view its row, count and height callbacks. SetData stores the report and side flag, reloads the
 * list and updates the window depth. A row's OnHeightChange feeds ChangeHeight, which stores the
 * new height and reloads, so GetHeight returns that height.
 */
using UnityEngine;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO;
using SELSAVIO.MVC;

[ContentID("reportcontent")]
[Register(typeof(ReportSingleDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ReportSingleDialog : GKContent
{
    public GKListView listView;
    public MessageHeadItem headItemTemplate;
    public ReportListItem itemTemplate;

    /// <summary>
    /// Holds one entry, so GetTotal gives two rows.
    /// </summary>
    private List<int> reportList = new List<int>() { 0 };
    private int itemHeight = 730;
    private ReportContent vo;
    private bool isAttacker;

    public void Awake()
    {
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
        listView.heightForRowAtIndexPath = GetHeight;
    }

    public void SetData(WelveLia.ReportContent vo , bool isAttacker)
    {
        this.vo = vo;
        this.isAttacker = isAttacker;
        listView.ReloadData();
        GKWindow.UpdateWindowDepth(this.gameObject, window);
    }

    private IListItem GetItems(GKListView listView, int index)
    {
        IListItem item = null;

        if (index == 0)
        {
            // Row 0 reuses or creates the header and refreshes its background on every call.
            item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;

            if (item == null)
            {
                item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
            }

            (item as MessageHeadItem).SetData(vo.singleheadbg(isAttacker));
        }
        else
        {
            item = listView.DequeueReusableItem(ReportListItem.TypeName) as ReportListItem;

            if (item == null)
            {
                // A report row is configured only when it is created: the share button is hidden,
                // height events are wired and data is set. Its sides are then placed by
                // isAttacker, overriding SetData's own Layout, and the title is replaced.
                item = listView.CreateNewItem(itemTemplate) as ReportListItem;
                (item as ReportListItem).shardBtn.gameObject.SetActive(false);
                (item as ReportListItem).OnHeightChange += ChangeHeight;
                (item as ReportListItem).SetData(vo, isAttacker);
                (item as ReportListItem).ChangePos(isAttacker);
                (item as ReportListItem).lblTitle.text = vo.singleSubTitle(isAttacker);
            }
        }
        return item;
    }

    private void ChangeHeight(int height)
    {
        itemHeight = height;
        listView.ReloadData();
    }

    private int GetTotal(GKListView listView)
    {
        return this.reportList == null ? 1 : this.reportList.Count + 1;
    }

    private float GetHeight(GKListView listView, int index)
    {
        if (index == 0)
        {
            return MessageHeadItem.height;
        }

        PvPReportTypeConstants type = vo.GetPvPReportType();

        if (type == PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY ||
            type == PvPReportTypeConstants.PROTECTION_FAILED)
        {
            // Failure reports use a fixed height of 300.
            return 300f;
        }

        // Otherwise the stored height plus 23: a closed row of 730 gives 753, and an open row of
        // 1280 gives 1303.
        return itemHeight + 23;
    }
}
