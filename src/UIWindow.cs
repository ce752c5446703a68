using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a window root and keeps the sub panels linked to it, so their depths follow the window.
/// </summary>
public class UIWindow : MonoBehaviour
{
	public List<WindowSubPanel> subPanels = new List<WindowSubPanel>();

	public void Add(WindowSubPanel panel)
	{
		if (!subPanels.Contains(panel)) subPanels.Add(panel);
	}

	public void Remove(WindowSubPanel panel)
	{
		subPanels.Remove(panel);
	}
}
