// Stand-in for NGUI's controls (buttons, listeners, toggles, bars, inputs, popup lists, grids): they keep their values and run their handlers.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	[HideInInspector] public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;
	[SerializeField] State mState = State.Normal;
	Color mDefaultColor;
	bool mInitDone;

	protected UIWidget targetWidget { get { GameObject go = tweenTarget != null ? tweenTarget : gameObject; return go.GetComponent<UIWidget>(); } }

	// The colour the target widget has in the normal state (read from the widget the first time).
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; if (mState == State.Normal) SetState(State.Normal); }
	}

	public State state { get { return mState; } set { SetState(value); } }

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget w = targetWidget;
		mDefaultColor = w != null ? w.color : Color.white;
	}

	public virtual void SetState(State s)
	{
		Init();
		mState = s;
		UIWidget w = targetWidget;
		if (w != null) w.color = s == State.Hover ? hover : s == State.Pressed ? pressed : s == State.Disabled ? disabledColor : mDefaultColor;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] string mNormalSprite;
	bool mDisabled;

	// False while the button is switched off, has its collider off, or was set disabled.
	public bool isEnabled
	{
		get
		{
			if (!enabled || mDisabled) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			mDisabled = !value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = targetWidget as UISprite;
			if (sp != null && state == State.Normal) sp.spriteName = value;
		}
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIButtonOffset : MonoBehaviour
{
	public Vector3 pressed = new Vector3(2f, -2f, 0f);
	public bool mStarted;
	Vector3 mPos;

	// Shifts the object while pressed; mStarted false makes it take its resting place again.
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; mPos = transform.localPosition; }
		transform.localPosition = isPressed ? mPos + pressed : mPos;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l == null) l = go.AddComponent<UIEventListener>();
		return l;
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();

	public int group;
	public UIWidget activeSprite;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;
	bool mStarted;

	// Before Start a value is only recorded; afterwards a change runs onChange, and switching one
	// on switches the others of its group off (a group member cannot be switched off directly).
	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (!mStarted) { mIsActive = value; Show(); }
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		bool v = mIsActive;
		mIsActive = !v;
		Set(v);
	}

	void OnClick() { if (enabled) value = !value; }

	void Show() { if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f; }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (group != 0 && state)
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
		Show();
		EventDelegate.Execute(onChange);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	// 0..1; a filled foreground sprite shows it as its fill amount.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIBasicSprite s = foregroundWidget as UIBasicSprite;
			if (s != null && s.type == UIBasicSprite.Type.Filled) s.fillAmount = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	string mDefaultText;
	bool mInitDone;

	// Shown by the label while the value is empty; taken from the label's text when not set.
	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set { Init(); mDefaultText = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			Init();
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mValue == v) return;
			mValue = v;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	// What pressing Enter does.
	public void Submit() { EventDelegate.Execute(onSubmit); }

	void Start() { Init(); UpdateLabel(); }

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		if (mDefaultText == null) mDefaultText = label != null ? label.text : "";
	}

	void UpdateLabel() { if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue; }
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	// The selected item's text; a change runs onChange.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			EventDelegate.Execute(onChange);
		}
	}

	public object data
	{
		get { int i = items.IndexOf(mSelectedItem); return i >= 0 && i < itemData.Count ? itemData[i] : null; }
	}

	public void Clear() { items.Clear(); itemData.Clear(); }

	public void AddItem(string text) { AddItem(text, null); }

	// The first item added to a list with nothing selected becomes the selection.
	public void AddItem(string text, object data)
	{
		items.Add(text);
		itemData.Add(data);
		if (string.IsNullOrEmpty(mSelectedItem)) value = text;
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool repositionNow;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		return list;
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		Layout(list);
		return true;
	}

	void Start() { Reposition(); }

	void Update() { if (repositionNow) Reposition(); }

	public void Reposition()
	{
		repositionNow = false;
		Layout(GetChildList());
	}

	// Cells fill a line of maxPerLine (0: one line) along the arrangement, then the next line;
	// the whole block is then shifted so the pivot point sits at the grid's origin.
	void Layout(List<Transform> list)
	{
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float cols = arrangement == Arrangement.Horizontal ? maxX : maxY, rows = arrangement == Arrangement.Horizontal ? maxY : maxX;
		float fx = Mathf.Lerp(0f, cols * cellWidth, po.x), fy = Mathf.Lerp(-rows * cellHeight, 0f, po.y);
		foreach (Transform t in list)
		{
			Vector3 p = t.localPosition;
			t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
		}
	}
}
