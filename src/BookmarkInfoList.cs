/*
 * Bookmark list content. initData stores the list, toggles the empty placeholder and reloads the
 * GKListView, which pulls rows through GetItem and GetTotal. Each row's edit, go-to-map and delete
 * events are relayed through this class's own events to its subscribers.
 */
using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKView;
using System;

[SELSAVIO.MVC.Register(typeof(BookMarkInfoListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BookMarkInfoList : GKContent{
    public BookMarkType tab;
	public BookMarkListItem itemTemplate;
	public GKListView listView;
	public GameObject empty;

    public event Action<BookMarkVO> editHandler;
    public event Action<BookMarkVO> gotoMapHandler;
    public event Action<BookMarkVO> deleteHandler;

    private List<BookMarkVO> bookmarkList;
	public void Awake(){
		// These delegates must be set before any ReloadData, because the list view calls them to
		// build rows.
		listView.itemForRowAtIndexPath = GetItem;
		listView.numOfRows = GetTotal;
	}

	public void initData(List<BookMarkVO> list) {
        bookmarkList = list;
        // The placeholder is shown only when the list has zero entries; a null list throws here.
        empty.gameObject.SetActive(bookmarkList.Count == 0);
        listView.ReloadData();
    }

    public IListItem GetItem(GKListView listView, int index)
    {
        BookMarkListItem item = listView.DequeueReusableItem(BookMarkListItem.TypeName) as BookMarkListItem;
        // Row handlers are attached only when a row is first created, so reused rows are never
        // subscribed twice.
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as BookMarkListItem;
            item.editHandler += EditHandler;
            item.gotoMapHandler += GotoMapHandler;
            item.deleteHandler += DeleteHandler;
        }
        item.SetData(bookmarkList[index]);
        return item;
    }

    public int GetTotal(GKListView listView)
    {
       return bookmarkList.Count;
    }

    /// <summary>
    /// Forwarded without a null check, so a subscriber must be attached before any row is clicked.
    /// </summary>
    void DeleteHandler(BookMarkVO vo)
    {
        deleteHandler(vo);
    }

    void GotoMapHandler(BookMarkVO vo)
    {
        gotoMapHandler(vo);
    }

    void EditHandler(BookMarkVO vo)
    {
        editHandler(vo);
    }
}
