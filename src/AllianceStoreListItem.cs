/*
 * One catalog row: a title plus a grid of item tiles. The row keeps its tiles between reuses and
 * creates new ones only when a catalog has more items than it has tiles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GKServer;

public class AllianceStoreListItem : ViewListItem 
{
	public Action<AllianceStoreItemVO> OnClickItemHandler;
	public static string TypeName = "AllianceStoreListItem";

	public override string Type { get { return TypeName; } }

	public UILabel lblTitle;
	public UIGrid content;
	public AllianceStoreGridItem itemTemplate;

	private List<AllianceStoreGridItem> itemList = new List<AllianceStoreGridItem>();

	private AllianceStoreVO vo;

	public void SetData(AllianceStoreVO vo, int type)
	{
		this.vo = vo;
		lblTitle.text = this.vo.CatalogType;

		// All pooled tiles are hidden first, so tiles past the new item count stay hidden. For
		// example, 5 pooled tiles and 3 items leaves tiles 3 and 4 hidden.
		foreach (AllianceStoreGridItem item in itemList)
		{
			item.gameObject.SetActive(false);
		}
		content.Reposition();
		if (vo.storeItems != null && vo.storeItems.Count > 0)
		{
			for (int i = 0; i < vo.storeItems.Count; i++)
			{
				AllianceStoreGridItem gridItem = null;
				if (i < itemList.Count)
				{
					gridItem = itemList[i];
				}
				else
				{
					gridItem = GameObject.Instantiate(itemTemplate) as AllianceStoreGridItem;
					itemList.Add (gridItem);
				}
				// Handler and active state are set on every pass. Scale is reset to one after
				// AddChild moves the tile under the grid.
				gridItem.OnClickItemHandler = OnClickItem;
				gridItem.gameObject.SetActive(true);
				gridItem.SetData(vo.storeItems[i], type);
				content.AddChild(gridItem.transform);
				gridItem.transform.localScale = Vector3.one; 
			}
			content.Reposition();
		}
		var widget = GetComponent<UIWidget>();
		// The row widget is fixed at 1060 wide and takes the catalog's height, which matches what
		// AllianceStoreList returns for the row.
		widget.width = 1060;
		widget.height = vo.height;
	}

	private void OnClickItem(AllianceStoreItemVO vo)
	{
		if (OnClickItemHandler != null)
		{
			OnClickItemHandler(vo);
		}
	}
}
