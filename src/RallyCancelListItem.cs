/*
 * Fills a rally-dismissal message row from RallyDismissContent with its title, formatted time, a
 * player icon loaded from Resources by path, and the description. It keeps no state between calls.
 */
using UnityEngine;
using SELSAVIO;
using WelveLia;

public class RallyCancelListItem : ViewListItem
{
    public static string TypeName = "RallyCancelListItem";

    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture ico_player;
    public UILabel lblDesc;

    public RallyCancelListItem()
    {
    }

    public override string Type
    {
        get { return TypeName; }
    }

    public void SetData(RallyDismissContent content)
    {

        lblTitle.text = content.title;
        lblTime.text = content.formatTime();
        ico_player.mainTexture = Resources.Load<Texture2D>(content.PlayerIco);
        lblDesc.text = content.desc;
    }
}
