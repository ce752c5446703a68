/*
 * Level-up popup that slides in and out with a TweenPosition. show activates it, plays the tween
 * forward, destroys old reward clones and fills labels and new clones for level `to`; hide plays
 * the tween in reverse. OnTweenFinish handles the end of either direction. Entering starts the
 * flag motion, shows the mask and registers a floating window with the frame. Leaving destroys the
 * clones, deactivates the view, saves the level, asks upward for the next level-up check and
 * removes the window. Closing the window through the frame reaches clickClose, which plays the
 * collect effect on each item before hiding.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;

public class PlayerLevelupView : GKContent
{
    public const int PANEL_MAX = 4; //0 - 3

    public MeshRenderer flagRenderer;
    public UITexture icoTexture;
    public UILabel levelLabel;
    public UILabel levelStringLabel;
    public UILabel powerLabel;
    public UILabel skillPointLabel;
    public UILabel monsterSkillPointLabel;
    public UILabel powerValueLabel;
    public UILabel skillPointValueLabel;
    public UILabel monsterSkillPointValueLabel;
    public UILabel rewardTitleLabel;
    public PlayerLevelupItem itemPrefab;
    public UIPanel itemPanel;
    public UIPanel flagPanel;
    public UIPanel otherPanel;
    public DepthAdjust flagDepth;

    private UIPanel mainPanel;



    public LevelUpCollectEffect collectEffect;

    public GameObject mask;

    private TweenPosition tweenPos;
    private List<PlayerLevelupItem> items;

    /// <summary>
    /// Local x and y positions for one to four reward items, indexed by item position; every y is
    /// -442. Three items sit at x 78, 228 and 378 around the single-item x of 228, and four items
    /// are spaced 100 apart.
    /// </summary>
    private readonly int[][] ONE_ITEMS_POS = new int[][]{
        new int[] { 228, -442 },
    };

    private readonly int[][] TWO_ITEMS_POS = new int[][]{
        new int[] { 128, -442 }, new int[] { 328, -442 }
    };

    private readonly int[][] THREE_ITEMS_POS = new int[][]{
        new int[] { 78, -442 }, new int[] { 228, -442 }, new int[] { 378, -442,}
    };

    private readonly int[][] FOUR_ITEMS_POS = new int[][]{
        new int[] { 78, -442 }, new int[] { 178, -442, }, new int[] { 278, -442,}, new int[] { 378, -442}
    };

    /// <summary>
    /// Makes the static captions localize only on the first setDatas call.
    /// </summary>
    private bool isInitUI = false;

    private FloatingWindow gkwindow;

    /// <summary>
    /// Target level of this popup; OnTweenFinish and the mediator's OnRemove save it through
    /// PlayerProxy.
    /// </summary>
    public int to
    {
        get;
        set;
    }

    /// <summary>
    /// Added in Awake so the frame can treat the popup as a window; OnClose routes to clickClose,
    /// so a close from the frame still plays the collect effect and the exit tween.
    /// </summary>
    class FloatingWindow : GKWindow
    {
        public override void OnClose()
        {
            GetComponent<PlayerLevelupView>().clickClose();
        }

        public override int ContentCount
        {
            get
            {
                return 1;
            }
        }
    }

    public void Awake()
    {
        // The current local position becomes the tween start, so PlayReverse ends back here.
        tweenPos = GetComponent<TweenPosition>();
        tweenPos.from = transform.localPosition;
        // The prefab stays hidden as a template; setDatas activates each clone.
        itemPrefab.gameObject.SetActive(false);

        items = new List<PlayerLevelupItem>();

        mask.SetActive(false);

        mainPanel = GetComponent<UIPanel>();

        gkwindow = gameObject.AddComponent<FloatingWindow>();
        gkwindow.content = this;
        gkwindow.id = "player_levelup_window";
        gkwindow.panel = gkwindow.GetComponent<UIPanel>();
    }

    /// <summary>
    /// Runs every frame so the flag's render queue stays one below the item panel's starting queue,
    /// even when that panel's queue changes. For example, an item panel at 3000 gives the flag
    /// 2999.
    /// </summary>
    public void LateUpdate()
    {
        int renderQueue = itemPanel.startingRenderQueue - 1;
        if (flagDepth.renderQueue != renderQueue)
        {
            flagDepth.renderQueue = renderQueue;
        }
    }

    public void initData(int to)
    {
        this.to = to;
        setDatas(to);
    }

    /// <summary>
    /// Appends new reward clones to items without clearing it, so callers run clearData first, as
    /// show and the mediator's OnCreate do.
    /// </summary>
    public void setDatas(int to)
    {
        levelLabel.text = ExtraMethods.FormatWithComma(to);
        if (!isInitUI)
        {
            isInitUI = true;
            levelStringLabel.text = I18n.T("common.levelup") + "!!!";
            powerLabel.text = I18n.T("common.power");
            skillPointLabel.text = I18n.T("skill.points");
            monsterSkillPointLabel.text = I18n.T("monster.skill.points");
            rewardTitleLabel.text = I18n.T("common.reward");

        }
        // Power gain is the difference between consecutive levels. For example, if level 5 power
        // is 1200 and level 4 power is 1000, the label shows "+200".
        int powerValue = PlayerProxy.Instance.GetPowerByLevel(to) - PlayerProxy.Instance.GetPowerByLevel(to - 1);
        powerValueLabel.text ="+"+ ExtraMethods.FormatWithComma(powerValue);
        skillPointValueLabel.text = "+" + ExtraMethods.FormatWithComma(PlayerProxy.Instance.GetSkillPointByLevel(to));
        monsterSkillPointValueLabel.text = "+" + ExtraMethods.FormatWithComma(PlayerProxy.Instance.GetMonsterSkillPointByLevel(to));

        List<WelveLia.ItemVO> itemvos = PlayerProxy.Instance.GetRewardItemsByLevel(to);
        int length = itemvos.Count;
        int index = 0;
        foreach (WelveLia.ItemVO vo in itemvos)
        {
            PlayerLevelupItem item = Object.Instantiate(itemPrefab) as PlayerLevelupItem;
            // Each clone is placed under the prefab's parent, beside the template.
            item.transform.parent = itemPrefab.transform.parent;
            item.gameObject.SetActive(true);
            item.initUI();
            item.initData(vo);
            // Only counts of 1 to 4 have a layout table; any other count leaves the clone's
            // position unchanged.
            setItemPosition(item, index, length);
            items.Add(item);
            index++;
        }

        icoTexture.mainTexture = PlayerProxy.Instance.loadIcoTexture(PlayerProxy.Instance.Avatar);
    }

    public void OnTweenFinish()
    {
        //当TweenFinish时首先通过tweenPos.direction的状态判断移动及时成进来还是出去，
        //如果direction是-1就是出去否则就是进来
        if ((int)tweenPos.direction == -1)
        {
            //出去，先清数据，保证数据是及时的
            clearData();
            //先把坐标转的速度停下来，保持正面正对屏幕
            FlagFloat floatComponent = flagRenderer.gameObject.GetComponent<FlagFloat>();
            floatComponent.isStop = true;
            //执行完以上方法再消失界面

            gameObject.SetActive(false);

            //记录玩家即将升级到的级别
            PlayerProxy.Instance.savePlayerLevel(to);

            //检查是否下一级也出现
            SendMessageUpwards("levelupViewFinishCheck");
            // Removing the floating window here pairs with AddQuickWindow at the end of the entry
            // tween.
            MainGame.Instance.frame.RemoveQuickWindow(gkwindow.id);
        }
        else
        {
            //进来，坐标转的速度应启动
            FlagFloat floatComponent = flagRenderer.gameObject.GetComponent<FlagFloat>();
            floatComponent.isStop = false;
            mask.SetActive(true);
            SendMessageUpwards("hideResQuickGetMask");
            MainGame.Instance.frame.AddQuickWindow(gkwindow);
        }
    }

    /// <summary>
    /// Plays the collect effect on every reward clone while they still exist; they are destroyed
    /// later, in OnTweenFinish, once the exit tween ends.
    /// </summary>
    public void clickClose()
    {
        foreach (var item in items)
        {
            collectEffect.collectionItems(item);
        }
        hide();
    }

    public void setFlagRenderQueue()
    {
        if (gameObject.activeSelf)
        {
            // Applied only while the view is active.
            flagRenderer.material.renderQueue = flagPanel.startingRenderQueue ;
        }
    }

    /// <summary>
    /// Lowers the main, flag, item and other panels by one each, so their order relative to each
    /// other stays the same.
    /// </summary>
    public void subPanelDepth()
    {
        mainPanel.depth--;
        flagPanel.depth--;
        itemPanel.depth--;
        otherPanel.depth--;
    }

    public void show(int to)
    {
        gameObject.SetActive(true);
        if (tweenPos != null)
        {
            // The tween is played before the data is filled; clones are built right after it
            // starts.
            tweenPos.PlayForward();
        }
        clearData();
        initData(to);
    }

    /// <summary>
    /// Only starts the exit; OnTweenFinish does the cleanup when the reverse tween ends.
    /// </summary>
    public void  hide()
    {
        tweenPos.PlayReverse();
        mask.SetActive(false);
        SendMessageUpwards("showResQuickGetMask");
    }

    public bool isShow()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// items is created in Awake, so a call made before Awake finds it null and does nothing.
    /// </summary>
    public void clearData()
    {
        if (items != null)
        {
            foreach (var item in items)
            {
                Destroy(item.gameObject);
            }
            items.Clear();
        }
    }

    private void setItemPosition(PlayerLevelupItem item, int i, int length)
    {
        if (length == 1)
        {
            Vector3 localPos = item.transform.localPosition;
            localPos.x = ONE_ITEMS_POS[i][0];
            localPos.y = ONE_ITEMS_POS[i][1];
            item.transform.localPosition = localPos;
        }
        else if (length == 2)
        {
            Vector3 localPos = item.transform.localPosition;
            localPos.x = TWO_ITEMS_POS[i][0];
            localPos.y = TWO_ITEMS_POS[i][1];
            item.transform.localPosition = localPos;
        }
        else if (length == 3)
        {
            Vector3 localPos = item.transform.localPosition;
            localPos.x = THREE_ITEMS_POS[i][0];
            localPos.y = THREE_ITEMS_POS[i][1];
            item.transform.localPosition = localPos;
        }
        else if (length == 4)
        {
            Vector3 localPos = item.transform.localPosition;
            localPos.x = FOUR_ITEMS_POS[i][0];
            localPos.y = FOUR_ITEMS_POS[i][1];
            item.transform.localPosition = localPos;
        }
    }
}
