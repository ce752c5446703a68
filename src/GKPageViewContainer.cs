/*
 * Keeps an ordered list of pages with unique ids and tracks the open one by index. Adding or
 * removing pages shifts currentPageIndex so it keeps pointing at the same page where it can.
 * Opening a page stores the new index, then raises PageOpened with that index and the page's id.
 * Id lookups go through GetPageIndex, which throws when no page matches; the public wrappers
 * rethrow with their own messages. Subclasses override AddPageAt, OpenPageAt and RemovePageAt to
 * add visual behavior.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class GKPageViewContainer : MonoBehaviour
{
    protected List<GKPageView> pages = new List<GKPageView>();
    /// <summary>
    /// -1 means no page is open; CurrentPageID then returns null.
    /// </summary>
    protected int currentPageIndex = -1;

    #region event
	
    /// <summary>
    /// Raised only when the open index actually changes, after it has been updated.
    /// </summary>
    public event Action<int, string> PageOpened;

    #endregion

    [SerializeField]
    public virtual Vector2 Size { 
        get; 
        set; 
    }

    public virtual void Awake()
    {
        // Default size; a subclass that overrides Awake must call base to keep it.
        Size = new Vector2 (800, 400);
    }

    #region add and remove page

    public void AddPage (string id, string title, GameObject content)
    {
        // Appends, since an index equal to the count is a valid insert position.
        AddPageAt (NumPages, id, title, content);
    }

    public virtual void AddPageAt (int index, string id, string title = null, GameObject content = null)
    {
        // ContainsPage never matches a null id, so several pages with null ids can be added.
        if (ContainsPage (id))
        {
            throw new System.ArgumentException ("repate page", "id");
        }
        GKPageView page = new GKPageView (id, title, content);
        try
        {
            // List.Insert throws for index < 0 or > Count; that is rethrown with this container's
            // own parameter name.
            pages.Insert (index, page);
        }
        catch (ArgumentOutOfRangeException)
        {
            throw new ArgumentOutOfRangeException ("index", "must grater than 0");
        }
        // Example: current 2, insert at 1 or at 2, and current becomes 3, still the same page.
        if (index <= currentPageIndex) {
            //关闭的页面所在的位置之前新增打开页面时，当前页面的位置要相应后移
            currentPageIndex++;
        }
    }

    #endregion

    #region open and close

    public virtual void OpenPageAt (int index, object data = null)
    {
        if (index < 0 || index >= pages.Count) {
            throw new ArgumentOutOfRangeException ("out of range", "id");
        }
        // Reopening the open page is a no-op and raises no event.
        if (currentPageIndex == index) {
            return;
        }
        currentPageIndex = index;
            
        if (PageOpened != null) {
            PageOpened(index, CurrentPageID);
        }
    }

    /// <summary>
    /// data is passed through; the base OpenPageAt does not use it.
    /// </summary>
    public void OpenPage (string id, object data = null)
    {
        int index;
        try
        {
            index = GetPageIndex (id);
        }
        catch (ArgumentException)
        {
            throw new ArgumentException ("page not found", "id");
        }
        OpenPageAt(index, data);
    }

    public int NumPages {
        get {
            return pages.Count;
        }
    }

    public void RemovePage (string id)
    {
        int index;
        try
        {
            index = GetPageIndex (id);
        }
        catch (ArgumentException)
        {
            throw new ArgumentException ("id not found");
        }
        RemovePageAt (index);
    }

    public virtual void RemovePageAt (int index)
    {
        try
        {
            // List.RemoveAt throws ArgumentOutOfRangeException, which derives from
            // ArgumentException, so this catch converts it.
            pages.RemoveAt (index);
        }
        catch (ArgumentException)
        {
            throw new ArgumentOutOfRangeException ("index:" + index, "out of range");
        }
        // Example: current 3, remove 1, current becomes 2. If the open page is removed, the index
        // stays and now names the next page, or is clamped: current 2 of 3 removed leaves 1, and
        // an empty list leaves -1. No PageOpened event is raised.
        if (index < currentPageIndex)
        {
            currentPageIndex--;
        }
        else if (currentPageIndex >= pages.Count)
        {
            currentPageIndex = pages.Count - 1;
        }
    }

    #endregion

    #region get page

    public GKPageView GetPageAt(int index)
    {
        try
        {
            return pages[index];
        }
        catch (ArgumentOutOfRangeException)
        {
            throw new ArgumentOutOfRangeException ("index", "out of range");
        }
    }

    public GKPageView GetPageByID (string id)
    {
        int index;
        try
        {
            index = GetPageIndex (id);
        }
        catch (ArgumentException)
        {
            throw new System.ArgumentException ("id not found", "id");
        }
        return GetPageAt (index);
    }

    public int GetPageIndex (string id)
    {
        // Linear search; returns the first page whose id equals the argument.
        int index = pages.FindIndex (delegate (GKPageView page) {
            return page.id == id;
        });
        if (index == -1) {
            throw new ArgumentException ("page not found", "id");
        }
        return index;
    }

    #endregion

    #region current page

    public int CurrentPageIndex {
        get {
            return currentPageIndex;
        }
    }

    public string CurrentPageID {
        get {
            // Assumes currentPageIndex is -1 or within range, which the add and remove bookkeeping
            // maintains.
            return currentPageIndex != -1 ? pages [currentPageIndex].id : null;
        }
    }

    #endregion

    public bool ContainsPage (string id)
    {
        return pages.Exists (page => {
            return page.id != null && page.id == id;
        });
    }
}
