/*
 * A store window with a vertical tab bar. initData builds one tab per non-negative key in
 * StoreProxy.storeMap, and all tabs share a single StoreItemListView instance. Tab_ToggleSelected
 * points that instance at the chosen category and opens it in the selected page. currentIndex
 * stops a repeated selection of the open tab from reopening it.
 */
using SELSAVIO;using I18N=SELSAVIO.I18N;using MVC=SELSAVIO.MVC;using System;using System.Collections;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading;
using UnityEngine;
using WelveLia;
using SELSAVIO.MVC;

[RegisterAttribute(typeof(StoreNavigationMediator))]
[ContentIDAttribute("store_navigation")]
[RequireComponent(typeof(__RegisterMediator))]
public class StoreNavigation : GKContent 
{
    public TabPanel tabPage;
    public StoreItemListView storeItemViewPrefab;
    public UILabel labelHotsale;
    private int currentIndex;
    private StoreItemListView storeItems;

    public void initData()
    {
        // This runs only while the tab panel has no pages, so calling initData again does not add
        // duplicate tabs.
        if (tabPage.NumPages == 0)
        {
            tabPage.tab.isHorizontal = false;
            tabPage.tab.isOverlay = true;
            tabPage.tab.setTabButtonHeight(78);
            tabPage.tab.setTabButtonWidth(190);
            
            bool isHotSale = false;
            storeItems = UnityEngine.Object.Instantiate(storeItemViewPrefab) as StoreItemListView;
            if (storeItems !=  null)
            {
                foreach (int id in StoreProxy.Instance.storeMap.Keys)
                {
                    // Negative keys in storeMap never get a tab.
                    if (id < 0)
                        continue;

                    // Every page is registered with the same game object. tab is overwritten on
                    // each pass and set to its final value after the loop.
                    storeItems.tab = id;
                    tabPage.AddPage(id.ToString(), StoreProxy.Instance.getTabName(id), storeItems.gameObject);
                    if (id == StoreProxy.HOT_TAB)
                        isHotSale = true;
                }
                 storeItems.gameObject.transform.Reset();
                storeItems.gameObject.SetActive(false);
                // The view starts on the hot-sale tab if one exists, and otherwise on tab 1.
                storeItems.tab = isHotSale ? StoreProxy.HOT_TAB : 1;                
            }
     
            tabPage.tab.setButtonToggleGroup(2);
            tabPage.tab.setColorButtonColor(0);
            tabPage.DrawLayout();
            // The panel's own toggle handler is swapped for this class's handler, so every tab
            // change goes through Tab_ToggleSelected.
            tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
            tabPage.tab.ToggleSelected += Tab_ToggleSelected;

            GKWindow.UpdateWindowDepth(gameObject, window);
            // A value of -1 means no page is open yet, so the first selection at any index
            // proceeds.
            currentIndex = -1;
    
            labelHotsale.text = I18N.I18n.T("common.hot_sale");
            labelHotsale.gameObject.SetActive(isHotSale);
        }
        

    }

    public void Tab_ToggleSelected(int index, string id)
    {
        if (currentIndex == index)
            return;
        currentIndex = index;
        // The id string is the storeMap key, because AddPage was given id.ToString(). It must
        // parse as an int.
        storeItems.tab = Convert.ToInt32(id);
        tabPage.OpenPageAt(index, storeItems.gameObject);
    }

    public void jumpStoreTargetPoint(object tatget_index)
    {
        // target must be a boxed int. It is used both as the page index and as the category id.
        Tab_ToggleSelected((int)tatget_index, Convert.ToString((int)tatget_index));
    }

     public void OnDestroy(){
        // Unsubscribes before destroying the shared list view, which is not a child of any single
        // page.
        tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
         if (storeItems != null)
            UnityEngine.Object.Destroy(storeItems.gameObject);
    
    }

}
