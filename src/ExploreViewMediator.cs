/*
 * Mediator for ExploreView. It passes the clicked map cell to the view and listens for the view's
 * explore event. When that event fires, it closes the window and asks MapFogProxy to explore the
 * cell's local coordinates.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

public class ExploreViewMediator : GKContentMediator
{
    public new const string NAME = "ExploreViewMediator";

    private WelveLia.MapCellVO mapCell;

    public ExploreViewMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        // Paired with the unsubscribe in OnRemove so the view's event holds no handler after
        // removal.
        ExploreView.OnExploreHandler += OnExploreHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        ExploreView.OnExploreHandler -= OnExploreHandler;
    }

    protected override void OnCreate(object data)
    {
        this.mapCell = data as WelveLia.MapCellVO;

        SetTitle(I18n.T("common.explore"));
        ExploreView.UpdateData(mapCell);
    }

    void OnExploreHandler()
    {
        // The window is hidden first, then the explore request goes out using the cell stored in
        // OnCreate.
        GKFrameManager.Instance.Hide(ExploreView.window.id);
        MapFogProxy.Instance.Explore(mapCell.localX, mapCell.localY);
    }

    public ExploreView ExploreView
    {
        get { return ViewComponent as ExploreView; }
    }
}
