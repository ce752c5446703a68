/*
 * Mediator for MapMarketDetailsView. It hands the creation data to the view as an ObtainViewVO. It
 * then sets the view's OnClose as the window's custom close handler, so closes go through the
 * view's animation logic. It subscribes to no notifications.
 */
using SELSAVIO;

public class MapMarketDetailsViewMediator : GKContentMediator
{
    public new const string NAME = "MapMarketDetailsViewMediator";

    public MapMarketDetailsViewMediator(object viewComponent) : base(NAME, viewComponent) { }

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
        MapMarketDetailsView.InitUI(data as GKView.ObtainViewVO);
        MapMarketDetailsView.window.OnCustomCloseHandler += MapMarketDetailsView.OnClose;//覆盖原有的关闭处理函数
    }

    public override System.Collections.Generic.IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        // The dictionary is empty, so this mediator reacts to no notifications.
        System.Collections.Generic.IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> dict = new System.Collections.Generic.Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>();
        return dict;
    }

    public MapMarketDetailsView MapMarketDetailsView
    {
        get { return ViewComponent as MapMarketDetailsView; }
    }
}
