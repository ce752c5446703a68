/*
 * Two-column result list with a name input. The search button raises OnClickSearch with the raw
 * input text for the mediator.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("settings_search_player_content")]
[Register(typeof(SettingsSearchPlayerViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsSearchPlayerView : SimpleListView
{
    public UIInput InputLabel;
    public UILabel lblSearch;

    protected override void Start()
    {
        base.Start();
        InputLabel.defaultText = I18N.T("alliance.invites.tip");
        lblSearch.text = I18N.T("common.search");
        NumColumns = 2;
    }

    public void onClickSearch()
    {
        // Text equal to the placeholder means nothing was typed, so no search is raised.
        if (InputLabel.label.text == InputLabel.defaultText)
        {
            return;
        }

        if (OnClickSearch != null)
            OnClickSearch(InputLabel.label.text);
    }

    public event Action<string> OnClickSearch;
}
