/*
 * Routes NGUI drag events on a list item either to the item's swipe menu or to the enclosing
 * scroll view. OnPress resets the accumulated drag and sets the starting mode: Table when the item
 * has no swipe menu, otherwise None. The first drag in None mode then fixes Swipe or Table for the
 * rest of the gesture.
 */
using UnityEngine;

public class GKDraggableListItem : UIDragScrollView
{
	public enum Mode
	{
		None = 0,
		Swipe = 1,
		Table = 2
	}

	public ViewListItem item;

	public GKDraggableListItem.Mode currentMode;

	public bool isDouble;

	public float angleThreshold = 70f;

	private Vector2 totalDelta = Vector2.zero;

	public void OnPress(bool isPressed)
	{
		if (scrollView && NGUITools.GetActive(this))
		{
			scrollView.Press(isPressed);
			if (UseSwipeMenu)
			{
				currentMode = GKDraggableListItem.Mode.None;
			}
			else
			{
				currentMode = GKDraggableListItem.Mode.Table;
			}
			totalDelta = Vector2.zero;
		}
	}

	public void OnDrag(Vector2 delta)
	{
		totalDelta += delta;
		switch (currentMode)
		{
		case GKDraggableListItem.Mode.None:
		{
			float angle = this.Angle(totalDelta);
			// The angle is measured from vertical. A delta of (10, 2) gives about 79 degrees,
			// which is over the default of 70, so it counts as a swipe unless isDouble inverts the
			// test.
			bool isSwipe = (!isDouble) ? (angle > angleThreshold) : (angle <= angleThreshold);
			if (isSwipe)
			{
				currentMode = GKDraggableListItem.Mode.Swipe;
				DragSwipMenu(delta);
			}
			else
			{
				currentMode = GKDraggableListItem.Mode.Table;
				DragTable();
			}
			break;
		}
		case GKDraggableListItem.Mode.Swipe:
			DragSwipMenu(delta);
			break;
		case GKDraggableListItem.Mode.Table:
			DragTable();
			break;
		}
	}

	private float Angle(Vector2 delta)
	{
		// Converts radians to degrees; taking absolute values keeps the result between 0 and 90.
		return 57.29578f * Mathf.Atan2(Mathf.Abs(delta.x), Mathf.Abs(delta.y));
	}

	public virtual void DragTable()
	{
		scrollView.Drag();
	}

	public virtual void DragSwipMenu(Vector2 delta)
	{
		if (item != null)
		{
			item.DragSwipMenu(delta);
		}
	}

	public bool UseSwipeMenu
	{
		get
		{
			if (item != null)
			{
				return item.UseSwipeMenu;
			}
			return false;
		}
	}
}
