using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the "waiting for the server" indicators by key: a command id (GKNet hides it when that
/// command's reply arrives) or a name the caller hides itself. While a key is shown, the buttons
/// in its mutexArray, and its trigger when it sits on a button and takes touches, are disabled;
/// hiding the key enables them again unless another shown key still holds them. Showing a key
/// again replaces its earlier indicator; showing with no VO shows nothing.
/// </summary>
public class NetIndicatorManager
{
	private static NetIndicatorManager instance;

	private readonly Dictionary<string, List<UIButton>> shown = new Dictionary<string, List<UIButton>>();
	private readonly Dictionary<UIButton, int> holds = new Dictionary<UIButton, int>();

	public static NetIndicatorManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new NetIndicatorManager();
			}
			return instance;
		}
	}

	public void ShowIndicator(object key, NetIndicatorVO vo)
	{
		if (key == null || vo == null)
		{
			return;
		}
		HideIndicator(key);
		List<GameObject> locked = new List<GameObject>();
		if (vo.mutexArray != null)
		{
			locked.AddRange(vo.mutexArray);
		}
		if (vo.isCollider && vo.POS == INDICATOR_POS.BUTTON)
		{
			locked.Add(vo.trigger);
		}
		List<UIButton> buttons = new List<UIButton>();
		foreach (GameObject go in locked)
		{
			UIButton button = go != null ? go.GetComponent<UIButton>() : null;
			if (button == null || buttons.Contains(button))
			{
				continue;
			}
			if (holds.ContainsKey(button))
			{
				holds[button]++;
			}
			else if (button.isEnabled)
			{
				button.isEnabled = false;
				holds[button] = 1;
			}
			else
			{
				continue;
			}
			buttons.Add(button);
		}
		shown[key.ToString()] = buttons;
	}

	public void HideIndicator(object key)
	{
		List<UIButton> buttons;
		if (key == null || !shown.TryGetValue(key.ToString(), out buttons))
		{
			return;
		}
		shown.Remove(key.ToString());
		foreach (UIButton button in buttons)
		{
			if (--holds[button] == 0)
			{
				holds.Remove(button);
				if (button != null)
				{
					button.isEnabled = true;
				}
			}
		}
	}

	public void Clear()
	{
		foreach (string key in shown.Keys.ToList())
		{
			HideIndicator(key);
		}
	}
}
