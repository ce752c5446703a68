/*
 * Mediator for the bookmark dialog. It titles the dialog as new or update from the VO's id and
 * hands the VO to the view. On the view's confirm event it saves through BookmarkProxy only when
 * the view reports a change, then hides the dialog. The event subscription lasts from OnRegister
 * to OnRemove.
 */
using System.Collections.Generic;
using System;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

public class AddBookMarkMediator : GKContentMediator
{
    public const string NAME = "AddBookMarkMediator";

    public AddBookMarkMediator(object viewComponent):base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        AddBookMark.AddBookMarkHandler += AddBookMarkHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        AddBookMark.AddBookMarkHandler -= AddBookMarkHandler;
    }

    protected override void OnCreate(object data)
    {
        // data is expected to be a BookMarkVO; it is dereferenced without a null check.
        var vo = data as GKView.BookMarkVO;
        if (vo.id == 0)
        {
            SetTitle(I18N.T("common.bookmark"));
        }
        else
        {
            SetTitle(I18N.T("common.updatebookmark"));
        }
        AddBookMark.SetData(vo);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        Dictionary<string, Action<INotification>> mappings = new Dictionary<string, Action<INotification>>();
        return mappings;
    }

    void AddBookMarkHandler(GKView.BookMarkVO vo)
    {
        // When IsChange is false the save is skipped, but the dialog still closes.
        if (AddBookMark.IsChange)
        {
            BookmarkProxy.Instance.Save(vo);
        }

        // The icon effect plays only while the stored bookmark count is below bookmark_max.
        if (BookmarkProxy.Instance.BookMarkList.Count < GameConfigGDS.bookmark_max) {
            AddBookMark.Ico.collectionBookMarkIco();
        }
        GKFrameManager.Instance.Hide("add_book_mark_dialog");
    }

    public AddBookMark AddBookMark
    {
        get
        {
            return ViewComponent as AddBookMark;
        }
    }
}
