/*
 * Holds the column headers and rows of the history table. It supplies its GKListView with a row
 * count and recycled rows through callbacks set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllianceStoreHistoryPage : MonoBehaviour 
{
	public UISprite empty;
	
	public UILabel lblTitle0;

	public UILabel lblTitle1;

	public UILabel lblTitle2;

	public GKListView listView;

	public AllianceStoreHistoryItem itemTemplate;

	private List<string[]> titles;

	public void Awake()
	{
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		empty.gameObject.SetActive(false);
	}

	public void SetData(string title0, string title1, string title2)
	{
		lblTitle0.text = title0;
		lblTitle1.text = title1;
		lblTitle2.text = title2;
	}

	/// <summary>
	/// Keeps the list by reference. Null or empty shows the empty marker and hides the list;
	/// otherwise the list reloads and pulls its rows through GetTotal and GetItems.
	/// </summary>
	public void UpdateData(List<string[]> titles)
	{
		this.titles = titles;
		if (this.titles == null || this.titles.Count == 0)
		{
			empty.gameObject.SetActive(true);
			listView.gameObject.SetActive(false);
		}
		else
		{
			empty.gameObject.SetActive(false);
			listView.gameObject.SetActive(true);
			listView.ReloadData();
		}
	}

	/// <summary>
	/// Reuses a dequeued row when one exists and otherwise clones itemTemplate. ItemIndex is set
	/// before SetData so the row can pick its background by parity. Each entry must hold at least
	/// three strings.
	/// </summary>
	private IListItem GetItems(GKListView listView, int index)
	{
		AllianceStoreHistoryItem itemVO = listView.DequeueReusableItem(AllianceStoreHistoryItem.TypeName) as AllianceStoreHistoryItem;
		if (itemVO == null)
		{
			itemVO = listView.CreateNewItem(itemTemplate) as AllianceStoreHistoryItem;
		}		
		string[] vo = titles[index];
		itemVO.ItemIndex = index;
		itemVO.SetData(vo[0], vo[1], vo[2]);
		return itemVO;
	}

	/// <summary>
	/// Reads titles directly, so the list must not ask for a count before UpdateData has set it.
	/// </summary>
	private int GetTotal(GKListView listView)
	{
		return titles.Count;
	}
}
