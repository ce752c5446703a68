/*
 * Shows one slot of a task's reward grid and plays its jump animation. TaskItem calls initData
 * with the count, reward type, slot index and item id, which shows either a texture icon for items
 * or a sprite icon for resources and then rewinds the tweens. TaskItem starts the chain with
 * playAnimation on slot 0, and each slot's OnAnimationFinished reports its index upward so
 * TaskItem can play the next slot or close the reward panel. The tween references are fetched on
 * the first initData, so initData must run before playAnimation.
 */
using SELSAVIO;
using UnityEngine;

/// <summary>
/// The RewardItem setted in TaskItem.
/// </summary>
public class TaskRewardItem : MonoBehaviour
{
    public UITexture ico;                // items are textures

    public UILabel number;
    public UISprite icoRes;              // resources are sprites
    
    public GameObject icoBg;             // items background
    public GameObject icoResBg;          // resource icon background

    private TweenPosition tweenPosIco;   // icon's animation
    private TweenAlpha tweenAlphaIco;
    private TweenScale tweenScaleIco;

    private TweenPosition tweenPosIcoRes;     // resources animation
    private TweenAlpha tweenAlphaIcoRes;
    private TweenScale tweenScaleIcoRes;

    private TweenPosition tweenPosIcoNumber;  // number animation
    private TweenAlpha tweenAlphaIcoNumber;
    private TweenScale tweenScaleIcoNumber;

    private int index;       // index in grid

    /// <summary>
    /// Inits the data.
    /// </summary>
    /// <param name="number"></param>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <param name="id"></param>
	public void initData(int number, TaskRewardType type, int index, int id = 0)
	{
        // All nine tweens are looked up together, so a null first one means none have been fetched
        // yet.
        if (tweenPosIco == null)
        {
            tweenPosIco = ico.gameObject.GetComponent<TweenPosition>();
		    tweenAlphaIco = ico.gameObject.GetComponent<TweenAlpha>();
		    tweenScaleIco = ico.gameObject.GetComponent<TweenScale>();

            tweenPosIcoRes = icoRes.gameObject.GetComponent<TweenPosition>();
		    tweenAlphaIcoRes = icoRes.gameObject.GetComponent<TweenAlpha>();
		    tweenScaleIcoRes = icoRes.gameObject.GetComponent<TweenScale>();

            tweenPosIcoNumber = this.number.gameObject.GetComponent<TweenPosition>();
		    tweenAlphaIcoNumber = this.number.gameObject.GetComponent<TweenAlpha>();
		    tweenScaleIcoNumber = this.number.gameObject.GetComponent<TweenScale>();
        }

        // Kept so OnAnimationFinished can tell TaskItem which slot just finished.
        this.index = index;

        WelveLia.ItemVO itemVO = null;
        // ITEM and ALLIANCE_GIFT show the item's texture and its background. Every other type
        // shows a resource sprite named by TaskProxy, and the id is not used.
        switch (type)
        {
            case TaskRewardType.ITEM:
            case TaskRewardType.ALLIANCE_GIFT:
                itemVO = ItemProxy.Instance.getGdsItemVO(id);
                ico.gameObject.SetActive(true);
                icoBg.SetActive(true);
                ico.mainTexture = ItemProxy.Instance.loadIcoTexture(itemVO);
                
                icoRes.gameObject.SetActive(false);
                icoResBg.SetActive(false);
                break;

            default:
                ico.gameObject.SetActive(false);
                icoBg.SetActive(false);
                icoRes.gameObject.SetActive(true);
                icoResBg.SetActive(true);
                icoRes.spriteName = TaskProxy.Instance.getRewardIcoString(type);
                break;
        }
        // The count is shown with a leading plus sign and FormatWithComma formatting.
        this.number.text = string.Format("+{0}", number.FormatWithComma());
        
        // This must come after the icon choice, because resetAnimation only rewinds tweens on
        // active objects.
        resetAnimation();
    }

    /// <summary>
    /// Calls when animation has finished.
    /// </summary>
    public void OnAnimationFinished()
    {
        // TaskItem.taskItemAnimationFinished plays slot index + 1 if it exists and is active;
        // otherwise it closes the reward panel after 0.2 seconds.
        SendMessageUpwards("taskItemAnimationFinished", this.index);
    }

    /// <summary>
    /// Plays the animation.
    /// </summary>
    public void playAnimation()
    {
        // During the jump, each active part is raised to depth 20 so it draws above its
        // neighbours.
        if (ico.gameObject.activeSelf == true)
        {
            ico.depth = 20;
            tweenPosIco.PlayForward();
            tweenAlphaIco.PlayForward();
            tweenScaleIco.PlayForward();
        }

        if (icoRes.gameObject.activeSelf == true)
        {
            icoRes.depth = 20;
            tweenPosIcoRes.PlayForward();
            tweenAlphaIcoRes.PlayForward();
            tweenScaleIcoRes.PlayForward();
        }

        if (number.gameObject.activeSelf == true)
        {
            number.depth = 20;
            tweenPosIcoNumber.PlayForward();
            tweenAlphaIcoNumber.PlayForward();
            tweenScaleIcoNumber.PlayForward();
        }
    }

    /// <summary>
    /// Resets the animation.
    /// </summary>
    private void resetAnimation()
    {
        // Depth goes back to 7 and the tweens return to their start, so a reused slot can jump
        // again.
        if (ico.gameObject.activeSelf == true)
        {
            ico.depth = 7;
            tweenPosIco.ResetToBeginning();
            tweenAlphaIco.ResetToBeginning();
            tweenScaleIco.ResetToBeginning();
        }

        if (icoRes.gameObject.activeSelf == true)
        {
            icoRes.depth = 7;
            tweenPosIcoRes.ResetToBeginning();
            tweenAlphaIcoRes.ResetToBeginning();
            tweenScaleIcoRes.ResetToBeginning();
        }

        if (number.gameObject.activeSelf == true)
        {
            number.depth = 7;
            tweenPosIcoNumber.ResetToBeginning();
            tweenAlphaIcoNumber.ResetToBeginning();
            tweenScaleIcoNumber.ResetToBeginning();
        }
    }
}
