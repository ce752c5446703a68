// Stand-in for NGUI's panels and scrolling (UIPanel, UIScrollView, UIDragScrollView, SpringPanel, UICenterOnChild, UIRoot).
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public Vector2 clipOffset;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	[SerializeField] float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// The visible area in the panel's own space: centre x, y and size.
	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping == UIDrawCall.Clipping.None) return new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
		}
	}

	public Vector2 GetViewSize()
	{
		Vector4 c = finalClipRegion;
		return new Vector2(c.z, c.w);
	}

	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
	}

	// Nothing is drawn, so there are no draw calls to rebuild.
	public void Refresh() { }

	/// <summary>
	/// Only this panel's clip region is tested here. NGUI's UIPanel also walks up the hierarchy and
	/// tests the widget against each parent panel.
	/// </summary>
	public bool IsVisible(UIWidget w)
	{
		if (mAlpha < 0.001f || w == null || !w.enabled || !w.gameObject.activeInHierarchy || w.alpha < 0.001f) return false;
		if (clipping == UIDrawCall.Clipping.None) return true;
		Vector4 c = finalClipRegion;
		Vector3[] corners = w.localCorners;
		Vector3 a = transform.InverseTransformPoint(w.transform.TransformPoint(corners[0]));
		Vector3 b = transform.InverseTransformPoint(w.transform.TransformPoint(corners[2]));
		return Mathf.Max(a.x, b.x) >= c.x - c.z * 0.5f && Mathf.Min(a.x, b.x) <= c.x + c.z * 0.5f
			&& Mathf.Max(a.y, b.y) >= c.y - c.w * 0.5f && Mathf.Min(a.y, b.y) <= c.y + c.w * 0.5f;
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom, Horizontally = Horizontal, Vertically = Vertical }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
	public delegate void OnDragNotification();
	public delegate void OnMoving(Vector3 relative);

	public Movement movement = Movement.Horizontal;
	public bool disableDragIfFits;
	public bool customizeBounds;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	[HideInInspector] public UIProgressBar verticalScrollBar;
	[System.NonSerialized] public Vector3 currentMomentum;
	[System.NonSerialized] public OnDragNotification onDragStarted;
	[System.NonSerialized] public OnDragNotification onDragFinished;
	[System.NonSerialized] public OnMoving movingHandler;

	UIPanel mPanel;
	Bounds mBounds;
	bool mCalculatedBounds, mBoundsSet, mPressed, mDragStarted;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public bool isDragging { get { return mPressed && mDragStarted; } }

	// The content's extent in the panel's space: measured from the child widgets, or as set by the owner (kept until InvalidateBounds).
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds && !customizeBounds) { mCalculatedBounds = true; mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
			return mBounds;
		}
		set { mBounds = value; mCalculatedBounds = mBoundsSet = true; }
	}

	bool shouldMove
	{
		get
		{
			Vector4 c = panel.finalClipRegion;
			Vector3 s = bounds.size;
			return (movement != Movement.Vertical && s.x > c.z) || (movement != Movement.Horizontal && s.y > c.w);
		}
	}

	// As NGUI: a scroll view keeps to its panel's clip region, so an unclipped panel is constrained.
	void Awake() { if (panel != null && panel.clipping == UIDrawCall.Clipping.None) panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip; }

	public void InvalidateBounds() { mCalculatedBounds = mBoundsSet = false; }

	// Moves the content (the panel's transform) while its visible area stays in place.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		if (movingHandler != null) movingHandler(relative);
		UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		if (!customizeBounds && !mBoundsSet) mCalculatedBounds = false;
		currentMomentum = Vector3.zero;
		Vector3 d = Offset(true);
		if (d != Vector3.zero) MoveRelative(d);
	}

	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 d = Offset(false);
		if (d.sqrMagnitude < 0.1f) return false;
		currentMomentum = Vector3.zero;
		if (instant) MoveRelative(d);
		else SpringPanel.Begin(gameObject, transform.localPosition + d, 13f);
		return true;
	}

	// How far the content must move to fill the view (or, toStart, to show its top-left); nothing
	// while there is no content.
	Vector3 Offset(bool toStart)
	{
		Bounds b = bounds;
		if (b.size.x == 0f || b.size.y == 0f) return Vector3.zero;
		Vector4 c = panel.finalClipRegion;
		Vector2 soft = panel.clipping == UIDrawCall.Clipping.SoftClip ? panel.clipSoftness : Vector2.zero;
		float hx = c.z * 0.5f - soft.x, hy = c.w * 0.5f - soft.y;
		Vector3 d = Vector3.zero;
		if (movement != Movement.Vertical) d.x = Axis(b.min.x, b.max.x, c.x - hx, c.x + hx, toStart, true);
		if (movement != Movement.Horizontal) d.y = Axis(b.min.y, b.max.y, c.y - hy, c.y + hy, toStart, false);
		return d;
	}

	static float Axis(float bmin, float bmax, float amin, float amax, bool toStart, bool fromMin)
	{
		if (toStart || bmax - bmin <= amax - amin) return fromMin ? amin - bmin : amax - bmax;
		if (bmin > amin) return amin - bmin;
		if (bmax < amax) return amax - bmax;
		return 0f;
	}

	public void Press(bool pressed)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		if (pressed)
		{
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
			mPressed = true;
			mDragStarted = false;
			currentMomentum = Vector3.zero;
			if (!customizeBounds && !mBoundsSet) mCalculatedBounds = false;
			return;
		}
		mPressed = false;
		if (panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(false);
		if (mDragStarted)
		{
			mDragStarted = false;
			if (onDragFinished != null) onDragFinished();
		}
	}

	// Follows the current touch's movement along the allowed axes.
	public void Drag()
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || (disableDragIfFits && !shouldMove)) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		// The touch delta, in pixels, moves the content directly as local units, and nothing
		// applies currentMomentum after release. NGUI's scroll view projects the touch onto the
		// panel's plane and lets the content coast on with decaying momentum once the touch ends.
		Vector2 delta = UICamera.currentTouch != null ? UICamera.currentTouch.delta : Vector2.zero;
		Vector3 offset = new Vector3(movement == Movement.Vertical ? 0f : delta.x, movement == Movement.Horizontal ? 0f : delta.y, 0f);
		currentMomentum = offset;
		MoveRelative(offset);
	}

	/// <summary>
	/// Only a vertical scroll bar is driven here. NGUI's scroll view also drives a horizontal one.
	/// With WhenDragging, the bar's alpha is left untouched here, whereas NGUI shows the bars only
	/// while a drag is under way.
	/// </summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds && !customizeBounds && !mBoundsSet) mCalculatedBounds = false;
		if (verticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 c = panel.finalClipRegion;
		float range = b.size.y - c.w;
		verticalScrollBar.value = range > 0f ? (b.max.y - (c.y + c.w * 0.5f)) / range : 0f;
		if (showScrollBars == ShowCondition.OnlyIfNeeded && verticalScrollBar.foregroundWidget != null)
			verticalScrollBar.foregroundWidget.alpha = range > 0f ? 1f : 0f;
	}
}

/// <summary>
/// There is no OnScroll handler here, so mouse-wheel input never reaches the scroll view. NGUI's
/// UIDragScrollView passes the wheel delta on to its scroll view.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
	[HideInInspector] public UIScrollView scrollView;

	// As NGUI: the scroll view above is found when the component starts.
	void Start() { Find(); }

	UIScrollView Find()
	{
		if (scrollView == null && transform.parent != null) scrollView = transform.parent.GetComponentInParent<UIScrollView>();
		return scrollView;
	}

	void OnPress(bool pressed)
	{
		if (Find() != null && enabled && NGUITools.GetActive(gameObject)) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (Find() != null && enabled && NGUITools.GetActive(gameObject)) scrollView.Drag();
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	[System.NonSerialized] public OnFinished onFinished;

	// Eases the panel towards the target in game time; settles on it and then runs onFinished.
	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		bool done = (target - after).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.MoveRelative(after - before);
		else transform.localPosition = after;
		if (done && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	[System.NonSerialized] public OnCenterCallback onCenter;
	[System.NonSerialized] public System.Action onInit;
	UIScrollView mScrollView;
	bool mInit;

	void Start() { Recenter(); }

	void OnDragFinished() { if (enabled) Recenter(); }

	UIPanel Panel()
	{
		if (mScrollView == null)
		{
			mScrollView = GetComponentInParent<UIScrollView>();
			if (mScrollView != null) mScrollView.onDragFinished += OnDragFinished;
		}
		return mScrollView != null ? mScrollView.panel : null;
	}

	Vector3 PanelCenter(UIPanel p)
	{
		Vector4 c = p.finalClipRegion;
		return p.transform.TransformPoint(new Vector3(c.x, c.y, 0f));
	}

	// Centres on the active child nearest the middle of the view.
	public void Recenter()
	{
		UIPanel p = Panel();
		if (p == null) return;
		Vector3 center = PanelCenter(p);
		Transform best = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < min) { min = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIPanel p = Panel();
		if (p != null && target != null)
		{
			Transform pt = p.transform;
			Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(PanelCenter(p));
			if (mScrollView.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
			if (mScrollView.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
			offset.z = 0f;
			SpringPanel.Begin(p.gameObject, pt.localPosition - offset, springStrength);
		}
		if (onCenter != null) onCenter(target != null ? target.gameObject : null);
		if (!mInit && onInit != null) { mInit = true; onInit(); }
	}
}

/// <summary>
/// The body is empty here, so nothing scales the UI to fit the screen. NGUI's UIRoot adjusts the
/// scale of its hierarchy to the screen size.
/// </summary>
public class UIRoot : MonoBehaviour { }
