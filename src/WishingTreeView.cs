/*
 * Wishing tree content. It slides the window in once, then asks its mediator for data through
 * events, and renders the free-wish count, the level, an experience bar animated by iTween and the
 * resource items. A wish click raises OnWish and stores the expected amount and resource type;
 * UpdateWishTree, run when the server's update arrives, shows them as floating text. lasttime_exp
 * and last_level hold the previous state, so the bar animates from the old value and a level
 * change triggers the bounce and toast.
 */
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using System;
using WelveLia;

/// <summary>
/// 愿望树的界面内容。
/// </summary>
[ContentID("wishing_tree_content")]
[RegisterAttribute(typeof(WishingTreeViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WishingTreeView : GKContent
{
    /// <summary>
    /// 经验进度条。
    /// </summary>
    public UISlider slider;

    /// <summary>
    /// 经验进度条Label。
    /// </summary>
    public UILabel lblProgress;

    /// <summary>
    /// 许愿次数
    /// </summary>
    public UILabel lblFreeTimes;

    /// <summary>
    /// 等级
    /// </summary>
    public UILabel lblLevel;

    /// <summary>
    /// 许愿树的数据
    /// </summary>
    private WelveLia.WishingTreeVO wishVO;

    
    /// <summary>
    /// 获取获取可许愿item的列表
    /// </summary>
    public WishingTreeItem[] itemList;

    /// <summary>
    /// Experience value the bar last showed. tweenUpdate keeps it current, so the next animation
    /// starts where the previous one stopped, even if it was interrupted.
    /// </summary>
    private int lasttime_exp;
    /// <summary>
    /// Level before the latest wish, set by InitData and ClickWish. UpdateWishTree compares the new
    /// level with it to decide on the upgrade bounce and toast.
    /// </summary>
    private int last_level;

    /// <summary>
    /// Raised toward WishingTreeViewMediator, which subscribes in OnRegister; each raise is skipped
    /// when no handler is attached.
    /// </summary>
    public event Action OnClickDetail;
    public event Action OnRequestData;
    public event Action OnInitData;
    public event Action<int, int, NetIndicatorVO> OnWish;
    public event Action OnCloseNotifaction;

    /// <summary>
    /// 缩放效果
    /// </summary>
    public TweenScale scale;

    /// <summary>
    /// 免费提示语句的Label
    /// </summary>
    public UILabel lblFreeTimeText;

    /// <summary>
    /// 用于添加菊花的Icon。
    /// </summary>
    public GameObject indicator;

    /// <summary>
    /// 预设的飘字图片。
    /// </summary>
    public WishingTreeTextEffect textEffectPrefab;

    /// <summary>
    /// 临时的飘字，用于监测是否销毁掉
    /// </summary>
    WishingTreeTextEffect textEffectTemp;

    /// <summary>
    /// 记录当前获得的数目
    /// </summary>
    private int cur_obtainValue;

    /// <summary>
    /// 记录当前召唤的类型
    /// </summary>
    public ResourceConstants cur_type;

    /// <summary>
    /// 资源生成的路径
    /// </summary>
    public GameObject[] arrEffect;

    /// <summary>
    /// Becomes true when the first slide-in ends. After that, HandleAnimation raises OnInitData at
    /// once without moving the window.
    /// </summary>
    private bool isAnimation;

    /// <summary>
    /// 初始化愿望树。
    /// </summary>
    public void InitData (WelveLia.WishingTreeVO vo)
    {

        this.wishVO = vo;

        //点击这里而出现的窗口是固定的窗口，并不可以关闭
        this.window.head.closeButton.gameObject.SetActive(false);

        lblFreeTimes.text = vo.total_free_count.ToString();
        lblLevel.text = I18n.T("common.lv") + wishVO.wish_level.ToString();
        lblFreeTimeText.text = I18n.T("wishingtree.ui.dally.free");

        // On the first call lasttime_exp is still 0, so the bar fills from 0 to wish_exp; the
        // current value is recorded only afterwards.
        updateProgress();

        refreshItem();

        lasttime_exp = wishVO.wish_exp;
        last_level = wishVO.wish_level;

    }

    /// <summary>
    /// 更新愿望树。
    /// </summary>
    /// <param name="vo"></param>
    public void UpdateWishTree (WelveLia.WishingTreeVO vo)
    {
     
        this.wishVO = vo;
        lblFreeTimes.text = vo.total_free_count.ToString();
        lblLevel.text = I18n.T("common.lv") + wishVO.wish_level.ToString();

        //title上下跳动
        if (vo.wish_level != last_level)
        {
           
            // Rewinding first lets the scale tween replay even when an earlier upgrade already
            // played it.
            scale.ResetToBeginning();
            scale.PlayForward();
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.wishtree.upgrade"), "common_tanhao");

        }

        // Shows cur_obtainValue, stored by RequeshWish when the wish was sent, with the server's
        // reward_rate as the multiplier.
        PlayerTextEffect();

        updateProgress();

        refreshItem();
    }

    /// <summary>
    /// 飘字效果，显示获取的奖励数量以及倍数。
    /// </summary>
    private void PlayerTextEffect()
    {
        // Disposes an unfinished floating text, so only one is on screen when results arrive in
        // quick succession.
        if (null != textEffectTemp)
        {
            textEffectTemp.Dispose();
        }
        //显示文字
        textEffectTemp = GameObject.Instantiate(textEffectPrefab) as WishingTreeTextEffect;
        textEffectTemp.transform.parent = gameObject.transform;
        textEffectTemp.transform.Reset();
        textEffectTemp.Play(cur_obtainValue,wishVO.reward_rate);
    }

    /// <summary>
    /// 更新进度条
    /// </summary>
    private void updateProgress ()
    {
        // From level 30 up, the bar is pinned full with the max-level text and no tween runs.
        if (wishVO.wish_level >= 30)
        {
            lblProgress.text = I18n.T("common.maxlevel");
            lblProgress.color = NGUIText.ParseColor("9d1e00");
            slider.value = 1;
        }
        else
        {
            // Stopping the named tween first keeps two animations from writing the bar at once.
            // The new tween runs from lasttime_exp to wish_exp over 0.5 s and calls tweenUpdate on
            // each step; for example, 200 to 500 with a total of 1000 moves the slider from 0.2 to
            // 0.5.
            iTween.StopByName(gameObject, "wishtree_progress");
            iTween.ValueTo(gameObject, iTween.Hash("name", "wishtree_progress", "from", lasttime_exp, "to", wishVO.wish_exp, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "tweenUpdate", "onupdatetarget", gameObject, "oncomplete", "tweenFinished"));
        }
        
    }

	/// <summary>
	/// Tweens the update.
    /// 通过iTween 动画 来滚动 onupdate
	/// </summary>
	/// <param name="value">Value.</param>
    public void tweenUpdate(int value)
    {
        // Stored on every step, so an interrupted animation resumes from the value on screen.
        lasttime_exp = value;
        lblProgress.text = String.Format("{0}/{1}", value.FormatWithComma(), wishVO.total_exp.FormatWithComma());
        // Multiplying by 1.0f makes the division floating point: 250 of 1000 gives 0.25 rather
        // than the integer result 0.
        slider.value = value * 1.0f / wishVO.total_exp;
    }

    private void tweenFinished()
    {
        lasttime_exp = wishVO.wish_exp;
    }


    public void tweenScaleFinished()
    { 
    
    }

    /// <summary>
    /// 更新可许愿item。
    /// </summary>
    private void refreshItem ()
    {

        foreach (var item in itemList)
        {
            //找到对应的item
            var resVO = wishVO.resource_list.Find(delegate (WelveLia.WishingTreeResourceVO vo)
            {
                // Items are matched by casting wishTag to int. An item with no matching entry
                // keeps its previous display.
                return vo.type == (int) item.wishTag;
            });

            if (resVO != null)
            {
                item.updateUI(resVO, wishVO.total_free_count == 0 ? true : false);
            }
        }

        
    }
	

	public void HandleAnimation()
	{
		if(!isAnimation)
		{
			// The window starts at (900, -50) and slides to (200, -20) over 0.5 s; data is
			// requested only once it arrives.
			window.gameObject.transform.localPosition = new Vector3(900, -50, 0);
            var config = new GoTweenConfig();
            config.localPosition(new Vector3(200, -20, 0));
            config.setIterations(1);
            config.setEaseType(GoEaseType.CubicOut);
            config.onComplete(delegate ( AbstractGoTween tween ) {
                isAnimation = true;
                if (OnInitData != null)
                {
                    OnInitData();
                }
            } );
            Go.to(window.transform, 0.5f, config);
			
		}
        else
        {
            if (OnInitData != null)
            {
                OnInitData();
            }
        }
        
	}

    public void OnCloseWin()
    {
        // Notifies the mediator first, then slides the window to x 1200 over 0.5 s and closes it
        // only when that tween completes.
        if (OnCloseNotifaction != null)
        {
            OnCloseNotifaction();
        }
        var config = new GoTweenConfig();
        config.localPosition(new Vector3(1200, -20, 0));
        config.setIterations(1);
        config.setEaseType(GoEaseType.CubicOut);
        config.onComplete(delegate ( AbstractGoTween tween ) {
            window.CloseWindow();
        } );
        Go.to(window.transform, 0.5f, config);
    }
	/// <summary>
	/// Clicks the detail.
	/// </summary>
    public void ClickDetail()
    {
        if (OnClickDetail != null)
            OnClickDetail();
    }

	/// <summary>
	/// Clicks the wish.
	/// </summary>
    public void ClickWish( int[] arr )
    {
        // Records the level before the wish, so the later UpdateWishTree can detect an upgrade.
        last_level = wishVO.wish_level;
        // arr holds the type, the cost, the expected amount and the resource type, in that order.
        // With no free wishes left and the first-pay tutorial flag not yet set, a confirmation
        // showing the cost arr[1] comes first. Accepting sets the flag, so later paid wishes skip
        // the alert; cancelling sends nothing.
        if (wishVO.total_free_count <= 0 && !WishingTreeProxy.Instance.IsFirstPayTutorial())
        {
            string alertMsg = string.Format(I18n.T("city.wishing.warn"), arr[1]);
            GKAlert.Show(alertMsg, I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE, 6, I18n.T("common.ok"), delegate {
                WishingTreeProxy.Instance.SetFirstPayTutorial();
                RequeshWish(arr);
            }, null, I18n.T("common.cancel"));
        }
        else
        {
            RequeshWish(arr);
        }
    }

    private void RequeshWish(int[] arr)
    { 
        // mutexArray takes itemList[0] through itemList[4], so itemList must hold at least five
        // items or this throws IndexOutOfRangeException.
        if (OnWish != null)
            OnWish(arr[0], arr[1], new NetIndicatorVO() { trigger = indicator.gameObject, 
                                                          POS = INDICATOR_POS.CUSTOM,
                                                          Mask = true,
                                                          mutexArray = new GameObject[] { itemList[0].gameObject, 
                                                                                          itemList[1].gameObject,
                                                                                          itemList[2].gameObject,
                                                                                          itemList[3].gameObject,
                                                                                          itemList[4].gameObject,
                                                          },
            });

        //记录此时的获得资源数目和倍数
        cur_obtainValue = arr[2];
        // Stored here and read later by PlayerTextEffect and by the mediator's collection effect,
        // once the update_wishing_tree notification arrives.
        cur_type = (ResourceConstants)arr[3];
    }

    /// <summary>
    /// 当前资源的显示。
    /// </summary>
    public void UpdateAttr()
    {
        foreach (var item in itemList)
        {
            // Each item shows only when CityProxy reports its resource as displayed. Awake and the
            // mediator's castle handler both rerun this.
            item.gameObject.SetActive(CityProxy.Instance.IsResDisplay(item.wishTag));
        }
    }

    void Awake()
    {
        UpdateAttr();
    }
}
