/*
 * Search content with a tab panel holding player and alliance tabs. Each tab's content is loaded
 * from its prefab path, instantiated, bound to this window, added as a page and given the window's
 * depth. Opening any tab sets the window title back to the search text.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("settings_search_content")]
[Register(typeof(SettingsSearchMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsSearchView : GKContent
{
    public TabPanel tabPage;
    protected override void Start()
    {
        base.Start();

        tabPage.TabPageOpenHandler +=(obj)=> {
            
            window.head.lblTitle.text = I18N.T("settings.search");
			
        };
        CreateTab("settings_search_player_content", I18N.T("common.lord"));
        CreateTab("settings_search_alliance_content", I18N.T("common.alliance"));
        // Colours the first tab's button.
        tabPage.tab.setColorButtonColor(0);
    }

    private void CreateTab(string contentID, string title)
    {

        string path = PrefabManager.Instance.GetContentPath(contentID);
        GameObject contentTmp = Resources.Load<GameObject>(path);
        contentTmp = Instantiate(contentTmp) as GameObject;
        // The window is bound before the page is added so the content can reach it.
        contentTmp.GetComponent<GKContent>().window = window;
        tabPage.AddPage(contentID, title, contentTmp);
        GKWindow.UpdateWindowDepth(contentTmp, window);

    }
}
