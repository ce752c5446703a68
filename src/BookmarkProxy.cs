/*
 * Holds the map bookmarks and routes save, update, delete and list requests to NetProxy; server
 * data comes back through SeedBookmark, which merges it into the local list.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.Net;
using SELSAVIO.MVC;
using WelveLia;
using GKView;
using GKServer;

public class BookmarkProxy : Proxy 
{
	public new const string NAME = "BookmarkProxy";
    #region Bookmark
    List<BookMarkVO> 		_bookmarkList;

	public BookmarkProxy() : base(NAME)
	{
	}
	
	public override void OnRegister()
    {		
	}
	
	public override void OnRemove()
    {
	}

	public static BookmarkProxy Instance
	{
		get { return Facade.Instance.RetrieveProxy(NAME) as BookmarkProxy; }
	}

    public void Delete(BookMarkVO vo)
    {
        NetProxy.Instance.DeleteBookMarkInfo(vo);
    }
    public void GetBookMarkList()
    {
        NetProxy.Instance.GetBookMarkInfoList();
    }

	public List<BookMarkVO> BookMarkList
	{
		get
		{
			// Created on first read, so callers never get null.
			if (_bookmarkList == null)
				_bookmarkList = new List<BookMarkVO>();
			return _bookmarkList;
		}
	}

	public void SeedBookmark(ApiReceiveBookMarkVO vo)
	{
		// Upsert by id: an unknown id adds a new entry, and a known one is reseeded in place.
		var bookMarkvo = BookMarkList.Find (b => b.id == vo.id);
		if (bookMarkvo == null)
		{
			bookMarkvo = new BookMarkVO();
			BookMarkList.Add(bookMarkvo);
		}
		bookMarkvo.Seed(vo);

	}

    public void Save(BookMarkVO vo)
    {
        // An id of 0 marks a bookmark not yet stored on the server, so it is created; any other id
        // is updated.
        if (vo.id == 0)
        {
            NetProxy.Instance.SaveBookMarkInfo(vo);
        }
        else
        {
            NetProxy.Instance.UpdateBookMarkInfo(vo);
        }
    }

	public BookMarkVO GetBookMarkByXY(int kid, int localX, int localY)
	{
        // Returns the first bookmark at this kingdom and local coordinates, or null.
        return BookMarkList.Find(b => b.kingdomId == kid && b.x == localX && b.y == localY);
	}

    public void ResetDeleteFlag()
    {
        // Clears the delete-mode flag on every bookmark.
        foreach (BookMarkVO item in BookMarkList)
        {
            item.showDelete = false;
        }
    }

    #endregion

}
