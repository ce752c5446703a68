/*
 * Sets the window title to the localised search text when the content is created.
 */
using UnityEngine;

using SELSAVIO;
using I18N = SELSAVIO.I18N.I18n;

public class SettingsSearchMediator : GKContentMediator
{
    public new const string NAME = "SettingsSearchMediator";

    // viewComponent type: GKContent
    public SettingsSearchMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18N.T("settings.search"));
    }

}
