/*
 * Builds the merchant market's vertical tab strip. initData removes any existing pages, then adds
 * one page for each non-negative tab that has items for the current type, and all pages share one
 * instantiated MapMarketItemListView. Selecting a tab goes through Tab_ToggleSelected, which sets
 * the shared view's tab number from the page id before opening the page. The mediator calls
 * initData when the content is created. On an update_merchant_status notification, it closes the
 * market dialog and reopens it unless the merchant has closed.
 */
using System;using System.Collections;using System.Collections.Generic;using UnityEngine;using System.Linq;
using SELSAVIO.MVC;
using SELSAVIO;

[SELSAVIO.MVC.RegisterAttribute(typeof(MapMarketNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapMarketNavigation : GKContent
{
    public TabPanel tabPage;
    public MapMarketItemListView mapMarketItemViewPrefab;
    public UILabel labelHotsale;

    private int currentIndex;
    private MapMarketItemListView mapMarketItems;

    /// <summary>
    /// Merchant item type whose tabs are listed; it starts at -1.
    /// </summary>
    public int type = -1;

    /**
     *init execute by XXMediator
     **/
    public void initData()
    {
        // Removes pages from the end so the indices of the remaining pages stay valid while the
        // count shrinks.
        while (tabPage.NumPages > 0)
        {
            tabPage.RemovePageAt(tabPage.NumPages - 1);
        }

        if (tabPage.NumPages == 0)
        {
            tabPage.tab.isHorizontal = false;
            tabPage.tab.isOverlay = true;
            tabPage.tab.setTabButtonHeight(78);
            tabPage.tab.setTabButtonWidth(190);

            bool noshow = false;
            // The list view is instantiated once and kept across initData calls; OnDestroy
            // destroys it.
            if(mapMarketItems == null)
            {
                mapMarketItems = GameObject.Instantiate(mapMarketItemViewPrefab);   
            }

            if(mapMarketItems != null)
            {
                Dictionary<int, List<MapMerchantItemVO>> tabs = MapMerchantProxy.Instance.CurrentMerchant.GetItemTabsByType(type);
                foreach (int tab in tabs.Keys)
                {
                    // Skips negative tab keys and tabs whose item list for this type is empty, so
                    // no empty page is added.
                    if (tab < 0 || MapMerchantProxy.Instance.CurrentMerchant.GetItemsByTypeAndTab(type, tab).Count == 0)
                    {
                        continue;
                    }
                    mapMarketItems.type = type;
                    mapMarketItems.tab = tab;

                    // The page id is the tab number as text; Tab_ToggleSelected converts it back
                    // to set the shared view's tab.
                    tabPage.AddPage(tab.ToString(), MapMerchantProxy.Instance.GetTabNames(type, tab), mapMarketItems.gameObject);
                    noshow = false;
                }

                mapMarketItems.gameObject.transform.Reset();
                mapMarketItems.gameObject.SetActive(false);

                // Sets the shared view's tab after the loop; while noshow is false, it becomes 1.
                mapMarketItems.tab = noshow ? 0 : 1;
            }

            tabPage.tab.setButtonToggleGroup(2);
            tabPage.tab.setColorButtonColor(0);

            tabPage.DrawLayout();

            // Replaces the panel's own selection handler with this class's, so each selection
            // updates the shared view's tab before the page opens.
            tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
            tabPage.tab.ToggleSelected += Tab_ToggleSelected;

            GKWindow.UpdateWindowDepth(this.gameObject, this.window);

            // -1 matches no page index, so the first selection, including index 0, is not dropped
            // by the duplicate check in Tab_ToggleSelected.
            currentIndex = -1;

            if (labelHotsale != null)
            {
                labelHotsale.text = SELSAVIO.I18N.I18n.T("common.hot_sale");
                labelHotsale.gameObject.SetActive(noshow);
            }

        }
    }

    public void Tab_ToggleSelected(int index, string id)
    {
        if (currentIndex == index) return;
        currentIndex = index;

      mapMarketItems.tab = Convert.ToInt32(id);

        tabPage.OpenPageAt(index, mapMarketItems.gameObject);

    }

    /// <summary>
    /// Uses the given number both as the page index to open and as the tab number for the shared
    /// view.
    /// </summary>
    public void jumpStoreTargetPoint(object tatget_index)
    {
        Tab_ToggleSelected((int)tatget_index, Convert.ToString((int)tatget_index));
    }

    public void OnDestroy()
    {
        tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
        if (mapMarketItems != null)
        {
            Destroy(mapMarketItems.gameObject);
        }
    }

}

public class MapMarketNavigationMediator : GKContentMediator
{ 
    public new const string NAME = "MapMarketNavigationMediator";
	public MapMarketNavigationMediator(object viewComponent):base(NAME, viewComponent){}

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        this.MapMarketNavigation.initData();
    }

    public MapMarketNavigation MapMarketNavigation { get { return this.ViewComponent as MapMarketNavigation; } }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>()
        {
            { "update_merchant_status", UpdateMarchant }
        };
    }

    /// <summary>
    /// Reopening rebuilds the dialog from the merchant's new state, while a merchant whose status
    /// is CLOSE only has its dialog hidden. Nothing happens when there is no current merchant.
    /// </summary>
    private void UpdateMarchant(SELSAVIO.MVC.INotification noti)
    {
        WelveLia.MapCellVO mapCell = (noti as UpdateMapNotication).mapCell;

        if (MapMerchantProxy.Instance.CurrentMerchant != null)
        {
            GKFrameManager.Instance.Hide("map_market_dialog");
            if (MapMerchantProxy.Instance.CurrentMerchant.status != MapMerchantStatus.CLOSE)
            {
                GKFrameManager.Instance.Show("map_market_dialog", "map_market_content", null, "popbigtabwindow");
            }
        }


    }

}
