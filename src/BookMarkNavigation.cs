/*
 * Builds the bookmark tabs. One list is created from the prefab and registered as the page for all
 * four tabs: all, favorite, friend and enemies. Choosing another tab only changes the list's
 * filter type and reopens that same object at the new index. initData must run before any tab is
 * selected, because it creates the list and replaces the tab panel's own selection handler with
 * this class's handler.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKView;
using SELSAVIO.MVC;

[ContentID("bookmark_navigation")]
[Register(typeof(BookMarkNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BookMarkNavigation : GKContent
{
    public TabPanel tabPage;
    public BookMarkInfoList bookmarkListPrefab;

    private int currentIndex;
    private BookMarkInfoList bookMarkInfo;

    public void initData()
    {
        bookMarkInfo = Object.Instantiate(bookmarkListPrefab) as BookMarkInfoList;
        if (bookMarkInfo != null)
        {
            bookMarkInfo.tab = BookMarkType.ALL;
            // Each tab id is the enum name, and its label key is "common." plus the lower-cased
            // name, e.g. "common.favorite".
            tabPage.AddPage(BookMarkType.ALL.ToString(), I18n.T("common." + BookMarkType.ALL.ToString().ToLower()), bookMarkInfo.gameObject);
            tabPage.AddPage(BookMarkType.FAVORITE.ToString(), I18n.T("common." + BookMarkType.FAVORITE.ToString().ToLower()), bookMarkInfo.gameObject);
            tabPage.AddPage(BookMarkType.FRIEND.ToString(), I18n.T("common." + BookMarkType.FRIEND.ToString().ToLower()), bookMarkInfo.gameObject);
            tabPage.AddPage(BookMarkType.ENEMIES.ToString(), I18n.T("common." + BookMarkType.ENEMIES.ToString().ToLower()), bookMarkInfo.gameObject);
            bookMarkInfo.gameObject.transform.Reset();
        }
        tabPage.tab.setColorButtonColor(0);
		tabPage.DrawLayout();
        // The panel's own handler is detached, so only this class reacts when a tab is selected.
        tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
        tabPage.tab.ToggleSelected += Tab_ToggleSelected;
        currentIndex = 0;
    }

    public void Tab_ToggleSelected(int index, string id)
    {
        // Selecting the tab that is already current does nothing.
        if (currentIndex == index)
        {
            return;
        }
        currentIndex = index;
        // The id is the enum name given in AddPage, so "FRIEND" parses back to
        // BookMarkType.FRIEND.
        bookMarkInfo.tab = (BookMarkType)System.Enum.Parse(typeof(BookMarkType), id);
        tabPage.OpenPageAt(index, bookMarkInfo.gameObject);
    }

    public void OnDestroy()
    {
        tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
    }
}
