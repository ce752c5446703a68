// Stand-in for NGUI's helpers (NGUITools, NGUIMath, RealTime), its camera's static touch state (UICamera) and HUDText.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	// A new child of parent (a copy of prefab when one is given), at the parent's origin and on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent, null);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	// The UI camera, then any camera, that draws the given layer.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
		{
			Camera c = uc.GetComponent<Camera>();
			if (c != null && (c.cullingMask & mask) != 0) return c;
		}
		foreach (Camera c in Object.FindObjectsOfType<Camera>())
			if ((c.cullingMask & mask) != 0) return c;
		return null;
	}
}

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		int i = (int)pv;
		return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
	}

	// Bounds of the active widgets under content, in relativeTo's space (zero size when there are none).
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		if (content != null && relativeTo != null)
			foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
			{
				if (!w.enabled) continue;
				foreach (Vector3 c in w.localCorners)
				{
					Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(c));
					if (!any) { min = max = p; any = true; }
					else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
				}
			}
		Bounds b = new Bounds(min, Vector3.zero);
		b.SetMinMax(min, max);
		return b;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	// The same in world space.
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Bounds b = new Bounds(trans.position, Vector3.zero);
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.localCorners)
			{
				Vector3 p = w.transform.TransformPoint(c);
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

// The host sets these statics while it delivers a touch; NGUI's own event system is not here.
public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public class MouseOrTouch
	{
		public Vector2 delta;
		public GameObject pressed;
	}

	public static List<UICamera> list = new List<UICamera>();
	public static UICamera current;
	public static Camera currentCamera;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;
	public static RaycastHit lastHit;
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition;
	public static MouseOrTouch currentTouch;

	public bool useMouse = true;
	public bool useTouch = true;

	public static Camera mainCamera { get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; } }

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// Whether a UI object is under the touch: the host reports it as hoveredObject.
	public static bool Raycast(Vector3 inPos) { return hoveredObject != null; }

	public static bool IsPressed(GameObject go) { return go != null && currentTouch != null && currentTouch.pressed == go; }
}

// Floating text: each entry is a child label that stays for its time and then goes away.
public class HUDText : MonoBehaviour
{
	public int fontSize = 20;

	public void Add(object obj, Color c, float stayDuration)
	{
		if (obj == null) return;
		foreach (Transform t in transform) t.localPosition += new Vector3(0f, fontSize, 0f);
		UILabel label = NGUITools.AddChild<UILabel>(gameObject);
		label.fontSize = fontSize;
		label.color = c;
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.text = obj.ToString();
		Destroy(label.gameObject, stayDuration + 1f);
	}
}
