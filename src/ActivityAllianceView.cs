/*
 * Shows a list of alliance point entries in a GKListView. Awake installs the row-count and
 * row-builder callbacks. UpdateList swaps in a new list and reloads, and the list view then pulls
 * its rows back through those callbacks.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;
using GKView;
using UnityEngine;

[ContentID ("activity_payment_alliance_content")]
[Register (typeof(ActivityAllianceViewMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class ActivityAllianceView : GKContent
{
    public GKListView listView;
    public UILabel lblDesc;

	public ActivityAllianceItem itemTemplate;

    public List<Activity_PaymentAlliancePointVO> point_list;

    private void Awake()
    {
		lblDesc.text = I18n.T ("event.tab.view.alliance.pointlist");
        this.listView.itemForRowAtIndexPath = this.ItemForRowAtIndexPath;
        this.listView.numOfRows = this.GetTotalNum;
    }

	public void UpdateList(List<Activity_PaymentAlliancePointVO> list)
    {
        this.point_list = list;
        this.listView.ReloadData();
    }

	private IListItem ItemForRowAtIndexPath(GKListView listView , int index)
    {
        // Reuses a pooled row of the alliance item type when one is free, and builds a new one
        // from itemTemplate only when none is available.
        IListItem temp = listView.DequeueReusableItem(ActivityAllianceItem.TypeName);
        if (temp == null)
        {
            temp = listView.CreateNewItem(itemTemplate) as ActivityAllianceItem;
        }
        temp.Data = this.point_list[index];
        return temp;
    }

	private int GetTotalNum(GKListView listView)
    {
        return this.point_list.Count;
    }
}
