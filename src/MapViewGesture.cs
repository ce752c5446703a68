using UnityEngine;

/// <summary>
/// Turns touches (or the mouse) on the world map into the map layer's gestures: a drag moves the
/// map, a pinch zooms it and a short tap selects the tile under it. Presses that start on the UI
/// are left to the UI.
/// </summary>
public class MapViewGesture
{
	private const float TAP_SLOP = 10f;

	private readonly HexLayer layer;
	private bool down;
	private bool moved;
	private bool pinching;
	private Vector2 pressPos;
	private Vector2 lastPos;
	private float lastDistance;

	public MapViewGesture(HexLayer layer)
	{
		this.layer = layer;
	}

	public void Update()
	{
		Touch[] touches = Input.touches;
		if (touches.Length >= 2)
		{
			Pinch(touches[0].position, touches[1].position);
			return;
		}
		pinching = false;
		bool pressed = touches.Length == 1 || Input.GetMouseButton(0);
		Vector2 pos = touches.Length == 1 ? touches[0].position : (Vector2)Input.mousePosition;
		if (pressed && !down)
		{
			if (UICamera.Raycast(pos)) return;
			down = true;
			moved = false;
			pressPos = lastPos = pos;
		}
		else if (pressed)
		{
			if (!moved && (pos - pressPos).magnitude > TAP_SLOP)
			{
				moved = true;
				layer.OnMoveBegin();
			}
			if (moved && pos != lastPos)
			{
				layer.Move(pos, lastPos);
				lastPos = pos;
			}
		}
		else if (down)
		{
			down = false;
			if (moved)
				layer.OnMoveEnd();
			else
				layer.Hit(pressPos);
		}
	}

	private void Pinch(Vector2 a, Vector2 b)
	{
		if (down)
		{
			down = false;
			if (moved) layer.OnMoveEnd();
		}
		float distance = Vector2.Distance(a, b);
		// Fingers moving apart zoom in: the camera size shrinks by the same ratio.
		if (pinching && distance > 0f && lastDistance > 0f) layer.Scale(lastDistance / distance);
		pinching = true;
		lastDistance = distance;
	}
}
