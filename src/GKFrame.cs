/*
 * Tracks open windows by id: windowLib finds them and windowList holds their opening order. The
 * last entry in windowList is the topmost window, and the first sets the depth of the top chrome
 * panels. OpenWindow reuses a window already open under the id, or else builds one from its style
 * prefab. CloseWindow and RemoveQuickWindow drop the window from both collections, move the screen
 * mask under the new top window or hide it, and mark that window current after a short delay. The
 * mediator turns events raised here into notifications, and OnBack sends the back key to the
 * current window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO.MVC;

[Register(typeof(GKFrameMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class GKFrame : GKUI {
	public GKScreen screen;
	public UIPanel top;
    public UIPanel topright;

	/// <summary>
	/// Both collections must change together, because UpdateChrome and the close paths look up
	/// windowLib with ids taken from windowList.
	/// </summary>
	private Dictionary<string, GKWindow> windowLib = new Dictionary<string, GKWindow>();
	private List<string> windowList = new List<string>();

    public event Action updateWindowDepthHandler;
    public event Action<string> onCloseWindowHandler;

	public override GKUI Add (string prefabPath)
	{
		return base.Add (prefabPath);
	}

	public override void Remove (GKUI gk)
	{
		base.Remove (gk);
	}

	public GKWindow OpenWindow(string id, string styleId = "popwindow")
	{
		GKWindow window = null;
		// An id that is already open returns the existing window unchanged, so a second call with
		// a different styleId keeps the first style.
		if (HasWindow(id)){
			window = windowLib[id];
		}else{
			string path = PrefabManager.Instance.GetStylePath(styleId);
			window = Add(path) as GKWindow;
			window.resize();
			window.ChangeSkin(styleId);
			window.id = id;
			window.styleId = styleId;
			window.frame = this;
			windowLib[id] = window;
			// Appending makes the new window the last entry in the order, and so the topmost.
			windowList.Add(id);
		}
		return window;
	}

    /// <summary>
    /// Registers a window that OpenWindow did not build; nothing is loaded here, and a duplicate id
    /// is ignored.
    /// </summary>
    public void AddQuickWindow(GKWindow window)
    {
        if (HasWindow(window.id))
        {
            return;
        }
        windowLib[window.id] = window;
        windowList.Add(window.id);
        InvokeUpdateCurrentWindow();
    }

    /// <summary>
    /// Unlike CloseWindow, this leaves the window's object alive and raises no close event.
    /// </summary>
    public void RemoveQuickWindow(string id)
    {
        if (HasWindow(id))
        {
            windowLib.Remove(id);
            int index = windowList.FindIndex(winid => winid == id);
            if (index >= 0)
            {
                windowList.RemoveAt(index);
            }
            if (windowList.Count == 0)
            {
                screen.HideMask();
            }
            else
            {
                string winId = windowList[windowList.Count - 1]; 
                // The mask sits one depth below the panel of the window that is now topmost, so it
                // covers everything behind that window.
                screen.ShowMask(windowLib[winId].panel.depth - 1);
                // Invoke finds the method by name after 0.1 seconds, so renaming
                // InvokeUpdateCurrentWindow breaks this without a compile error.
                Invoke("InvokeUpdateCurrentWindow", 0.1f);
            }
            UpdateChrome();
        }
    }

    public void CloseWindow(string id)
    {
        if (HasWindow(id))
        {
            GKWindow window = windowLib[id];
            window.Hide();
            // Destroy is deferred to the end of the frame, so the window object still exists while
            // the collections are updated.
            Remove(window);
            windowLib.Remove(id);

            int index = windowList.FindIndex(winid => winid == id);
            if (index >= 0)
            {
                windowList.RemoveAt(index);
            }
            if (windowList.Count == 0)
            {
                screen.HideMask();
            }
            else
            {
                string winId = windowList[windowList.Count - 1]; 
                screen.ShowMask(windowLib[winId].panel.depth - 1);
                Invoke("InvokeUpdateCurrentWindow", 0.1f);
            }
            UpdateChrome();
            if (onCloseWindowHandler != null)
            {
                onCloseWindowHandler(id);
            }
        }
    }

    /// <summary>
    /// Marks the last-opened window as current; with no windows open, the flags are left unchanged.
    /// </summary>
    public void InvokeUpdateCurrentWindow()
    {
        if (windowList.Count == 0)
        {
            return;
        }
        UpdateCurrentWindow(windowList[windowList.Count - 1]);
    }

    /// <summary>
    /// Sets isCurrentWindow on every window, true only for the matching id, so at most one window
    /// reacts to mask presses and the back key.
    /// </summary>
    public void UpdateCurrentWindow(string id)
    {
        foreach (var item in windowLib)
        {
            item.Value.isCurrentWindow = item.Key == id;
        }
    }

    /// <summary>
    /// Puts top and topright one depth below the panel of the first-opened window; a panel depth of
    /// 50 gives 49. With no windows, both are set to depth 30.
    /// </summary>
    public void UpdateChrome()
    {
        if (windowList.Count > 0)
        {
            if (windowLib[windowList[0]].panel != null)
            {
                top.depth = windowLib[windowList[0]].panel.depth - 1;
                topright.depth = windowLib[windowList[0]].panel.depth - 1;
            }
        }
        else
        {
            top.depth = topright.depth = 30;
        }
    }

	public bool HasWindow(string id)
	{
		return windowLib.ContainsKey(id);
	}

	public bool HaveOpenWindows
	{
		get
		{
			return windowLib != null && windowLib.Count > 0;
		}
	}

    public void CloseAllWindow()
    {
    }

    /// <summary>
    /// Sends the back key to the window whose isCurrentWindow is set and reports what happened: 1
    /// when that window closed, 2 when a back step was taken inside it, and 3 when no window is
    /// current.
    /// </summary>
    public int OnBack()
    {
        int backState = 0;

        foreach (var item in windowLib)
        {
            if (item.Value.isCurrentWindow)
            {
                // ContentCount is 1 when the current page has no page to return to, so back closes
                // the window instead of stepping back.
                if (item.Value.ContentCount == 1)
                {
                    // Two dialogs first dismiss an inner view if it is showing; that counts as a
                    // back step and keeps the window open.
                    if (item.Key == "messagedialog")
                    {
                        var ms = item.Value.content.GetComponentInChildren<MessageList>();
                        if (ms != null && ms.btnBack.gameObject.activeSelf)
                        {
                            ms.OnBack();
                            backState = 2;
                            break;
                        }
                    }
                    if (item.Key == "playerinfoview_dialog")
                    {
                        var ms = item.Value.content.GetComponentInChildren<PlayerInfoView>();
                        if (ms != null && ms.changeAvatarView.gameObject.activeSelf)
                        {
                            ms.clickChangePlayerAvatarClose();
                            backState = 2;
                            break;
                        }
                    }
                    item.Value.OnClose();
                    backState = 1;
                }
                else
                {
                    item.Value.OnBack();
                    backState = 2;
                }
                break;
            }
        }
        // 0 is never returned; it becomes 3 so the mediator runs its fallback action.
        if (backState == 0)
        {
            backState = 3;
        }
        return backState;
    }

    public void UpdateWindowDepth()
    {
        if (updateWindowDepthHandler != null)
        {
            updateWindowDepthHandler();
        }
    }

    public event EventHandler OnGKWindowTransitionComplete;

	/// <summary>
	/// Reached by name through SendMessageUpwards from GKWindow.RaiseOnTransitionComplete, so this
	/// name must not change.
	/// </summary>
	void GKWindowTransitionComplete()
	{
		if (OnGKWindowTransitionComplete != null)
		{
			OnGKWindowTransitionComplete(this, EventArgs.Empty);
		}
	}
}
