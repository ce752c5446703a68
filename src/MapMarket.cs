/*
 * Sets up a two-tab market window. Tab "0" hosts an instantiated MapMarketNavigation with type 1.
 * Tab "1" is an empty page that only shows a "coming soon" alert. initData replaces TabPanel's own
 * selection handler with Tab_ToggleSelected, so this class can refuse a switch to tab "1" and keep
 * the current tab selected.
 */
using SELSAVIO;
using UnityEngine;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(MapMarketViewMediator))]
[ContentID("map_market_content")]
public class MapMarket : GKContent
{
    public TabPanel tabPage;
    public MapMarketNavigation marketNavigationPrefab;
    private MapMarketNavigation marketNavigation;
    /// <summary>
    /// Stays -1 until initData finishes; after that it holds the index of the page actually open.
    /// </summary>
    private int currentIndex = -1;

    public void initData()
    {
        tabPage.tab.isOverlay = false;
        tabPage.tab.isScale = false;
        tabPage.tab.isCenter = true;
        tabPage.tab.isColor = true;
        tabPage.tab.colorType = TabToggle.ColorType.SET_SPRITE_COLOR;

        tabPage.tab.Width = GetComponent<ReportLayout>().width;

        //精英商店
        marketNavigation = GameObject.Instantiate(marketNavigationPrefab);
        if (marketNavigation != null)
        {
            marketNavigation.window = window;
            marketNavigation.type = 1;
        
            tabPage.AddPage("0", SELSAVIO.I18N.I18n.T("common.eliteshop"), marketNavigation.gameObject);
            marketNavigation.transform.Reset();
        }

        //个人商店
        tabPage.AddPage("1", SELSAVIO.I18N.I18n.T("common.personalshop"), new GameObject());

        tabPage.tab.setButtonToggleGroup(1);
        tabPage.tab.setColorButtonColor(0);
        tabPage.DrawLayout();
        
        // Swapping out the panel's default handler lets this class veto a selection before any
        // page opens.
        tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
        tabPage.tab.ToggleSelected += Tab_ToggleSelected;
        
        currentIndex = 0;
    }

    public void Tab_ToggleSelected(int index, string id)
    {
        // Re-selecting the tab that is already open does nothing.
        if (currentIndex == index)
            return;
        if (id == "1")
        {//个人商店
            GKAlert.Show(SELSAVIO.I18N.I18n.T("common.comingsoon"));
            // The toggle the player clicked is turned back off and the previous tab is restored,
            // so the visible selection matches the open page.
            tabPage.tab.setButtonToggleValue(index, false);
            tabPage.tab.setButtonToggleValue(currentIndex, true);
            tabPage.tab.currentId = currentIndex;
        }
        else
        {
            currentIndex = index;
            tabPage.OpenPageAt(index);

            if (index == 0)
            {
                marketNavigation.type = 1;
            }
        }
    }

    public void OnDestroy()
    {
        tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
        // The navigation object was instantiated by this class, so it is destroyed here along with
        // the market.
        GameObject.Destroy(marketNavigation.gameObject);
    }
}
