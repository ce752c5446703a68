/*
 * One page of a window. Show activates the page and fires OnCreate or OnBack, depending on whether
 * it was reached going forward or going back. It then asks the owning window to resize, using a
 * ReportLayout if one is present. Each page keeps a stack of the page ids it was entered from, and
 * the window pops that stack to go back.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GKContent : GKUI {
	
	[HideInInspector]
	public GKWindow window;
	
	private Stack<string> stack = new Stack<string>();

	private object _data;
    public float offset = 10f;

	public event Action<object> OnCreate;
	public event Action<object> OnBack;
	
	public virtual void Show(object data, bool isBack = false)
	{
		_data = data;
		gameObject.SetActive(true);
		if (isBack)
		{
			if (OnBack != null)
			{
				OnBack(data);
			}
		}
		else
		{
			if (OnCreate != null)
			{
				OnCreate(data);
			}
		}
		ResizeWindow();
        AfterResizeWindow();
	}
	protected void ResizeWindow()
	{
		ReportLayout layout = GetComponent<ReportLayout>();
		if (layout != null)
		{
			window.SetSize(layout.width, layout.height);
		}
	}

	public void SetSize(int width, int height)
	{
		Vector3 localPosition = transform.localPosition;
		// Puts the origin at the top-left corner, lowered by offset; for example, 1000x556 with
		// offset 10 gives (-500, 268).
		localPosition.x = -width * 0.5f;
		localPosition.y = height * 0.5f;
        localPosition.y -= offset;
		transform.localPosition = localPosition;
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void Push(string contentId)
	{
		stack.Push(contentId);
	}
	public string Pop()
	{
		if (stack.Count > 0)
		{
			return stack.Pop();
		}
		// An empty string means there is no previous page; callers test for it with IsNullOrEmpty.
		return string.Empty;
	}

	public object Data
	{
		get
		{
			return _data;
		}
	}

	public override GKUI Add (string prefabPath)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabPath);
        prefab = Instantiate(prefab) as GameObject;
        prefab.transform.parent = transform;
        prefab.transform.Reset();
        return prefab.GetComponent<GKUI>();
	}

    public virtual void AfterResizeWindow()
    {

    }

	public int Count()
	{
		return stack.Count;
	}
}
