/*
 * Row showing one player's name, comma-formatted power and avatar, refreshed each time Data is
 * set. A click sends the data upward to OnClickListItemMessage.
 */
using UnityEngine;

public class SettingsSearchPlayerListItem : ViewListItem
{
    public UILabel PlayerNameLabel;
    public UILabel PowerLabel;
    public UITexture AvatarPic;

    /// <summary>
    /// Null when Data is not a PlayerVO.
    /// </summary>
    protected WelveLia.PlayerVO Player { get { return Data as WelveLia.PlayerVO; } }

    public override object Data
    {
        get
        {
            return base.Data;
        }
        set
        {
            base.Data = value;
            PlayerNameLabel.text = Player.name;
            PowerLabel.text = string.Format("Power : {0}", ExtraMethods.FormatWithComma(Player.power));
            AvatarPic.mainTexture = PlayerProxy.Instance.loadIcoTexture(Player.avatar);
        }
    }

    public void OnClickItem()
    {
        SendMessageUpwards("OnClickListItemMessage", Data);
    }
}
