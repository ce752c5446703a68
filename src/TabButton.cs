/*
 * Sizes and lays out a toggle-style tab made of a background sprite, an active sprite, a title
 * label, a box collider and an optional badge. Setting Width resizes both sprites, re-centers the
 * label and collider, and scales the sprites' children by the width ratio. It then moves the badge
 * to follow the new width. In overlay mode the label and collider use the strip between BLANK_LEFT
 * and BLANK_RIGHT, with a fixed height of OVERLAY_HEIGHT. Width and Height fall back to the
 * background sprite's size while their fields are 0. isOverlay and isHorizontal should be set
 * before Width is first read or set, because the setter reads them.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
	/// <summary>
	/// Left inset of the overlay strip; OverlayWidth subtracts it and BLANK_RIGHT from the sprite
	/// width.
	/// </summary>
	public
		
	const int BLANK_LEFT = 28;
	
	public const int BLANK_RIGHT = 40;
	
	/// <summary>
	/// Subtracted from Height by OverlayHeight.
	/// </summary>
	public const int BLANK_V = 6;
	
	public const int OVERLAY_HEIGHT = 64;
	public UISprite checkSprite;
	public UILabel lblTitle;
	public UIToggle toggle;
	public GameObject ext;
	/// <summary>
	/// 0 means unset; the getter then adopts the sprite width.
	/// </summary>
	private int width;
	
	private int height;

    public bool isOverlay { get; set; }

    public bool isHorizontal { get; set; }

	// 宽度
	public virtual int Width
	{
		get
		{
			// Assigning through the setter runs a full layout at the sprite's own width, a ratio
			// of 1, so no children are scaled; if the sprite width is 0 the field stays 0.
			if (width==0)
			{
				Width = checkSprite.width;
			}
			return width;
		}
		set
		{
			if(width!=value){
                // Previous width, or the sprite's width when unset, used later for the scaling
                // ratio.
                int w0 = width == 0 ? checkSprite.width : width;
                width = value;
                // Set before the center and collider are computed, since both read
                // checkSprite.width.
                checkSprite.width = value;
                toggle.activeSprite.width = value;
				
				int h0 = isOverlay ? OVERLAY_HEIGHT : Height;
                Vector3 center;
                // Puts the label half a height below the active sprite's y; for example h0 64 and
                // sprite y 0 give -32.
                float pos_y = -(h0 >> 1) + toggle.activeSprite.transform.localPosition.y;
				if (isOverlay)
				{
                    // Example: sprite width 200 gives overlay width 200 - 28 - 40 = 132, so the
                    // center x is 28 + 66 = 94.
                    center = new Vector3(BLANK_LEFT + (OverlayWidth() >> 1), pos_y);
				}
				else
				{
                    // Example: sprite width 200 gives center x 100.
                    center = new Vector3(checkSprite.width >> 1, pos_y);
				}

                if (!isHorizontal)
                {
                    center.y -= 4;// 文字稍偏下一点
                }
                
                lblTitle.transform.localPosition = center;
				
                var collider = GetComponent<BoxCollider>();
                if (isOverlay)
                {
                    collider.size = new Vector3(OverlayWidth(), h0);
                }
                else{
                    collider.size = new Vector3(checkSprite.width, h0);
                }
				// The collider shares the label's center.
				collider.center = center;
				
                float ratio = (float)value / w0;
                // Example: w0 160 to 200 gives ratio 1.25, so a child sprite 80 wide becomes 100
                // and a plain child's x scale 1 becomes 1.25; ratios within 0.1% of 1 skip this.
                if (ratio < 0.999f || ratio > 1.001f)
                {
                    int _count = checkSprite.transform.childCount;
                    for (int i = 0; i < _count; i++)
                    {
                        Transform trans = checkSprite.transform.GetChild(i);
                        UISprite uisprite = trans.GetComponent<UISprite>();
                        if (uisprite != null)
                        {
                            // Convert.ToInt32 rounds to the nearest integer, with ties going to
                            // the even one.
                            uisprite.width = System.Convert.ToInt32(uisprite.width * ratio);
                        }
                        else
                        {
                            Vector3 tv = trans.localScale;
                            tv.x = tv.x * ratio;
                            trans.localScale = tv;
                        }
                    }

                    _count = toggle.activeSprite.transform.childCount;
                    for (int i = 0; i < _count; i++)
                    {
                        Transform trans = toggle.activeSprite.transform.GetChild(i);
                        UISprite uisprite = trans.GetComponent<UISprite>();
                        if (uisprite != null)
                        {
                            uisprite.width = System.Convert.ToInt32(uisprite.width * ratio);
                        }
                        else
                        {
                            Vector3 tv = trans.localScale;
                            tv.x = tv.x * ratio;
                            trans.localScale = tv;
                        }
                    }
                }

                if (ext != null)
                {
                    // Keeps the badge 12 units in from the new right edge and 12 down.
                    ext.transform.localPosition = new Vector3(width - 12, -12);
                }
            }
        }
	}
	// 高度
	public virtual int Height
	{
		get
		{
			// In overlay mode an unset height is always OVERLAY_HEIGHT, not the sprite's height.
			if (height==0)
			{
                if (isOverlay)
                {
                    height = OVERLAY_HEIGHT;
                }
                else
                {
				    height = checkSprite.height;
                }
            }
			return height;
		}
		set
		{
			// Only stores the value; it does not re-run the layout that Width performs.
			if(height!=value){
				height = value;
			}
		}
	}
	
	/// <summary>
	/// Background at depth, active sprite 2 above, label 3 above; depth 10 gives 10, 12, 13.
	/// </summary>
	public void setDepth(int depth){
		checkSprite.depth = depth;
		toggle.activeSprite.depth = depth + 2;
		lblTitle.depth = toggle.activeSprite.depth + 1;
	}
	
	/// <summary>
	/// Both sprites share the depth, with the label one above.
	/// </summary>
	public void setDepth1(int activeDepth){
		checkSprite.depth = activeDepth;
		toggle.activeSprite.depth = activeDepth;
	
		lblTitle.depth = activeDepth + 1;
	}
	
	/// <summary>
	/// Background one below the active sprite, label one above it.
	/// </summary>
	public void setDepth2(int activeDepth){
		checkSprite.depth = activeDepth - 1;
		toggle.activeSprite.depth = activeDepth;
		lblTitle.depth = activeDepth + 1;
	}
	public bool value{
		get{
            return toggle.value;
        }
		set{
			toggle.value=value;
		}
	}
	
	/// <summary>
	/// Shows the badge with the count when positive, otherwise hides it; ext needs a UILabel among
	/// its children.
	/// </summary>
	public void SetFlag(int number)
	{
		if(ext!=null){
			if(number>0)
			{
				ext.gameObject.SetActive(true);
                ext.GetComponentInChildren<UILabel>().text = number.ToString();
			}else
			{
				ext.gameObject.SetActive(false);
			}
		}
    }

    public int OverlayWidth()
    {
        return checkSprite.width - BLANK_LEFT - BLANK_RIGHT;
    }

    /// <summary>
    /// In overlay mode with the default height this gives 64 - 6 = 58.
    /// </summary>
    public int OverlayHeight()
    {
        return Height - BLANK_V;
    }
}
