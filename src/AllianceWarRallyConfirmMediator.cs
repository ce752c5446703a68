/*
 * Mediator that connects the war-rally confirm popup to the march flow. On register it subscribes
 * to the view's OnSetHandler. OnCreate passes the opening data, a MapCellVO, into the view. When
 * the player confirms, the handler works out the rally capacity from the hall of war and opens
 * troop selection with a rally-startup march. It then closes the confirm popup.
 */
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

using WelveLia;

public class AllianceWarRallyConfirmMediator : GKContentMediator
{
    public const string NAME = "AllianceWarRallyConfirmMediator";

    public AllianceWarRallyConfirmMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        // AllianceWarRallyConfirm here is the property at the end of the class, meaning the view
        // component, not the type.
        AllianceWarRallyConfirm.OnSetHandler += OnSetHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        // The "as" cast yields null when the data is not a MapCellVO, and that null is handed to
        // the view unchanged.
        MapCellVO mapcell = data as MapCellVO;
        SetTitle(I18n.T("common.war_rally"));
        AllianceWarRallyConfirm.SetData(mapcell);
    }

    private void OnSetHandler(int selectMin, MapCellVO mapCell)
    {
        // Takes the first hall of war and throws if the city has none; its rally count
        // effect is the base capacity before property modifiers.
        BuildingVO hallOfWar = CityProxy.Instance.City.FindBuildingsByType((int)BuildingConstants.HALLOFWAR)[0];

        int capacity = hallOfWar.effects[PropertyConstants.ALLIANCE_RALLY_COUNT];
        // The base effect value goes through GetProperty1 with the same property key, so city-wide
        // modifiers adjust the final capacity.
        capacity = (int)PropertyProxy.Instance.GetProperty1(PropertyConstants.ALLIANCE_RALLY_COUNT, capacity);

        // The time picked in the popup travels as selectMin together with the target cell and the
        // computed capacity.
        GKView.MarchVO marchVO = new GKView.MarchVO(MarchSubType.RALLY_STARTUP, mapCell, capacity, selectMin, 0L, true);
        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", marchVO, "popbigwindow");
        // The confirm popup is hidden only after troop selection has been shown.
        GKFrameManager.Instance.Hide("alliancewarrally_confirm");
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        // No notifications are subscribed; the empty dictionary is returned as is.
        Dictionary<string, System.Action<INotification>> Notification_List = new Dictionary<string, System.Action<INotification>>();
        return Notification_List;
    }

    public AllianceWarRallyConfirm AllianceWarRallyConfirm
    {
        get { return ViewComponent as AllianceWarRallyConfirm; }
    }
}
