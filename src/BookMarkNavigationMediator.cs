/*
 * Mediator for the bookmark tabs: on creation it sets the dialog title, clears every bookmark's
 * delete flag and builds the tabs through the view's initData. It subscribes to no notifications.
 */
using SELSAVIO;
using SELSAVIO.I18N;

public class BookMarkNavigationMediator : GKContentMediator
{
    public new const string NAME = "BookMarkNavigationMediator";

    public BookMarkNavigationMediator(object viewComponent) : base(BookMarkNavigationMediator.NAME, viewComponent) { }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("common.bookmark"));
        // The flags are cleared before the list is built, so no row appears with its delete button
        // open.
        BookmarkProxy.Instance.ResetDeleteFlag();
        BookMarkNavigation.initData();
    }
    
    public override System.Collections.Generic.IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        System.Collections.Generic.Dictionary<string, System.Action<SELSAVIO.MVC.INotification>> list = new System.Collections.Generic.Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>();
        return list;
    }

    public BookMarkNavigation BookMarkNavigation { get { return ViewComponent as BookMarkNavigation; } }
}
