/*
 * A pop-up window holding several pages (GKContent) that it switches between by id. Each page is
 * created under the content container on first use and reused afterwards. The pages allowed for a
 * window are listed in WindowMapping.windows under the window's id, and a page's position in that
 * list decides whether the head shows a back button. Going forward pushes the previous page id
 * onto the new page's stack; going back pops it and shows that page again without pushing. While
 * the window is current, a press on the screen mask closes it unless mask presses are turned off.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Style("popwindow")]
public class GKWindow : GKUI {

    public Action OnCustomCloseHandler;
    public Action OnCustomBackHandler;

    public const int CHROME_HEAD_HEIGHT = 25;

	public UIPanel panel;
	public string id;
	public string styleId;
	public GKFrame frame;

	public GKBG bg;
	public GKHead head;
	public GKContent content;
    public GKFoot food;

    public float offset = 0f;
	private bool isShow = false;
	
	string currentContentId;

	private Dictionary<string, GKContent> contents = new Dictionary<string, GKContent>();
	
	public virtual void Show(string contentId, object data)
	{
		// A second Show is ignored until Hide clears isShow, so a reopened window keeps its
		// current page.
		if (isShow) return;
		ShowContent(contentId, data);
        gameObject.SetActive(true);
		isShow = true;
		frame.UpdateCurrentWindow(id);
	}

	private bool maskevent = true;
	public bool isCurrentWindow {get;set;}

    public void resize()
    {
        // 1334/750 with/height
        float height1 =  1f * Screen.width * 750 * 1f/1334 ;
        float _offset = (Screen.height - height1) * 0.5f;

        // At width 1334, height1 is 750. On a 1334x750 screen, _offset is 0, which is within
        // CHROME_HEAD_HEIGHT, so the window moves to y = offset. On a 1334x1000 screen, _offset is
        // 125 and the position is left alone.
        if(_offset <= CHROME_HEAD_HEIGHT)
        {
            this.transform.localPosition = new Vector3(0,offset,0);
        }

    }

    public void windowdepthupdate()
    {
        if (frame == null)
        {
            return;
        }

        // The mask goes two depths under this panel, while the frame's close paths place it one
        // depth under.
        frame.screen.ShowMask(panel.depth - 2);

        if (styleId == "popwindow")
        {
            frame.UpdateChrome();
        }
        
        frame.UpdateWindowDepth();
    }
	
	public virtual void Hide()
	{
		isShow = false;
	}
	public void SetSize(int width, int height)
	{
		content.SetSize(width, height);
	}
	public void AdjustSize(int width, int height)
	{
		if (bg != null)
		{
			bg.SetSize(width, height);
		}
		if (head != null)
		{
			head.SetSize(width, height);
		}
	}

	public virtual void ShowContent(string contentId, object data = null)
	{
		ShowContent(contentId, data, false);
	}

	private void ShowContent(string contentId, object data, bool isBack)
	{
		if (WindowMapping.windows.ContainsKey(id))
		{
			List<string> contentIds = WindowMapping.windows[id];
			int index = contentIds.FindIndex(id => id == contentId);
			if (index >= 0)
			{
				foreach (var item in contents)
				{
					if (item.Key != contentId)
					{
						item.Value.Hide();
					}
				}
				if (head != null)
				{
					// The first page in the mapping, or the first page ever created, gets no back
					// button.
					if (index == 0 || contents.Count == 0)
					{
						head.HideBackButton();
					}
					else 
					{
						head.ShowBackButton();
					}
				}
				if (contents.ContainsKey(contentId))
				{
					contents[contentId].Show(data, isBack);
				}
				else
				{
					string path = PrefabManager.Instance.GetContentPath(contentId);
					GKContent gk = content.Add(path) as GKContent;
					if (gk != null)
					{
						gk.window = this;
						gk.Show(data, isBack);
						contents.Add(contentId, gk);
                        // New pages have their panels tied to this window's depth; reused pages
                        // keep what they were given when created.
                        UpdateWindowDepth(gk.gameObject, this);
					}
				}

				if (!isBack)
				{
					// For example, going from page A to page B pushes A onto B's stack. Going back
					// from B pops A and shows it with isBack set, so nothing is pushed.
					if (currentContentId != null && currentContentId != contentId)
					{
						contents[contentId].Push(currentContentId);
					}
				}
				currentContentId = contentId;
			}
		}
		else 
		{
			Debug.LogWarning("contentId not registered in WindowMapping.windows");
		}
	}

    public static void UpdateWindowDepth(GameObject subContent, GKWindow window)
    {
        UIPanel[] panels = subContent.GetComponentsInChildren<UIPanel>(true);
        foreach (UIPanel p in panels)
        {
            var wsp = getWindowSubPanel(p.gameObject);
            //创建window和sub panel的关系
            wsp.Call(window.GetComponent<UIWindow>());
            wsp.OnUpdate(window.panel.depth);
        }
    }
	
	public void OnBack()
	{
        if (OnCustomBackHandler != null)
        {
            OnCustomBackHandler();
        }
        else
        {
            BackWindow();
        }
	}

    public void BackWindow()
    {
        // Requires a page to have been shown; the current page's stack gives the page to return
        // to, or an empty string when there is none.
        string contentId = contents[currentContentId].Pop();
        if (!string.IsNullOrEmpty(contentId))
        {
            ShowContent(contentId, contents[contentId].Data, true);
        }
    }
	
	public virtual int ContentCount
	{
		get
		{
			// Not a real count: 1 when the current page has nothing to go back to and 2 otherwise,
			// which is the value GKFrame.OnBack tests.
			return contents[currentContentId].Count() == 0 ? 1 : 2;
		}
	}
	
	public virtual void OnClose()
	{
        if (OnCustomCloseHandler != null)
        {
            OnCustomCloseHandler();
        }
        else
        {
            CloseWindow();
        }
	}

    public void CloseWindow()
    {
        // frame.CloseWindow already hides the window and calls Destroy on it; because Destroy is
        // deferred, the Hide that follows still runs on a live object.
        frame.CloseWindow(id);
        Hide();
    }

    private void Update()
    {
        if (!isCurrentWindow)
        {
            return;
        }
        bool clicked = false;
        if (frame != null)
        {
            clicked = UICamera.IsPressed(frame.screen.mask.gameObject);
        }
        if (clicked)
        {
            if (isShow && maskevent)
            {
                // Clearing the flag first stops later frames from closing the window again while
                // the press continues.
                isCurrentWindow = false;
                OnClose();
            }
        }
    }

    public void ChangeMaskClickEvent(bool isOpen)
    {
        maskevent = isOpen;
    }

	public virtual void ChangeSkin(string style)
	{
	}

    private static WindowSubPanel getWindowSubPanel(GameObject obj)
    {
        var wsp = obj.GetComponent<WindowSubPanel>();
        if (wsp == null)
        {
            wsp = obj.AddComponent<WindowSubPanel>();
        }

        return wsp;
    }

    public GKContent getCurrentContent()
    {
        return contents[currentContentId];
    }

	public string CurrentContentId
	{
		get
		{
			return currentContentId;
		}
	}

	/// <summary>
	/// Sends the message by name to GKFrame.GKWindowTransitionComplete on this object or an
	/// ancestor.
	/// </summary>
	protected void RaiseOnTransitionComplete()
    {
        SendMessageUpwards("GKWindowTransitionComplete");
    }
}
