/*
 * Fills a detail panel for one incoming march held in a WatchTowerVO. SetData stores the VO and
 * the current watchtower level, then ShowUIDataByType resets the optional widgets and styles the
 * panel by march type. ShowContentByLevel then reveals extra fields for each level threshold
 * reached, and it can override what the type pass set, such as swapping the troop tip for the
 * troop list. Two GKListViews pull their rows through callbacks wired in Awake: the troop list
 * reads mapTabVOList and the rally list reads vo.rally_playerlist. Rally buttons and avatar taps
 * swap mapTabVOList between all rally troops and one member's troops, and a repeating Unity invoke
 * ticks the arrival progress each second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("watch_tower_details")]
[Register(typeof(WatchtowerDetailsMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WatchtowerDetails : GKContent
{
    //---------------base info--------------
    public UITexture lordIco;
    public UILabel lbLordName;
    public UILabel lblLevel;
    public LinkButton linkCoord;
    public UILabel lblMarchType;

    //----------------progressBar--------------
    public UISlider progressBar;
    public UILabel lblProgress;
    public UISprite progressbg;

    //---------------res element-------------------
    public UITexture resIco;
    public UILabel lblResName;

    //--------------other---------------
    public UILabel lblTitleName;
    public UILabel lblTroopsPower;

    public NGUICastleSlot slot;
    public UILabel lblTroopTips;

    public MapInfoItem itemTemplate;

    public WatchTowerRallyItem rallyItemPrefab;

    public GKListView troopsListView;
    public GKListView rallyListView;

    public GameObject topGroup;
    public GameObject resGroup;
    public GameObject bottomGroup;

    public UILabel lblWoodNum;
    public UILabel lblFoodNum;
    public UILabel lblStoneNum;
    public UILabel lblOreNum;
    public UILabel lblWood;
    public UILabel lblFood;
    public UILabel lblStone;
    public UILabel lblOre;

    public UIButton rallyOpen;
    public UIButton rallyClose;
    public UIButton Bonus;
    public UILabel lblBonus;

    /// <summary>
    /// The march being shown; set in SetData and read by every list callback, rally handler and the
    /// repeating progress tick.
    /// </summary>
    private GKView.WatchTowerVO vo;
    /// <summary>
    /// Rows backing the troop list; replaced with either all rally troops or a single rally
    /// member's troops, after which the troop list is reloaded to pick up the change.
    /// </summary>
    private List<MapTabVO> mapTabVOList = new List<MapTabVO>();
    public WatchTowerBonus BonusView;

    /// <summary>
    /// Cached from the watchtower proxy in SetData; compared against WATCHTOWER_LEVEL thresholds to
    /// decide which details are visible, including whether each troop row shows its real count.
    /// </summary>
    private int watchtowerLevel;
    /// <summary>
    /// Index into vo.rally_playerlist of the rally member whose troops are shown; Reset sets it
    /// back to 0 on every SetData.
    /// </summary>
    private int lastSelectIndex;

    public void Awake()
    {
        linkCoord.OnLinkHandler += GotoMap;

        // The lists ask for their row count and row items through these delegates, so the
        // delegates must be set before any ReloadData call.
        troopsListView.itemForRowAtIndexPath = ItemForRowAtIndexPath_troops;
        troopsListView.numOfRows = HandleNumOfRows_troops;

        rallyListView.itemForRowAtIndexPath = ItemForRowAtIndexPath_rally;
        rallyListView.numOfRows = HandleNumOfRows_rally;

        InitBonus();
        lblTroopTips.text = I18n.T("dialogs.upgradebuilding.watchtower");
        lblWood.text = I18n.T("common.wood.name");
        lblFood.text = I18n.T("common.food.name");
        lblStone.text = I18n.T("common.stone.name");
        lblOre.text = I18n.T("common.ore.name");
    }

    /// <summary>
    /// Entry point from the mediator. ShowUIDataByType must run before ShowContentByLevel because
    /// the level pass adjusts visibility that the type pass has just set.
    /// </summary>
    public void SetData(GKView.WatchTowerVO vo)
    {
        this.vo = vo;
        watchtowerLevel = WatcherTowerProxy.Instapnce.watchtowerLevel;

        ShowUIDataByType();
        ShowContentByLevel();
    }

    /// <summary>
    /// Gives BonusView a callback that shows the Bonus button again, so the button and the bonus
    /// view alternate with OnClickBonus hiding it. With no BonusView only the label text is set.
    /// </summary>
    private void InitBonus()
    {
        lblBonus.text = I18n.T("dialogs.report.bonusdetails.title");
        if (null != BonusView)
        {
            Action callback = () =>
            {
                Bonus.gameObject.SetActive(true);
            };
            BonusView.SetAttr(callback);
        }
    }
    
    /// <summary>
    /// Hides every optional widget and returns the rally selection to the first member, so a reused
    /// panel carries nothing over from a previous march; only bottomGroup starts visible.
    /// </summary>
    void Reset()
    {
        lblLevel.gameObject.SetActive(false);
        linkCoord.gameObject.SetActive(false);
        lblTroopsPower.gameObject.SetActive(false);
        lblTitleName.gameObject.SetActive(false);
        progressBar.gameObject.SetActive(false);
        lblProgress.gameObject.SetActive(false);
        troopsListView.gameObject.SetActive(false);
        lblTroopTips.gameObject.SetActive(false);

        resGroup.SetActive(false);
        topGroup.SetActive(false);
        bottomGroup.SetActive(true);

        troopsListView.gameObject.SetActive(false);
        rallyListView.gameObject.SetActive(false);
        rallyOpen.gameObject.SetActive(false);
        rallyClose.gameObject.SetActive(false);

        lastSelectIndex = 0;
    }

    void ShowUIDataByType()
    {
        // Each branch picks a label color, an outline color and a progress background sprite; a
        // march type outside these branches keeps white and an empty sprite name.
        string progressColor = string.Empty;
        Color textColor = Color.white;
        Color effectColor = Color.white;

        Reset();
        if (vo.march_type == MarchSubType.ATTACK)
        {
            textColor = NGUIText.ParseColor("ff6815");
            effectColor = NGUIText.ParseColor("061b12");
            progressColor = "hongtiao";

            lblTitleName.text = I18n.T("common.totaltroops");
            topGroup.SetActive(true);
            lblTroopTips.gameObject.SetActive(true);

        }
        else if (vo.march_type == MarchSubType.SPY)
        {
            textColor = NGUIText.ParseColor("cc45e6");
            effectColor = NGUIText.ParseColor("191605");
            progressColor = "zitiao";

            topGroup.SetActive(true);
            // Spy marches hide the bottom group entirely.
            bottomGroup.SetActive(false);
        }
        else if (vo.march_type == MarchSubType.REINFORCE)
        {
            textColor = NGUIText.ParseColor("52a4ff");
            effectColor = NGUIText.ParseColor("061B12");
            progressColor = "lantiao";

            lblTitleName.text = I18n.T("common.totaltroops");
            topGroup.SetActive(true);
            lblTroopTips.gameObject.SetActive(true);
            
        }
        else if (vo.march_type == MarchSubType.TRANSPORT)
        {
            // Transport shows the carried resource amounts and the resource title instead of a
            // troop total.
            textColor = NGUIText.ParseColor("66ff71");
            effectColor = NGUIText.ParseColor("494217");
            progressColor = "lvtiao";

            lblTitleName.text = I18n.T("common.resource");
            lblTitleName.gameObject.SetActive(true);

            lblWoodNum.text = vo.wood.FormatWithComma();
            lblFoodNum.text = vo.food.FormatWithComma();
            lblStoneNum.text = vo.stone.FormatWithComma();
            lblOreNum.text = vo.ore.FormatWithComma();

            resGroup.SetActive(true);
            topGroup.SetActive(true);
        }
        else if (vo.march_type == MarchSubType.RALLY_JOIN)
        {
            textColor = NGUIText.ParseColor("52a4ff");
            effectColor = NGUIText.ParseColor("061B12");
            progressColor = "lantiao";

            lblTitleName.text = I18n.T("common.totaltroops");
            topGroup.SetActive(true);
        }
        else if (vo.march_type == MarchSubType.RALLY_ATTACK_MASTER)
        {
            textColor = NGUIText.ParseColor("ff6815");
            effectColor = NGUIText.ParseColor("061b12");
            progressColor = "hongtiao";

            lblTitleName.text = I18n.T("common.totaltroops");
            lblTroopTips.gameObject.SetActive(true);
            resGroup.SetActive(false);
            topGroup.SetActive(true);
            rallyListView.gameObject.SetActive(false);

            //group 
            rallyOpen.gameObject.SetActive(true);
            rallyClose.gameObject.SetActive(false);
        }

        lordIco.mainTexture = Resources.Load<Texture2D>(vo.attacker_ico);

        // A castle target shows the castle level from CityProxy in the slot; any other grid type
        // shows a map resource icon chosen by the object type.
        if (vo.target_objtype != (int)GRID_TYPE.CASTLE)
        {
            resIco.gameObject.SetActive(true);
            MapProxy.Instance.setMapResMaterial(resIco, vo.target_objtype);
            slot.gameObject.SetActive(false);
        }
        else
        {
            resIco.gameObject.SetActive(false);
            slot.gameObject.SetActive(true);
            slot.ShowLevel(CityProxy.Instance.City.getCastleBuilding ().level);
        }
        lblResName.gameObject.SetActive(false);

        lbLordName.text = vo.lorder_name;
        // The localization key is built from the lowercased enum name, e.g. ATTACK gives
        // common.attack.
        lblMarchType.text = I18n.T("common." + vo.march_type.ToString().ToLower());
        lblMarchType.color = textColor;
        lblMarchType.effectColor = effectColor;

        lblProgress.color = textColor;
        lblProgress.effectColor = effectColor;

        progressbg.spriteName = progressColor;

        // Starts with all rally troops; the rally buttons and avatar taps later swap this list.
        mapTabVOList = vo.getAllRallyTroops();
        troopsListView.ReloadData();

        showProgressBar();
    }

    void ShowContentByLevel()
    {
        // Each threshold is checked on its own with >=, so one level reveals every item whose
        // threshold it reaches.
        if (watchtowerLevel >= (int)WATCHTOWER_LEVEL.COORD)
        {
            linkCoord.gameObject.SetActive(true);
            linkCoord.SetLinkText(string.Format("X: {0},Y: {1}", vo.attacter_x, vo.attacter_y),vo.attacter_x,vo.attacter_y);
        }

        if (watchtowerLevel >= (int)WATCHTOWER_LEVEL.TIMEBEFOREATTACK)
        {
            lblProgress.gameObject.SetActive(true);
        }

        if (watchtowerLevel >= (int)WATCHTOWER_LEVEL.POWER)
        {
            lblTroopsPower.gameObject.SetActive(true);

            if (!lblTitleName.gameObject.activeSelf)
            {
                // Shows the title above the power value; transport has already activated it.
                lblTitleName.gameObject.SetActive(true);
            }
          
            // A total power of zero shows an empty label rather than 0.
            lblTroopsPower.text = vo.troopsTotalPower == 0 ? string.Empty : vo.troopsTotalPower.ToString();
        }

        if (watchtowerLevel >= (int)WATCHTOWER_LEVEL.LEVEL)
        {
            lblLevel.gameObject.SetActive(true);
            lblLevel.text =I18n.T("common.lv") + vo.attacker_level;
        }

        if (watchtowerLevel >= (int)WATCHTOWER_LEVEL.TROOPS_DETAILS)
        {
            // At this level the troop list replaces the placeholder tip shown by attack, reinforce
            // and rally-leader types.
            lblTroopTips.gameObject.SetActive(false);
            troopsListView.gameObject.SetActive(true);
        }

        if (watchtowerLevel >= (int)WATCHTOWER_LEVEL.TROOPS_DATA)
        {
            // The bonus button only appears for attack and rally-attack-leader marches.
            if (vo.march_type == MarchSubType.RALLY_ATTACK_MASTER || vo.march_type == MarchSubType.ATTACK)
            {
                Bonus.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Moves the map to the march's start coordinates stored in vo, then hides the dialog frame.
    /// </summary>
    void GotoMap(int x, int y)
    {
        MapProxy.Instance.GoToMap(vo.start_x, vo.start_y, -1, true);
        GKFrameManager.Instance.Hide("water_tower_dialog");
    }

    /// <summary>
    /// Reuses a pooled rally row when one is available and only instantiates the prefab otherwise;
    /// index must lie within vo.rally_playerlist.
    /// </summary>
    IListItem ItemForRowAtIndexPath_rally(GKListView listView, int index)
    {
        var item = listView.DequeueReusableItem(WatchTowerRallyItem.TypeName)
                               as WatchTowerRallyItem;
        if (item == null)
        {
            item = listView.CreateNewItem(rallyItemPrefab) as WatchTowerRallyItem;
        }
        item.SetData(vo.rally_playerlist[index]);
        return item;
    }

    int HandleNumOfRows_rally(GKListView listView)
    {
        return vo.rally_playerlist.Count;
    }

    IListItem ItemForRowAtIndexPath_troops(GKListView listView, int index)
    {
        var item = listView.DequeueReusableItem(MapInfoItem.TypeName)
                               as MapInfoItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as MapInfoItem;
        }

        // Below the RESOURCE level the row is built with a count of 0, so the real troop number is
        // not shown.
        int num = watchtowerLevel >= (int)WATCHTOWER_LEVEL.RESOURCE ? mapTabVOList[index].num : 0;
        item.SetData(mapTabVOList[index].ico, num, mapTabVOList[index].name, mapTabVOList[index].level);
        return item;
    }

    int HandleNumOfRows_troops(GKListView listView)
    {
        return mapTabVOList.Count;
    }

    /// <summary>
    /// Shows the troops of the member at lastSelectIndex, which is 0 after SetData;
    /// rally_playerlist and other_troopsPower are read at that same index for the title and power.
    /// </summary>
    public void OnRallyOpen()
    {
        mapTabVOList = vo.getMapTabListByOtherTroops(lastSelectIndex);
        troopsListView.ReloadData();

        rallyListView.gameObject.SetActive(true);
        rallyListView.ReloadData();

        lblTitleName.text = vo.rally_playerlist[lastSelectIndex].name;
        lblTroopsPower.text = vo.other_troopsPower[lastSelectIndex].ToString();

        topGroup.SetActive(false);
        rallyOpen.gameObject.SetActive(false);
        rallyClose.gameObject.SetActive(true);
    }

    /// <summary>
    /// Restores the aggregated view that ShowUIDataByType set up: all rally troops, the
    /// total-troops title and the total power.
    /// </summary>
    public void OnRallyClose()
    {
        rallyListView.gameObject.SetActive(false);
        topGroup.SetActive(true);

        mapTabVOList = vo.getAllRallyTroops();
        troopsListView.ReloadData();

        lblTitleName.text = I18n.T("common.totaltroops");
        lblTroopsPower.text = vo.troopsTotalPower.ToString ();

        rallyOpen.gameObject.SetActive(true);
        rallyClose.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the button while the bonus view is open; the callback given in InitBonus shows it
    /// again.
    /// </summary>
    public void OnClickBonus()
    {
        BonusView.Show(vo.troops_bonus);
        Bonus.gameObject.SetActive(false);
    }

    /// <summary>
    /// tag is the index of the tapped member in vo.rally_playerlist, and tapping the current member
    /// does nothing. Otherwise the selection flag moves, both lists reload and the title and power
    /// switch to that member; going from 0 to 2 clears isSelect on entry 0 and sets it on entry 2.
    /// </summary>
    public void OnClickRallyAvatar(int tag)
    {
        if (lastSelectIndex == tag) return;

        vo.rally_playerlist[lastSelectIndex].isSelect = false;
        vo.rally_playerlist[tag].isSelect = true;
        rallyListView.ReloadData();

        mapTabVOList = vo.getMapTabListByOtherTroops(tag);
        troopsListView.ReloadData();

        lblTitleName.text = vo.rally_playerlist[tag].name;
        lblTroopsPower.text = vo.other_troopsPower[tag].ToString();

        lastSelectIndex = tag;
    }

    /// <summary>
    /// Updates once right away, then cancels any earlier repeat before starting a new one, so
    /// calling SetData again leaves a single one-second tick instead of stacking them.
    /// </summary>
    void showProgressBar()
    {
        progressBar.gameObject.SetActive(true);
        updateProgress();//先手动刷新一次

        if (IsInvoking("updateProgress"))
        {
            CancelInvoke("updateProgress");
        }
        InvokeRepeating("updateProgress", 0f, 1.0f);



    }

    /// <summary>
    /// Runs each second until arrival. While time remains it shows the countdown and
    /// vo.arrive_progress; once none remains it fills the bar and stops repeating. The text is
    /// written only when the label is active, which requires the TIMEBEFOREATTACK level.
    /// </summary>
    void updateProgress()
    {
        if (vo.arrive_lefttime > 0)
        {
            if (lblProgress.gameObject.activeInHierarchy)
            {
                lblProgress.text = I18n.T("dialog.watchtower.arrivein") + ": " + Formatter.FormatTime(vo.arrive_lefttime, false);
            }
            progressBar.value = vo.arrive_progress;
        }
        else
        {
            if (lblProgress.gameObject.activeInHierarchy)
            {
                lblProgress.text = I18n.T("dialog.watchtower.havearrive");
            }
            progressBar.value = 1.0f;
            CancelInvoke("updateProgress");
        }

    }
   
}
