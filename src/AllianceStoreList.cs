/*
 * Store list view shared by the loyalty store (type 0) and the funds catalog (type 1). It has a
 * banner, a GKListView whose rows are item catalogs, a history button and a help popup. The
 * mediator calls ResetData, then SetData once the items arrive, and row count, height and content
 * come from storeList. Item clicks pass from grid tile to row to this view, which adds the current
 * type before raising OnClickItemHandler.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKServer;
using WelveLia;

[ContentID("alliance_store_list_content")]
[Register(typeof(AllianceStoreListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceStoreList : GKContent
{
	public AllianceStoreBanner banner;
	public UILabel lblHistory;
	public GKListView listView;
	public AllianceStoreListItem itemTemplate;
	public System.Action<AllianceStoreItemVO, int> OnClickItemHandler;
	public System.Action OnStoreHistoryHandler;
	/// <summary>
	/// Mode of the loaded data. Only SetData sets it, and it is passed to each row and each click.
	/// </summary>
	private int type;
	public UIHelpContent helpContent;
	public UIButton lblHelp;

	/// <summary>
	/// Starts empty so the list can be queried before data arrives. SetData replaces it with the
	/// caller's list.
	/// </summary>
	private List<AllianceStoreVO> storeList = new List<AllianceStoreVO>();

	public void Awake()
	{
		lblHistory.text = I18n.T("common.storehistory");

		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;

		helpContent = Instantiate (helpContent);
		helpContent.transform.parent = transform;
		helpContent.transform.Reset ();
		helpContent.transform.localPosition = new Vector3 (300, -190, 0);
		helpContent.Hide ();
	}

	/// <summary>
	/// Shows the banner for the given mode with a value of 0 and empties the list while a request
	/// is pending. The type field is not updated here.
	/// </summary>
	public void ResetData(int type)
	{
		this.banner.SetData(type, 0);
		storeList.Clear ();
		listView.ReloadData ();
	}

	public void SetData(int type, int value, List<AllianceStoreVO> storeList)
	{
		if (listView == null)
		{
			return;
		}
		listView.ResetPosition();
		this.type = type;
		this.storeList = storeList;
		this.banner.SetData(type, value);
		
		listView.ReloadData();
	}

	/// <summary>
	/// Filters each catalog in place, keeping items whose UnlockLevel is at most the castle level.
	/// For example, castle level 10 keeps level-10 items and drops level-11 ones. Dropped items
	/// return only with the next SetData.
	/// </summary>
	public void UpdateItems()
	{
		int castleLevel = CityProxy.Instance.City.getCastleBuilding ().level;
		foreach (AllianceStoreVO vo in storeList) {
			vo.storeItems = vo.storeItems.FindAll(item => item.UnlockLevel <= castleLevel);
		}
		listView.ReloadData();
	}

	private int GetTotal(GKListView listView)
	{
		return storeList.Count;
	}
	
	private IListItem GetItems(GKListView listView, int index)
	{
		AllianceStoreListItem itemVO = listView.DequeueReusableItem(AllianceStoreListItem.TypeName) as AllianceStoreListItem;
		if (itemVO == null)
		{
			itemVO = listView.CreateNewItem(itemTemplate) as AllianceStoreListItem;
			// The click handler is wired only when a row is created, because recycled rows keep
			// it.
			itemVO.OnClickItemHandler = OnClickItem;
		}		
		itemVO.SetData(storeList[index], type);
		return itemVO;
	}
	
	private float GetHeight(GKListView listView, int index)
	{
		// Row height is the catalog's height, the same value the row applies to its own widget.
		return storeList[index].height;
	}

	private void OnClickItem(AllianceStoreItemVO vo)
	{
		if (OnClickItemHandler != null)
		{
			OnClickItemHandler(vo, type);
		}
	}

	public void OnStoreHistory()
	{
		if (OnStoreHistoryHandler != null)
		{
			OnStoreHistoryHandler();
		}
	}
	/// <summary>
	/// content[0] is the popup title and content[1] its body. Closing the popup shows the help
	/// button again.
	/// </summary>
	public void SetHelp(string[] content)
	{
		helpContent.SetAttr (content[0],content[1],() => {
			lblHelp.gameObject.SetActive(true);
			helpContent.Hide ();
		},false);
	}
	public void OnClickHelp()
	{
		helpContent.Show ();
		lblHelp.gameObject.SetActive (false);
	}
}
