/*
 * Shows a message row for a monster attack that was not valid: a fixed localized title, the new
 * flag, a coordinate link, the time, the monster icon and a description filled with the monster's
 * name and level. A click on the coordinates goes through OnLinkHandler to MessageProxy's map
 * jump.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class NoMonsterListItem : ViewListItem
{
    //---------resType and tile-----------
    public UILabel lblResType;

    public LinkButton linkCoord;

    //---time---
    public UILabel lblTime;

    //flag
    public UISprite newFlag;

    //---------Attacker----------
    public UITexture ico_monster;

    public UILabel lblDesc;

    public static string TypeName = "NoMonsterListItem";

    private MonsterContent content;

    public NoMonsterListItem()
    {
    }

    public override string Type
    {
        get { return TypeName; }
    }

    public void Awake()
    {
    }

    public void SetData(MonsterContent content)
    {
        this.content = content;
        lblResType.text = I18n.T("dialogs.message.monster.invalidattack");
        newFlag.gameObject.SetActive(content.isNew);
        linkCoord.SetLinkText("X: " + content.x + " Y: " + content.y, content.x, content.y);
        linkCoord.OnLinkHandler += OnLinkHandler;
        lblTime.text = content.formatTime();
        ico_monster.mainTexture = MonsterProxy.Instance.loadAvatarTexture(content.ico);
        // The keys "monster" and "level" fill the placeholders in the localized description.
        Dictionary<string,object> data = new Dictionary<string,object>();
        data["monster"] = content.monsterName;
        data["level"] = content.level;
        lblDesc.text = I18n.T("dialogs.message.monster.invaliddesc",data);

    }

    private void OnLinkHandler(int x, int y)
    {
        MessageProxy.Instance.LinkToMapCoord(x, y);
    }
}
