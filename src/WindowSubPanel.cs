using UnityEngine;

/// <summary>
/// Sits on a UIPanel inside a window's content and keeps the panel drawn above the window: its
/// depth is the window panel's depth plus the depth the panel was authored with.
/// </summary>
public class WindowSubPanel : MonoBehaviour
{
	public UIWindow window;
	private int relativeDepth = int.MinValue;

	public void Call(UIWindow window)
	{
		if (this.window == window) return;
		if (this.window != null) this.window.Remove(this);
		this.window = window;
		if (window != null) window.Add(this);
	}

	public void OnUpdate(int depth)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		if (relativeDepth == int.MinValue) relativeDepth = panel.depth;
		panel.depth = depth + relativeDepth;
	}

	void OnDestroy()
	{
		if (window != null) window.Remove(this);
	}
}
