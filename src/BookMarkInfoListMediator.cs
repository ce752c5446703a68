/*
 * Connects the bookmark list view to the bookmark store. On registration it subscribes to the
 * view's edit, go-to and delete events, and on removal it unsubscribes them. Each creation clears
 * the delete flags and fills the list. An "updatebookmarklist" notification refills it for
 * whichever tab is current. Go-to sends a map search and hides the bookmark dialog, and edit opens
 * the add-bookmark dialog with a new entry built from the selected one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;

public class BookMarkInfoListMediator : GKContentMediator
{
    public new const string NAME = "BookMarkInfoListMediator";

    public BookMarkInfoListMediator(object viewComponent) : base(BookMarkInfoListMediator.NAME, viewComponent) { }

    public override void OnRegister()
    {
        base.OnRegister();
        BookMarkInfoList.editHandler += EditHandler;
        BookMarkInfoList.gotoMapHandler += GotoMapHandler;
        BookMarkInfoList.deleteHandler += DeleteHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        BookMarkInfoList.editHandler -= EditHandler;
        BookMarkInfoList.gotoMapHandler -= GotoMapHandler;
        BookMarkInfoList.deleteHandler -= DeleteHandler;
    }

    protected override void OnCreate(object data)
    {
        // The flags are cleared before the list is filled, so no row opens with its swipe delete
        // button already showing.
        BookmarkProxy.Instance.ResetDeleteFlag();
        UpdateData(null);
    }
    
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>> { 
            {"updatebookmarklist", this.UpdateData}
        };
    }

    private void UpdateData(SELSAVIO.MVC.INotification noti)
    {
        var type = BookMarkInfoList.tab;
        // The ALL tab takes the store's whole list, and any other tab gets a new list from FindAll
        // holding only that type.
        List<BookMarkVO> list = type == BookMarkType.ALL ? BookmarkProxy.Instance.BookMarkList: BookmarkProxy.Instance.BookMarkList.FindAll(b => b.type == type);
        // The sort is descending by id, so ids 7, 3 and 9 are shown as 9, 7, 3.
        list.Sort((x, y) => {
            if (x.id > y.id)
            {
                return -1;
            }
            else if (x.id < y.id)
            {
                return 1;
            }
            return 0;
        });
        BookMarkInfoList.initData(list);
    }

    private void DeleteHandler(BookMarkVO vo)
    {
        // Only the store is told here; this method does not refill the view itself.
        BookmarkProxy.Instance.Delete(vo);
    }

    private void GotoMapHandler(BookMarkVO vo)
    {
        this.SendNotification(new SearchMapNotification(vo.x, vo.y, vo.kingdomId, true, false));
        GKFrameManager.Instance.Hide("bookmark_dialog");
    }
    
    private void EditHandler(BookMarkVO bookmark)
    {
        // The new entry keeps the id, kingdom, coordinates, name and type, with its last argument
        // passed as true, so the dialog does not get the listed object itself.
        BookMarkVO vo = new BookMarkVO(bookmark.id, bookmark.kingdomId, bookmark.x, bookmark.y, bookmark.name, bookmark.type, true);
        GKFrameManager.Instance.Show("add_book_mark_dialog", "add_bookmark", vo, "popsmallwindow");
    }

    public BookMarkInfoList BookMarkInfoList { get { return ViewComponent as BookMarkInfoList; } }
}
