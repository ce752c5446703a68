/*
 * Shows or hides edge shadow sprites on a scrolling list, depending on whether the content runs
 * past the visible clip region. In Awake, when the parent has no GKListView, it finds a
 * UIScrollView under the parent. It copies that view's local position, records the panel's
 * starting clip offset as a zero point, and subscribes UpdateShadow to the view's movingHandler.
 * On each move, UpdateShadow turns the clip offset into visible edges measured from that zero
 * point. It asks the owner-supplied delegates where the outermost items lie and switches the
 * shadows on or off. The delegates for the scroll direction must be set before the view first
 * moves, because they are invoked directly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GKListViewShadow : MonoBehaviour
{
    /// <summary>
    /// Supplied by the list owner; returns one coordinate or size of an edge item, in the same
    /// content space as the computed visible edges.
    /// </summary>
    public delegate float GetItemPos();

    /// <summary>
    /// SCALE lights the shadow on the side where content is hidden; SIMPLE uses the same two tests
    /// but crosses them, so each sprite lights when the opposite side overflows.
    /// </summary>
    public enum ShadowType{
        SCALE=1,
        SIMPLE=2
    }

    public UISprite topshadow;
    public UISprite bottomshadow;
    public UISprite leftshadow;
    public UISprite rightshadow;

    /// <summary>
    /// Read only when the scroll view moves horizontally.
    /// </summary>
    public GetItemPos GetLeftItemX;
    public GetItemPos GetRightItemX;
    public GetItemPos GetRightItemWidth;

    /// <summary>
    /// Read for any movement other than Horizontal.
    /// </summary>
    public GetItemPos GetTopItemY;
    public GetItemPos GetBottomItemY;
    public GetItemPos GetBottomItemHeight;

    /// <summary>
    /// Set only in Awake; if no scroll view with a panel is found, UpdateShadow is never subscribed
    /// and stays unused.
    /// </summary>
    UIScrollView dragPanel;
    public ShadowType type = ShadowType.SCALE;
    /// <summary>
    /// NaN until Awake captures the panel's clip offset; UpdateShadow subtracts these so the edges
    /// start at zero before any scrolling.
    /// </summary>
    float listZeroOffsetX = float.NaN;
    float listZeroOffsetY = float.NaN;

    public void Awake()
    {
        // Setup is skipped entirely when the parent carries a GKListView.
        if (this.transform.parent != null)
        {
            GKListView listview = this.transform.parent.GetComponent<GKListView>();
            if (listview == null)
            {
                dragPanel = this.transform.parent.GetComponentInChildren<UIScrollView>();
                if (dragPanel != null && dragPanel.panel != null)
                {
                    // Aligns the shadow root with the scroll view so the shadow sprites sit on its
                    // edges.
                    this.transform.localPosition = dragPanel.transform.localPosition;
                    listZeroOffsetX = dragPanel.panel.clipOffset.x;
                    listZeroOffsetY = dragPanel.panel.clipOffset.y;
                    dragPanel.movingHandler += UpdateShadow;
                }                
            }
        }        
    }

    public void Start()
    {
    }

    /// <summary>
    /// Touches all four sprites without checks, so every one must be assigned before calling.
    /// </summary>
    public void HideAll()
    {
        leftshadow.gameObject.SetActive(false);
        rightshadow.gameObject.SetActive(false);
        topshadow.gameObject.SetActive(false);
        bottomshadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// left and right are the visible window's edges along x. Example: left 100 and leftItemX 50
    /// means the first item starts before the window, so the left shadow shows; rightItemX 700 plus
    /// width 150 gives 850, which is past right 800, so the right shadow shows too.
    /// </summary>
    public void UpdateHorizontalShadow(float left,float right,float leftItemX,float rightItemX,float rightItemWidth)
    {
        if (type == ShadowType.SCALE)
        {
            if (leftshadow != null)
            {
                if (leftItemX < left)
                {
                    leftshadow.gameObject.SetActive(true);
                }
                else
                {
                    leftshadow.gameObject.SetActive(false);
                }
            }

            if (rightshadow != null)
            {
                if (rightItemX + rightItemWidth > right)
                {
                    rightshadow.gameObject.SetActive(true);
                }
                else
                {
                    rightshadow.gameObject.SetActive(false);
                }
            }
        }
        else if (type == ShadowType.SIMPLE)
        {
            // Crossed tests: the left sprite follows overflow on the right, and the right sprite
            // follows overflow on the left.
            if (leftshadow != null)
            {
                if (rightItemX + rightItemWidth > right)
                {
                    leftshadow.gameObject.SetActive(true);
                }
                else
                {
                    leftshadow.gameObject.SetActive(false);
                }
            }
            
            if (rightshadow != null)
            {
                if (leftItemX < left)
                {
                    rightshadow.gameObject.SetActive(true);
                }
                else
                {
                    rightshadow.gameObject.SetActive(false);
                }
            }
        }
        
    }

    /// <summary>
    /// y falls going down, so -top is the window's upper edge. Example: top 30 and topItemY 0 gives
    /// 0 &gt; -30, so the top shadow shows; bottom -430 with a bottom item at -500 of height 60
    /// gives -560 &lt; -430, so the bottom shadow shows.
    /// </summary>
    public void UpdateVerticallyShadow(float top,float  bottom,float topItemY,float bottomItemY,float bottomItemHeight)
    {
        if (type == ShadowType.SCALE)
        {
            if (topshadow != null)
            {
                if (topItemY > -top)
                {
                    topshadow.gameObject.SetActive(true);
                }
                else
                {
                    topshadow.gameObject.SetActive(false);
                }
            }

            if (bottomshadow != null)
            {
                if (bottomItemY - bottomItemHeight < bottom)
                {
                    bottomshadow.gameObject.SetActive(true);
                }
                else
                {
                    bottomshadow.gameObject.SetActive(false);
                }
            }
        }
        else if (type == ShadowType.SIMPLE)
        {
            // Crossed as in the horizontal SIMPLE case.
            if (topshadow != null)
            {
                if (bottomItemY - bottomItemHeight < bottom)
                {
                    topshadow.gameObject.SetActive(true);
                }
                else
                {
                    topshadow.gameObject.SetActive(false);
                }
            }
            
            if (bottomshadow != null)
            {
                if (topItemY > -top)
                {
                    bottomshadow.gameObject.SetActive(true);
                }
                else
                {
                    bottomshadow.gameObject.SetActive(false);
                }
            }
        }
        
    }

    /// <summary>
    /// Parameterless form, so it can be added to movingHandler or called by hand; the private
    /// overload ignores its argument.
    /// </summary>
    public void UpdateShadow()
    {
        UpdateShadow(Vector3.zero);
    }

    void UpdateShadow(Vector3 pos)
    {
        // Any movement other than Horizontal, including Unrestricted, takes the vertical branch.
        if (dragPanel.movement==UIScrollView.Movement.Horizontal)
        {
            // Example: zero offset 0, current clip offset x 120 and clip width 600 give left 120
            // and right 720.
            float left = dragPanel.panel.clipOffset.x - listZeroOffsetX;
            float right = left + dragPanel.panel.baseClipRegion.z;
            float leftItemX = GetLeftItemX();
            float rightItemX = GetRightItemX();
            float rightItemWidth = GetRightItemWidth();
            UpdateHorizontalShadow(left,right,leftItemX,rightItemX,rightItemWidth);
        }
        else
        {

            // The sign is reversed so that top grows as the list scrolls down. Example: zero
            // offset 0, clip offset y -150 and clip height 400 give top 150 and bottom -550.
            float top =listZeroOffsetY - dragPanel.panel.clipOffset.y ;
            float bottom = -top- dragPanel.panel.baseClipRegion.w;
            float topItemY = GetTopItemY();
            float bottomItemY = GetBottomItemY();
            float bottomItemHeight = GetBottomItemHeight();
            UpdateVerticallyShadow (top, bottom, topItemY, bottomItemY, bottomItemHeight);
        }
    }
}
