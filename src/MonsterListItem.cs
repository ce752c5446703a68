/*
 * Fills one report row for an attack on a monster. Awake sets the fixed localized captions, and
 * SetData copies the MonsterContent into the location link, time, attacker and defender widgets,
 * then rebuilds the loot grid through SetLoot. Both coordinate links send clicks through
 * OnLinkHandler to MessageProxy's map jump. The attacker side uses the current player's avatar and
 * city coordinates from PlayerProxy and CityProxy, not values stored in the content. SetLoot
 * destroys the reward items it created on the previous call before instantiating new ones, so
 * rewardItems records what this row owns inside the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class MonsterListItem : ViewListItem
{
    //---------resType and tile-----------
    public UILabel lblResType;

    public LinkButton linkCoord;

    //---time---
    public UILabel lblTime;

    //---reward---
    public UILabel lblTrophies;

    /// <summary>
    /// Shown in place of the grid when the content has no loot, and hidden otherwise.
    /// </summary>
    public UILabel lblNoLoot;
    public RewardListItem itemTemplate;
    public UIGrid grid;

    //---------Attacker----------
    public UILabel lblAttackTitle;

    public UITexture ico_hero;

    public UILabel lblHeroName;

    public LinkButton heroCoord;

    public UILabel lblXp;
    public UILabel lblXpNumber;

    public UILabel lblHitsTitle;

    public UILabel lblNormalHit;

    public UILabel lblCriticalHit;

    public UILabel lblStreak;

    public UILabel lblAttack;

    public UILabel lblAttackBuff;

    //--------defender -------------
    public UILabel lblDefenderTitle;

    public UI2DSprite ico_monster;

    public UILabel lblProgress;

    public UILabel lblPrecent;

    public UIProgressBar progress;

    //----private Data------
    public static string TypeName = "MonsterListItem";

    /// <summary>
    /// Set by SetData; SetLoot reads hasLoot and rewardList from it, so SetData has to run first.
    /// </summary>
    private MonsterContent content;
    private List<RewardVO> rewardList;
    /// <summary>
    /// Reward items instantiated by SetLoot, kept so that the next SetLoot call can destroy them
    /// before building new ones.
    /// </summary>
    private List<RewardListItem> rewardItems = new List<RewardListItem>();

    public MonsterListItem()
    {
    }

    public override string Type
    {
        get { return TypeName; }
    }

    public void Awake()
    {
        lblTrophies.text = I18n.T("common.trophies");
        lblAttackTitle.text = I18n.T("dialgos.report.attacker.title");
        lblXp.text = I18n.T("common.xp") + ": ";
        lblHitsTitle.text = I18n.T("common.hitslanded");
        lblStreak.text = I18n.T("common.streak");
        lblDefenderTitle.text = I18n.T("dialogs.report.defender.title");
    }

    public void SetData(MonsterContent content)
    {
        this.content = content;
        lblResType.text = content.title;
        // The link text and the coordinates handed back on click both come from the content's x
        // and y.
        linkCoord.SetLinkText("X: " + content.x + " Y: " + content.y, content.x, content.y);
        linkCoord.OnLinkHandler += OnLinkHandler;
        Vector3 pos = linkCoord.transform.localPosition;
        // Places the link 10 units past the title's width, e.g. a title at x -200 with width 150
        // puts the link at x -40.
        pos.x = lblResType.transform.localPosition.x + lblResType.width + 10;
        linkCoord.transform.localPosition = pos;
        lblTime.text = content.formatTime();

        //loot
        SetLoot();

        //Attacker
        ico_hero.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(PlayerProxy.Instance.Avatar));
        lblHeroName.text = content.PlayerName;
        // The attacker coordinates are the current player's city, read from CityProxy.
        int x = CityProxy.Instance.City.xCoord;
        int y = CityProxy.Instance.City.yCoord;
        heroCoord.SetLinkText("X: " + x + " Y: " + y, x, y);
        heroCoord.OnLinkHandler += OnLinkHandler;
        lblXpNumber.text = "+" + content.xp.FormatWithComma();
        Utils.ConnectLabel(lblXp, lblXpNumber);
        lblNormalHit.text = content.normalHit;
        lblCriticalHit.text = content.criticalHit;
        lblAttack.text = content.attack;
        lblAttackBuff.text = content.attackBuff;

        //monster
        ico_monster.sprite2D = MonsterProxy.Instance.loadAvatarSprite(content.ico);
        ico_monster.MakePixelPerfect();
        ico_monster.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        // hppercent is a fraction, so 0.5 is shown as "50%" after the caption.
        lblProgress.text = I18n.T("common.hp") + ": " + content.hppercent * 100 + "%";
        // The damage share is shown as a loss, e.g. percent 0.2 gives "-20%".
        lblPrecent.text = "-" + content.percent * 100 + "%";
        // The bar takes the same fraction directly, so 0.5 fills half of it.
        progress.value = content.hppercent;
    }

    private void OnLinkHandler(int x, int y)
    {
        MessageProxy.Instance.LinkToMapCoord(x, y);
    }

    private void SetLoot()
    {
        // Items are detached before Destroy because Unity only removes destroyed objects at the
        // end of the frame, and the grid would otherwise still hold them as children.
        foreach (RewardListItem oldItem in rewardItems)
        {
            oldItem.transform.parent = null;
            GameObject.Destroy(oldItem.gameObject);
        }
        rewardItems.Clear();
        if (content.hasLoot)
        {
            lblNoLoot.gameObject.SetActive(false);
            grid.gameObject.SetActive(true);
            rewardList = content.rewardList;
            foreach (RewardVO reward in rewardList)
            {
                // Each reward gets its own copy of itemTemplate; the local scale is reset to one
                // after it is parented under the grid.
                RewardListItem rewardItem = (RewardListItem)GameObject.Instantiate(itemTemplate);
                rewardItems.Add(rewardItem);
                rewardItem.SetData(reward);
                grid.AddChild(rewardItem.transform);
                rewardItem.transform.localScale = Vector3.one;
            }
        }
        else
        {
            lblNoLoot.gameObject.SetActive(true);
            grid.gameObject.SetActive(false);
            lblNoLoot.text = I18n.T("common.noitems");
        }
        layout();
    }

    private  IListItem GetItems(GKListView listView, int index)
    {
        // Reuses an item that the list view dequeues and creates one from the template only when
        // none is free; it reads rewardList, which SetLoot stores.
        RewardListItem item = listView.DequeueReusableItem(RewardListItem.TypeName) as RewardListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as RewardListItem;
        }
        item.SetData(rewardList[index]);
        return item;
    }

    void OnHelp()
    {
        Debug.Log("help");
    }

    void layout()
    {
    }
}
