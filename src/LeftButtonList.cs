/*
 * Drives a column of HUD buttons on the left of the screen. It forwards quest, quest-label,
 * alliance and mail clicks to Action handlers that other code assigns, and shows the recommended
 * task's title with a flip animation. It also toggles dot indicators for completed tasks and for
 * items. Awake must run with transQuest set, because it caches the child transforms and components
 * that setQuest, refreshQuestPoint, OnQuestTweenFinished and updateItemPoint use later. A title
 * change takes two steps: setQuest stores the new text and starts the rotation forward, and
 * OnQuestTweenFinished writes the text and plays the rotation back. A repeating invoke animates
 * the buff button's fill while any buff exists.
 */
using System.Collections;
using System;
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;

public class LeftButtonList : ButtonLayout
{
    public Action OnQuestHandler, OnQuestLabelHandler, OnAllianceHandler,OnMailHandler;
    public UILabel lblQuest, lblItem, lblAlliance, lblMail;
    public Animator animatorQuest;
    public Animator animatorBuilding;
    public Animator animatorBuff;
    public Transform transQuest;
    Transform transQuestTitle;
    UILabel lblQuestTitle;
    Transform transQuestPoint;
    string questTitleStr = null;
    TweenRotation tweenRotationQuestTitle;
    UISprite leftIcon;
    UIPlayTween playTweenQuestEffect;
    public GameObject buffButtonEffect;

    public TaskVO currentRecommendTask
    {
        get;
        set;
    }
    
    /// <summary>
    /// The three animators stay off until playChromeChainAni turns them on. The children are found
    /// by the names "title", "lblQuest", "point", "icon", "effect" and "tipico", so renaming them
    /// in the prefab breaks the lookups.
    /// </summary>
    public void Awake()
    {
        animatorQuest.enabled = false;
        animatorBuilding.enabled = false;
        animatorBuff.enabled = false;
        if (transQuest != null)
        {
            transQuestTitle = transQuest.FindChild("title");
            lblQuestTitle = transQuestTitle.FindChild("lblQuest").GetComponent<UILabel>();
            transQuestPoint = transQuest.FindChild("point");
            tweenRotationQuestTitle = transQuestTitle.GetComponent<TweenRotation>();
            leftIcon = transQuest.FindChild("icon").GetComponent<UISprite>();
            playTweenQuestEffect = transQuest.FindChild("effect").GetComponent<UIPlayTween>();
            // The item dot starts hidden, and only updateItemPoint turns it on.
            itemPoint = lblItem.transform.parent.FindChild("tipico");
            itemPoint.gameObject.SetActive(false);
            lblTaskTips.text = I18n.T("common.tips");
            lblQuest.text = I18n.T("common.mission");
        }
    }

    /// <summary>
    /// Each click method invokes its handler only when one is assigned, so a click with no handler
    /// does nothing.
    /// </summary>
    public void OnQuest()
    {
        if (OnQuestHandler != null)
        {
            OnQuestHandler.Invoke();
        }
    }

    public void OnQuestLabel()
    {
        if (OnQuestLabelHandler != null)
        {
            OnQuestLabelHandler.Invoke();
        }
    }

    public void OnAlliance()
    {
        if (OnAllianceHandler != null)
        {
            OnAllianceHandler.Invoke();
        }
    }

    public void OnMail()
    {
        if (OnMailHandler != null)
        {
            OnMailHandler.Invoke();
        }
    }

    public void OnTower()
    {

    }

    public void OnResBound()
    {

    }

    /// <summary>
    /// When there is no recommended task, the title is hidden and currentRecommendTask keeps its
    /// last value. The label text is not set here: the flip plays only when the new description
    /// differs from the shown text, and OnQuestTweenFinished writes it.
    /// </summary>
    public void setQuest(bool justCompleteFte = false)
    {
        TaskVO tvo = TaskProxy.Instance.getPlayerRecommendedTask();
        if (tvo != null)
        {
            currentRecommendTask = tvo;
            transQuestTitle.gameObject.SetActive(true);
            // The normal colour is reapplied each time, so any colour change made elsewhere is
            // undone when a task is shown.
            lblQuestTitle.color = TASK_TEXT_COLOR_NORMAL;
            questTitleStr = TaskProxy.Instance.getTaskDesc(tvo);
            if (questTitleStr != lblQuestTitle.text)
            {
                tweenRotationQuestTitle.PlayForward();
                if (justCompleteFte)
                {
                    leftIcon.transform.scaleFrom(0.3f, new UnityEngine.Vector3(3, 3, 1));
                }
                // The effect plays only when a previous title was showing, so the first title to
                // appear does not trigger it.
                if (!String.IsNullOrEmpty(lblQuestTitle.text))
                {
                    playTweenQuestEffect.Play(true);
                }
            }
        }
        else
        {
            transQuestTitle.gameObject.SetActive(false);
        }
        // The dot is refreshed whether or not a recommended task exists.
        refreshQuestPoint();
    }

    public void setAllianceQuest()
    {
        refreshQuestPoint();
    }

    /// <summary>
    /// Only the end of the forward half acts: the text swaps while the label is turned away, and
    /// then the tween plays back. The end of the reverse half does nothing, so the flip does not
    /// loop.
    /// </summary>
    public void OnQuestTweenFinished()
    {
        if (tweenRotationQuestTitle.direction == AnimationOrTween.Direction.Forward)
        {
            lblQuestTitle.text = questTitleStr;
            tweenRotationQuestTitle.PlayReverse();
        }
    }

    public void playChromeChainAni()
    {
        StartCoroutine(playerChainAnimation());
    }

    /// <summary>
    /// The animators run for 8 seconds and then stop. Each call starts its own coroutine.
    /// </summary>
    IEnumerator playerChainAnimation()
    {
        animatorQuest.enabled = true;
        animatorBuilding.enabled = true;
        animatorBuff.enabled = true;
        yield return new UnityEngine.WaitForSeconds(8f);
        animatorQuest.enabled = false;
        animatorBuilding.enabled = false;
        animatorBuff.enabled = false;
    }

    /// <summary>
    /// The dot shows when any personal task is completed. Alliance tasks are checked only when no
    /// personal task is.
    /// </summary>
    void refreshQuestPoint()
    {
        TaskVO myTVO = TaskProxy.Instance.getPlayerTasks().Find(t => { return t.isTaskCompleted(); });
        transQuestPoint.gameObject.SetActive(myTVO != null);

        if (!transQuestPoint.gameObject.activeSelf)
        {
            AllianceTaskVO myAVO = TaskProxy.Instance.getPlayerAllianceTasks().Find(t => { return t.isTaskCompleted(); });
            transQuestPoint.gameObject.SetActive(myAVO != null);
        }
    }
    Transform itemPoint;
    public UILabel lblTaskTips;
    public void updateItemPoint()
    {
        itemPoint.gameObject.SetActive(ItemProxy.Instance.isShowItemPoint());       
    }

    /// <summary>
    /// This is the current fill value, kept between 0 and 1 by Clamp01.
    /// </summary>
    private float buffButtonEffectTime = 0f;
    readonly UnityEngine.Color TASK_TEXT_COLOR_NORMAL = new UnityEngine.Color(1f, ((float)243) / 255, ((float)222) / 255, 1f);
    private bool isIncrease = false;
    /// <summary>
    /// The IsInvoking check stops a second repeat from being stacked. The 0.033 s interval gives
    /// about 30 ticks per second.
    /// </summary>
    public void UpdateBuffButtonEffect()
    {
        buffButtonEffect.SetActive(BuffProxy.Instance.isBuffExist());

        if (buffButtonEffect.activeSelf)
        {
            if (!IsInvoking("PlayBuffButtonEffect"))
            {
                InvokeRepeating("PlayBuffButtonEffect", 0f, 0.033f);
            }
        }
        else if (IsInvoking("PlayBuffButtonEffect"))
        {
            CancelInvoke("PlayBuffButtonEffect");
        }
    }

    /// <summary>
    /// Each tick applies the current fill and then steps it by 0.01, so one sweep takes about 100
    /// ticks, roughly 3.3 s. Clamp01 returns exactly 0 or 1 at the ends, so the equality tests
    /// catch both ends. There the direction and the sprite's invert flag flip. On the first tick
    /// from 0 while decreasing, the value clamps to 0, the direction turns to increasing, and the
    /// sprite inverts.
    /// </summary>
    private void PlayBuffButtonEffect()
    {
        UISprite sprite = buffButtonEffect.GetComponent<UISprite>();
        sprite.fillAmount = buffButtonEffectTime;
        buffButtonEffectTime = UnityEngine.Mathf.Clamp01(buffButtonEffectTime + (isIncrease ? 0.01f : -0.01f));

        if (buffButtonEffectTime == 1f || buffButtonEffectTime == 0f)
        {
            isIncrease = !isIncrease;
            sprite.invert = !sprite.invert;
        }
    }


    /// <summary>
    /// This stops the repeating fill so it does not keep running after the object is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        CancelInvoke("PlayBuffButtonEffect");
    }
}
