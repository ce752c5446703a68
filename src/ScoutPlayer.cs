/*
 * Header of a scout report that shows the scouted player. On success it shows the name, the level
 * and a coordinate link that moves the map there through MessageProxy. On failure it hides the
 * level and link and shows a localized failure line that names the blocking buff. Time and
 * portrait are set in both cases, and height gives the space the block takes.
 */
using System.Collections.Generic;
using UnityEngine;
using WelveLia;

using SELSAVIO.I18N;

public class ScoutPlayer : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblTime;
    public UILabel lblName;
    public UILabel lblLevel;
    public LinkButton linkCoord;
    public UITexture playerIco;
    public UISprite border;

    private ScoutContent content;

    public void SetData(ScoutContent content)
    {
        this.content = content;

        // dict feeds the failure text: it always gets the player entry, and it gets itemname only
        // on the failure branch.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["player"] = content.playerName;
        if (content.scoutSuccess)
        {
            lblTitle.text = content.title;
            lblName.text = content.playerName;
            lblLevel.gameObject.SetActive(true);
            linkCoord.gameObject.SetActive(true);
            lblLevel.text = I18n.T("common.lv") + " " + content.level;
            
            linkCoord.SetLinkText("X: " + content.x.ToString() + " Y: " + content.y.ToString(), content.x, content.y);
            // The handler is removed first, so a reused row links to the map once.
            linkCoord.OnLinkHandler -= new System.Action<int, int>(OnLinkHandler);
            linkCoord.OnLinkHandler += new System.Action<int, int>(OnLinkHandler);
        }
        else
        {
            lblTitle.text = content.title;
            // A scoutFail of -1 names the peace shield buff; any other value names the anti-scout
            // buff.
            if (content.scoutFail == -1)
            {
                dict["itemname"] = I18n.T("buff.peace_shield");
            }
            else
            {
                dict["itemname"] = I18n.T("buff.anti_scout");
            }
            lblName.text = I18n.T("common.scout.faildesc", dict);
            lblLevel.gameObject.SetActive(false);
            linkCoord.gameObject.SetActive(false);
        }

        lblTime.text = content.formatTime();

        playerIco.mainTexture = Resources.Load<Texture2D>(content.playerico);
    }

    private void OnLinkHandler(int x, int y)
    {
        MessageProxy.Instance.LinkToMapCoord(x, y);
    }

    public float height
    {
        // The height is the border height, plus the border's vertical offset, plus a margin of 5:
        // a 200 border at y = -40 gives 245.
        get { return border.height + Mathf.Abs(border.transform.localPosition.y) + 5; }
    }
}
