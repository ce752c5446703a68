/*
 * Runs a horizontal carousel. Items are laid out in a UIGrid child, and the selected index seq is
 * centred by sliding the grid. Every frame, Update has each CoverItem rescale by its offset from
 * centre. Press, drag and click events move the grid and pick a new seq. SetPosition then snaps or
 * tweens the grid to that index, and OnTweenComplete tells the selection and unselection handlers
 * which item is selected. CoverTableStateHandler receives false when user input begins and true
 * when movement ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CoverTable : MonoBehaviour
{
	public delegate void OnSelectDelegate(CoverItem coverItem);

	public delegate void OnTweenCallBack();

	public delegate void CoverTableState(bool isStateAble);

	public CoverItem ItemTemplate;

	public int seq = 5;

	public float cellWidth = 90f;

	public float cellHeight = 150f;

	public float downScale = 0.4f;

	public int offset;

	private UIGrid uigrid;

	private int cellTotal = 6;

	private Transform mTrans;

	/// <summary>
	/// The grid's rest position, where index 0 is centred. Index n sits n × cellWidth to the left
	/// of it.
	/// </summary>
	private Vector3 mLocalPosition;

	private Vector3 mDragStartPosition;

	private Vector3 mDragPosition;

	private Vector3 mStartPosition;

	private bool mIsDragging;

	public List<CoverItem> covers;

	public CoverTable.OnSelectDelegate OnSelectHandler;

	public CoverTable.OnSelectDelegate OnUnSelectHandler;

	public CoverTable.OnTweenCallBack OnTweenStartHandler;

	public CoverTable.OnTweenCallBack OnTweenUpdateHandler;

	public CoverTable.CoverTableState CoverTableStateHandler;

	/// <summary>
	/// If there is no grid, creates one at x = offset, y = -256. That position is then kept as the
	/// rest position.
	/// </summary>
	private void Awake()
	{
		if (this.uigrid == null)
		{
			GameObject gameObject = new GameObject();
			gameObject.transform.parent = base.transform;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			this.uigrid = gameObject.AddComponent<UIGrid>();
			this.uigrid.cellWidth = this.cellWidth;
			this.uigrid.cellHeight = this.cellHeight;
			this.uigrid.arrangement = UIGrid.Arrangement.Horizontal;
			Vector3 localPosition = this.uigrid.transform.localPosition;
			localPosition.x = this.offset;
			localPosition.y = -256f;
			localPosition.z = 0f;
			this.uigrid.transform.localPosition = localPosition;
			this.uigrid.name = "UIGrid";
		}
		this.mTrans = this.uigrid.transform;
		this.mLocalPosition = this.mTrans.localPosition;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.covers != null && this.covers.Count > 0)
		{
			foreach (CoverItem current in this.covers)
			{
				if (current != null)
				{
					current.UpdatePosition(this.mTrans, this.cellWidth, this.downScale, this.offset);
				}
			}
		}
	}

	/// <summary>
	/// Destroys the old item objects, makes one item per data entry from ItemTemplate, and snaps to
	/// startIndex with no tween. Empty or null input leaves the current items in place.
	/// </summary>
	public void LoadData(List<object> datas, int startIndex)
	{
		if (datas == null || datas.Count == 0)
		{
			return;
		}
		for (int i = 0; i < this.uigrid.transform.childCount; i++)
		{
			UnityEngine.Object.DestroyObject(this.uigrid.transform.GetChild(i).gameObject);
		}
		this.covers = new List<CoverItem>();
		int count = datas.Count;
		for (int j = 0; j < count; j++)
		{
			this.covers.Add(UnityEngine.Object.Instantiate<CoverItem>(this.ItemTemplate));
			this.covers[j].gameObject.SetActive(true);
			this.covers[j].index = j;
			this.covers[j].transform.parent = this.mTrans;
			this.covers[j].transform.localScale = new Vector3(1f, 1f, 1f);
			this.covers[j].transform.localPosition = Vector3.zero;
			this.covers[j].UpdateData(datas[j]);
		}
		this.uigrid.repositionNow = true;
		this.cellTotal = count;
		this.seq = startIndex;
		this.SetPosition(false);
	}

	/// <summary>
	/// Refreshes only the items that already exist, up to the shorter of the two counts. It never
	/// adds or removes items.
	/// </summary>
	public void UpdateData(List<object> datas)
	{
		if (datas == null || datas.Count == 0 || this.covers == null)
		{
			return;
		}
		int count = this.covers.Count;
		int count2 = datas.Count;
		for (int i = 0; i < count; i++)
		{
			if (i < count2)
			{
				this.covers[i].UpdateData(datas[i]);
			}
		}
	}

	public void SelectIndex(int index, bool isMotion = false)
	{
		this.seq = index;
		this.SetPosition(isMotion);
	}

	private void OnTweenStart()
	{
		if (this.OnTweenStartHandler != null)
		{
			this.OnTweenStartHandler();
		}
	}

	private void OnTweenUpdate()
	{
		if (this.OnTweenUpdateHandler != null)
		{
			this.OnTweenUpdateHandler();
		}
	}

	/// <summary>
	/// Out-of-range indices are ignored. With cellWidth 90 and seq 2, the grid's target x is rest x
	/// - 180. The tween calls back by method name on this object and passes the selected item to
	/// OnTweenComplete.
	/// </summary>
	private void SetPosition(bool isMotion)
	{
		if (this.seq < 0 || this.seq >= this.covers.Count)
		{
			return;
		}
		Vector3 b = this.mLocalPosition;
		b -= new Vector3(this.seq * this.cellWidth, 0f, 0f);
		if (isMotion)
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("x", b.x);
			hashtable.Add("islocal", true);
			hashtable.Add("time", 0.5);
			hashtable.Add("easetype", iTween.EaseType.linear);
			hashtable.Add("onstart", "OnTweenStart");
			hashtable.Add("onstarttarget", base.gameObject);
			hashtable.Add("onupdate", "OnTweenUpdate");
			hashtable.Add("onupdatetarget", base.gameObject);
			hashtable.Add("oncomplete", "OnTweenComplete");
			hashtable.Add("oncompletetarget", base.gameObject);
			hashtable.Add("oncompleteparams", this.covers[this.seq]);
			iTween.MoveTo(this.uigrid.gameObject, hashtable);
		}
		else
		{
			this.mTrans.localPosition = b;
			this.OnTweenComplete(this.covers[this.seq]);
		}
	}

	private void OnTweenComplete(CoverItem coverItem)
	{
		if (this.CoverTableStateHandler != null)
		{
			this.CoverTableStateHandler(true);
		}
		for (int i = 0; i < this.covers.Count; i++)
		{
			if (i == this.seq)
			{
				if (this.OnSelectHandler != null)
				{
					this.OnSelectHandler(this.covers[i]);
				}
			}
			else if (this.OnUnSelectHandler != null)
			{
				this.OnUnSelectHandler(this.covers[i]);
			}
		}
	}

	/// <summary>
	/// Records the pointer and grid positions at press time, which OnDrag uses. The collider is
	/// enabled only while the pointer is up. Releasing the pointer drops the grid onto the nearest
	/// slot.
	/// </summary>
	public void OnPress(bool isPressed)
	{
		if (this.CoverTableStateHandler != null)
		{
			this.CoverTableStateHandler(false);
		}
		this.mIsDragging = false;
		Collider component = base.GetComponent<Collider>();
		if (component != null)
		{
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
			float distance = 0f;
			this.mDragStartPosition = ray.GetPoint(distance);
			this.mStartPosition = this.mTrans.position;
			component.enabled = !isPressed;
		}
		if (!isPressed)
		{
			this.Drop();
		}
	}

	public void OnDrag(Vector2 delta)
	{
		if (this.CoverTableStateHandler != null)
		{
			this.CoverTableStateHandler(false);
		}
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		float distance = 0f;
		Vector3 point = ray.GetPoint(distance);
		// Only touch IDs -1 and 0 move the carousel.
		if (UICamera.currentTouchID != -1 && UICamera.currentTouchID != 0)
		{
			return;
		}
		// The first drag event only records its point. Later events move the grid by the pointer's
		// travel since the press, and only on x.
		if (!this.mIsDragging)
		{
			this.mIsDragging = true;
			this.mDragPosition = point;
		}
		else
		{
			Vector3 b = this.mDragStartPosition - point;
			Vector3 position = this.mStartPosition - b;
			Vector3 position2 = new Vector3(position.x, this.mTrans.position.y, this.mTrans.position.z);
			this.mTrans.position = position2;
		}
	}

	/// <summary>
	/// Needs at least two items, because the world spacing between items 0 and 1 converts the click
	/// offset into an index. A click 2.4 spacings right of the grid origin selects index 2. The
	/// index is not clamped here, so an out-of-range result leaves the carousel as it is.
	/// </summary>
	public void OnClick()
	{
		if (this.covers.Count < 2)
		{
			return;
		}
		if (this.CoverTableStateHandler != null)
		{
			this.CoverTableStateHandler(false);
		}
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		float distance = 0f;
		Vector3 point = ray.GetPoint(distance);
		if (UICamera.currentTouchID != -1 && UICamera.currentTouchID != 0)
		{
			return;
		}
		Vector3 position = point - this.mTrans.position;
		float num = Vector3.Distance(Vector3.zero, this.covers[1].transform.position - this.covers[0].transform.position);
		distance = position.x / num;
		this.seq = Mathf.RoundToInt(distance);
		this.SetPosition(true);
	}

	public void Drop()
	{
		if ((this.mDragPosition - this.mDragStartPosition).x > 0f)
		{
			this.SetSequence(true);
		}
		else
		{
			this.SetSequence(false);
		}
		this.SetPosition(true);
	}

	/// <summary>
	/// Picks the slot nearest the grid's current offset, clamped to 0 through cellTotal - 1. With
	/// rest x 0, current x -200 and cellWidth 90, that is round(2.22) = 2.
	/// </summary>
	private void SetSequence(bool isRight)
	{
		Vector3 vector = this.mLocalPosition - this.mTrans.localPosition;
		float num = Mathf.Round(vector.x / this.cellWidth);
		this.seq = (int)num;
		if (this.seq >= this.cellTotal)
		{
			this.seq = this.cellTotal - 1;
		}
		if (this.seq <= 0)
		{
			this.seq = 0;
		}
	}
}
