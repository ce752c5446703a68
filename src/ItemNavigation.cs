/*
 * Builds a two-tab panel. Tab "0" holds a copy of the player's item list and tab "1" a copy of the
 * store navigation, both instantiated from prefabs and given this content's window. The mediator's
 * OnCreate calls initData and, when it gets data, opens the store tab with that data. Tab clicks
 * go to this class's handler instead of the panel's own handler, and OnDestroy unhooks it and
 * destroys both copies.
 */
using System;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("item_navigation")]
[Register(typeof(ItemNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ItemNavigation : GKContent
{
	public TabPanel tabPage;

	public StoreNavigation storeNavigationPrefab;
	
	public PlayerItemListView playerItemListViewPrefab;

	private int currentIndex;
	private StoreNavigation storNavigation;
	private PlayerItemListView playerItemListView;
	
	public void initData(){
		tabPage.tab.isOverlay = false;
		tabPage.tab.isScale = false;
		tabPage.tab.isCenter = true;

		tabPage.tab.isColor = true;
		tabPage.tab.colorType = 2;

		tabPage.tab.Width = GetComponent<ReportLayout>().width;
		
		playerItemListView = GameObject.Instantiate(playerItemListViewPrefab) as PlayerItemListView;
		if(playerItemListView != null){
			playerItemListView.window = window;
			
			tabPage.AddPage("0", I18n.T("player.item.title"), playerItemListView.gameObject);
			playerItemListView.gameObject.transform.Reset();
		}
		
		storNavigation = GameObject.Instantiate(storeNavigationPrefab) as StoreNavigation;
		if(storNavigation != null){
			storNavigation.window = window;
			tabPage.AddPage("1", I18n.T("store.item.title"), storNavigation.gameObject);
			storNavigation.gameObject.transform.Reset();
			// The store page starts hidden, so only the item list shows at first.
			storNavigation.gameObject.SetActive(false);
		}

		tabPage.tab.setButtonToggleGroup(1);
		tabPage.tab.setColorButtonColor(0);

		tabPage.DrawLayout();
		
		// The panel's own handler is swapped out so that only Tab_ToggleSelected reacts to tab
		// clicks.
		this.tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
		this.tabPage.tab.ToggleSelected += Tab_ToggleSelected;
		
		// -1 lets the first click on any tab, including tab 0, pass the repeat check.
		currentIndex = -1;
	}
	
	public void Tab_ToggleSelected(int index, string id)
	{
		// Clicking the tab that is already open does nothing.
		if(this.currentIndex == index)
		{
			return;
		}
		
		this.currentIndex = index;
		
		if(id == "0")
		{
			tabPage.OpenPageAt(index, null);
		}
		else
		{
			tabPage.OpenPageAt(index, null);
		}
	}

	/// <summary>
	/// Opens the store tab at index 1 and passes the argument on to that page.
	/// </summary>
	public void jumpStoreTargetPoint(object tatget_index){
		tabPage.OpenPageAt(1, tatget_index);
	}

	/// <summary>
	/// This relies on initData having created both page copies.
	/// </summary>
	public void OnDestroy ()
	{
		this.tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
		GameObject.Destroy(playerItemListView.gameObject);
		GameObject.Destroy(storNavigation.gameObject);
	}
}

public class ItemNavigationMediator : GKContentMediator
{
	public new const string NAME = "ItemNavigationMediator";
	
	public ItemNavigationMediator (object viewComponent) : base (NAME, viewComponent)
	{
	}
	
	public override void OnRegister ()
	{
		base.OnRegister();
	}
	
	public override void OnRemove ()
	{
		base.OnRemove();
	}
	
	protected override void OnCreate(object data)
	{
		ItemNavigation.initData ();
		if (data != null){
			ItemNavigation.jumpStoreTargetPoint (data);
		}
	}

	/// <summary>
	/// The navigation listens for no notifications.
	/// </summary>
	public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		System.Collections.Generic.IDictionary<string, Action<INotification>> result = new System.Collections.Generic.Dictionary<string, Action<INotification>>();
		return result;
	}
	
	public ItemNavigation ItemNavigation
	{
		get { return ViewComponent as ItemNavigation; }
	}
}
