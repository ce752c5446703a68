using System.Linq;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

/// <summary>
/// The alliance tab of the settings search: a name typed in the input lists the matching
/// alliances ("[TAG]Name", one a line) from the alliance list request.
/// </summary>
[ContentID("settings_search_alliance_content")]
public class SettingsSearchAllianceView : GKContent
{
    public UIInput input;
    public UILabel lblResult;

    public void OnClickSearch()
    {
        string s = input.value.Trim();
        if (s.Length == 0)
        {
            lblResult.text = I18N.T("alert.notice.input.name.nothing");
            return;
        }
        NetProxy.Instance.OnGetAllianceRecommentList(1, s, (receive) =>
        {
            if (this == null) return;
            lblResult.text = receive.list == null || receive.list.Count == 0 ? I18N.T("common.none")
                : string.Join("\n", receive.list.Select(a => "[" + a.tag + "]" + a.name));
        });
    }
}
