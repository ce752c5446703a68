/*
 * Displays one scout entry in a pooled list: title, formatted time, description, and a player icon
 * loaded from Resources.
 */
using UnityEngine;

public class BeScoutListItem : ViewListItem
{
    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture ico_player;
    public UILabel lblDesc;

    /// <summary>
    /// The pool key BaseListView uses to dequeue matching items.
    /// </summary>
    public override string Type
    {
        get { return TypeName; }
    }

    public static string TypeName = "BeScoutListItem";

    public void SetData(WelveLia.BeScoutContent content)
    {
        lblTitle.text = content.title;
        lblTime.text = content.formatTime();
        ico_player.mainTexture = Resources.Load<Texture2D>(content.PlayerIco);
        lblDesc.text = content.desc;
    }
}
