/*
 * A page container that shows one content object at a time, hiding the others by moving them 10000
 * units up rather than deactivating them. Added content is reparented under this object and
 * hidden, and the first page added opens on its own. Opening a page records the previous index and
 * lets the base update the index and raise PageOpened. It then closes the old content and shows
 * the new one. Show and Hide are called on a GKContent on the content root when there is one, and
 * the same open or close is repeated on any nested SwapPage found in the content. OpenPreviousPage
 * returns to whichever page was open before the last switch.
 */
using System;
using UnityEngine;

public class SwapPage : GKPageViewContainer
{
    #region event

    public event EventHandler PreviousContentClosed;

    #endregion

    protected GameObject currentContent;
    /// <summary>
    /// Starts at 0; after the first automatic open it holds -1.
    /// </summary>
    private int previousPageIndex;
	
    #region add page

    public override void AddPageAt(int index, string id, string title, GameObject content)
    {
        if (content == null) {
            throw new ArgumentException("content");
        }
		
        base.AddPageAt(index, id, title, content);
		
        var tr = content.transform;
        // Setting transform.parent keeps the world scale and changes localScale, so the original
        // local scale is saved and put back.
        Vector3 scale = tr.localScale;
        tr.parent = transform;
        tr.localPosition = Vector3.zero;
        tr.localScale = scale;
		
        SetContentVisible(content, false);
		
        // The first page added is opened at once; with one page it is at index 0 whatever index
        // was passed.
        if (NumPages == 1)
        {
            OpenPageAt(0, null);
        }
		
    }

    public void AddPageAt(int index, string id, GameObject content)
    {
        AddPageAt(index, id, null, content);
    }

    public void AddPage(string id, GameObject content)
    {
        AddPage(id, null, content);
    }
    #endregion

    #region remove page

    #endregion

    #region open and close page

    public override void RemovePageAt(int index)
    {
        base.RemovePageAt(index);

    }

    public override void OpenPageAt(int index, object data = null)
    {
        // Checked here as well so that previousPageIndex is not overwritten by a call that changes
        // nothing.
        if (currentPageIndex == index)
        {
            return;
        }
		
        //记录上级窗口的引用
        previousPageIndex = currentPageIndex;

        // The base throws on an out-of-range index before any content is touched, and it raises
        // PageOpened before the old page is closed.
        base.OpenPageAt(index, data);
		
        if (index != previousPageIndex)
        {
            // currentContent still refers to the old page here, while currentPageIndex already
            // names the new one.
            CloseCurrentPage();
        }
		
        currentContent = pages[index].content;
        OpenCurrentPage(data);
    }

    /// <summary>
    /// Right after the first page opens on its own, this asks for index -1 and the base throws.
    /// </summary>
    public void OpenPreviousPage()
    {
        OpenPageAt(previousPageIndex);
    }

    /// <summary>
    /// 当前打开页面
    /// </summary>
    void OpenCurrentPage(object data = null)
    {
	    // With no content there is nothing to show, so no Show call or nested opening happens.
	    if( currentContent== null )
		{
			return;
		}
				
		SetContentVisible(currentContent, true);

        if (CurrentUIPageContent != null)
        {
            CurrentUIPageContent.Show(data);
        }

        // A nested SwapPage reopens its own current page, recursing to any depth.
        if (CurrentContentChildSwapPage != null)
        {
            CurrentContentChildSwapPage.OpenCurrentPage();
        }
    }

    /// <summary>
    /// Hidden content stays active in the hierarchy and is only moved out of view.
    /// </summary>
    protected static void SetContentVisible (GameObject go, bool visible)
    {
        go.transform.localPosition = new Vector3(0, visible ? 0 : 10000, 0);
    }

    private void CloseCurrentPage()
    {
        if (!currentContent) {
            return;
		}
        
		// Nested pages close first, innermost first.
		if (CurrentContentChildSwapPage != null) {
			CurrentContentChildSwapPage.CloseCurrentPage();
		}
        
		// Because currentPageIndex already points to the new page, this compares old content with
		// new; a content object shared by both pages stays visible.
		if(currentContent != GetPageAt(currentPageIndex).content)
		{
			SetContentVisible(currentContent, false);
		}
		
        if (CurrentUIPageContent != null)
        {
            CurrentUIPageContent.Hide();
        }

        // Raised after the old content has been hidden and sent Hide.
        if (PreviousContentClosed != null)
        {
            PreviousContentClosed(this, System.EventArgs.Empty);
        }
    }

    #endregion

    /// <summary>
    /// 当前page的下一级SwapPage
    /// </summary>
    /// <value>The current content child swap page.</value>
    SwapPage CurrentContentChildSwapPage
    {
        // Searches the current content itself first, then its descendants.
        get { return FindChildComponent<SwapPage>(currentContent); }
    }
	
    /// <summary>
    /// Depth-first: the container's own component, then each child subtree in order; returns the
    /// first match or null.
    /// </summary>
    private T FindChildComponent<T>(GameObject container) where T : Component
    {
        T result = container.GetComponent<T>();
        if (result != null)
        {
            return result;
        }
		
        foreach (Transform tr in container.transform)
        {
            result = FindChildComponent<T>(tr.gameObject);
            if (result != null)
            {
                return result;
            }
            
        }
        return null;
    }
	
    /// <summary>
    /// Gets the current UIPage content.
    /// </summary>
    /// <value>The current UIPage content.</value>
    GKContent CurrentUIPageContent {
        // Looks only on the content root, not its children; currentContent must be non-null.
        get { return currentContent.GetComponent<GKContent>(); }
    }
}
