/*
 * Mediator for the coordinate search form. Creation expects a Vector2 as its data, fills the
 * kingdom field with the current kingdom and the x and y fields with the vector. It also
 * highlights the bookmark button until this dialog has been opened once. A search sends a map
 * search notification and hides the search dialog, and the bookmark button opens the bookmark
 * dialog and hides the search dialog.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKView;
using UnityEngine;

public class SearchMapMediator : GKContentMediator
{
    public new const string NAME = "SearchMapMediator";

    private List<BookMarkVO> bookmarklist;
    private bool isEdit = false;

    public SearchMapMediator(object viewComponent) : base(SearchMapMediator.NAME, viewComponent) { 
    }

    public override void OnRegister()
    {
        base.OnRegister();
        SearchMap.SearchMapHandler += SearchMapHandler;
        SearchMap.OpenBookMarkHandler += OpenBookMarkHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("dialogs.bookmark.title"));
        // This is an unboxing cast, so data that is not a Vector2 throws here.
        Vector2 vec = (Vector2) data;
        SearchMap.txtKingDom.value = GKGameVO.CurrentKid.ToString();
        SearchMap.txtX.value = vec.x.ToString();
        SearchMap.txtY.value = vec.y.ToString();
        // The highlight shows only while the saved flag is false, and the flag is set right after,
        // so later openings skip it.
        SearchMap.highLight.SetActive(!GKPrefs.GetOpenBookMarkFlag());
        GKPrefs.SetOpenBookMarkFlag(true);
    }

    void SearchMapHandler(int x, int y, int kid)
    {
        // This is the same notification and flags as the bookmark list's go-to, so both navigate
        // in the same way.
        this.SendNotification(new SearchMapNotification(x, y, kid, true, false));
        GKFrameManager.Instance.Hide("searchmapdialog");
    }

    void OpenBookMarkHandler()
    {
        GKFrameManager.Instance.Show("bookmark_dialog", "bookmark_navigation", null, "popwindow");
        GKFrameManager.Instance.Hide("searchmapdialog");
    }
    
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        IDictionary<string, Action<SELSAVIO.MVC.INotification>> list = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>();
        return list;
    }

    public SearchMap SearchMap { get { return ViewComponent as SearchMap; } }
}
