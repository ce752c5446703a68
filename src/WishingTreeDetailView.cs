/*
 * Window content that lists the wishing-tree level table in a GKListView. Awake points the list's
 * row and count callbacks at this view and fills the column headers with translated text. initData
 * then shows the close button, stores the rows and reloads the list. The list must not ask for
 * rows before initData has run.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;
using UnityEngine;

[ContentIDAttribute("wishing_tree_detail_content")]
[RegisterAttribute(typeof(WishingTreeDetailViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WishingTreeDetailView : GKContent
{
	public GKListView listView;
	public WishingTreeDetailItem detailItemPrefab;
    public List<List<string>> rows;

    public UILabel lblDetailTips;
    public UILabel lblLevel;
    public UILabel lblWood;
    public UILabel lblFood;
    public UILabel lblStone;
    public UILabel lblOre;
    public UILabel lblSliver;
    public UILabel Free;

	void Awake ()
	{
        this.listView.itemForRowAtIndexPath = this.GetItem;
        this.listView.numOfRows = this.GetTotal;

        lblDetailTips.text = I18N.T("wishingtree.ui.detail.tips");
        lblLevel.text = I18N.T("common.level");
        lblWood.text = I18N.T("common.wood.name");
        lblFood.text = I18N.T("common.food.name");
        lblStone.text = I18N.T("common.stone.name");
        lblOre.text = I18N.T("common.ore.name");
        lblSliver.text = I18N.T("common.sliver.name");
        Free.text = I18N.T("common.free");
    }

	private IListItem GetItem (GKListView listView, int index)
	{
		// Reuses a queued row of the same type when one is available and creates a new one from
		// the prefab only when none is.
		WishingTreeDetailItem item = listView.DequeueReusableItem(WishingTreeDetailItem.TypeName) as WishingTreeDetailItem;
		
		if (item == null)
		{
			item = listView.CreateNewItem(detailItemPrefab) as WishingTreeDetailItem;
		}
		item.ItemIndex = index;
        item.setData(rows[index], 1);
		return item;
	}
	
	private int GetTotal (GKListView listView)
	{
        return rows.Count;
	}

	public void initData(List<List<string>> data)
	{
        window.head.closeButton.gameObject.SetActive(true);
        this.rows = data;
        this.listView.ReloadData();
	}
}
