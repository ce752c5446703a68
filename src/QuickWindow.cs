/*
 * Hosts one content panel, loaded by id, inside a small window that registers with the main frame
 * while it is open. Show resolves the prefab path, adds the content, sizes the window from the
 * content's ReportLayout, fixes depth, plays the tweens and turns on the mask and background
 * collider. OnClose undoes these steps unless allowClose is false. The isShowUI flag ignores a
 * second Show until the window closes. The overload with a callback sets allowClose and
 * hideCallBack after the base Show, so they apply to the next close.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

[Register(typeof(QuickWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))]
/// <summary>
/// 小窗口,无关闭按钮
/// </summary>
public class QuickWindow : GKWindow 
{
    /// <summary>
    /// Set in init, so it points to whichever window ran Awake last.
    /// </summary>
    [HideInInspector]
    public static QuickWindow instance;

    public GameObject mask;
    public BoxCollider bgcollider;
    public UITexture left;
    public UISprite right;
    public TweenPosition leftTween;
    public TweenPosition rightTween;
    private GKContent subContent;
    private bool allowClose = true;

    public virtual void Awake()
    {
        mask.SetActive(false);
        bgcollider.enabled = false;
        init();
    }

    protected virtual void init()
    {
        instance = this;

        leftTween.enabled = rightTween.enabled = false;
        this.id = "quick_window";
    }

    protected virtual void showTween(bool forward)
    {
        leftTween.Play(forward);
        rightTween.Play(forward);
    }

    private System.Action hideCallBack;

    public void Show(string contentId, object data, System.Action hideCallBack, bool allowClose = true)
    {
        Show(contentId, data);
        // These assignments run even when the base Show returned early because the window was
        // already open, so they replace the current close callback.
        this.allowClose = allowClose;
        this.hideCallBack = hideCallBack;
    }

    private bool isShowUI = false;

    public override void Show(string contentId, object data)
    {
        // Guards against stacking a second content while one is shown.
        if (isShowUI)
        {
            return;
        }
        isShowUI = true;
        MainGame.Instance.frame.AddQuickWindow(this);
        string path = PrefabManager.Instance.GetContentPath(contentId);
        GKContent quickContent = this.content.Add(path) as GKContent;
        // A failed add or a non-GKContent result rolls back the flag and the frame registration,
        // so the window can be shown again.
        if (quickContent != null)
        {
            quickContent.window = this;
            quickContent.Show(data, false);
            this.subContent = quickContent;
        }
        else
        {
            isShowUI = false;
            MainGame.Instance.frame.RemoveQuickWindow(id);
            return;
        }
        var layout = quickContent.GetComponent<ReportLayout>();
        this.content.SetSize(layout.width, layout.height);

        UpdateWindowDepth(subContent.gameObject, this);
        showTween(true);

        mask.SetActive(true);
        bgcollider.enabled = true;
    }

    public void forceHide()
    {
        // Clears the allowClose lock so OnClose runs even for a window opened with allowClose
        // false.
        allowClose = true;
        OnClose();
    }

    public override void Hide()
    {
        this.OnClose();
    }

    public override void OnClose()
    {
        // While locked, Hide and OnClose both do nothing; forceHide is the only way to close.
        if (!allowClose)
        {
            return;
        }

        isShowUI = false;
        showTween(false);
        if (subContent != null)
        {
            content.Remove(subContent);
        }

        mask.SetActive(false);
        bgcollider.enabled = false;

        if (hideCallBack != null)
        {
            hideCallBack();
            // Cleared after it runs so each callback fires at most once.
            hideCallBack = null;
        }
        MainGame.Instance.frame.RemoveQuickWindow(id);
    }

    public override int ContentCount
    {
        // Always reports one content, matching the single subContent slot.
        get { return 1; }
    }

    public bool IsShowUI
    {
        get { return isShowUI; }
    }
}
