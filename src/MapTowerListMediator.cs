/*
 * Builds the rows for the tower list dialog from MapFogProxy's tower view points. Row 0 is always
 * the local player's towers, even when there are none. Each other player then gets one row of
 * their own towers. If no other player has towers and the player has no alliance, an empty extra
 * row is added. MapTowerItem shows that row as a join-alliance prompt.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;

public class MapTowerListMediator : GKContentMediator
{
    public new const string NAME = "MapTowerListMediator";

    private int slotId = -1;
    public MapTowerListMediator(object viewComponent) : base(MapTowerListMediator.NAME, viewComponent) { }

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
        SetTitle(I18n.T("common.towerlist"));
        List<List<MapViewPoint>> points = new List<List<MapViewPoint>>();
        Dictionary<int, List<MapViewPoint>> groupByPlayer = new Dictionary<int, List<MapViewPoint>>();
        List<MapViewPoint> tmpPoints = MapFogProxy.Instance.GetViewPointByType(MapViewPointType.TOWER);
        // Row 0 is added before grouping, so the player's own row stays first even when empty.
        List<MapViewPoint> myPoints = tmpPoints.FindAll(v => v.playerId == PlayerProxy.Instance.playerId);
        points.Add(myPoints);
        List<MapViewPoint> otherPoints = tmpPoints.FindAll(v => v.playerId != PlayerProxy.Instance.playerId);
        // Other players' towers are bucketed by playerId; three towers from two players give two
        // extra rows.
        foreach (MapViewPoint pt in otherPoints)
        {
            if (!groupByPlayer.ContainsKey(pt.playerId))
            {
                groupByPlayer[pt.playerId] = new List<MapViewPoint>();
            }
            groupByPlayer[pt.playerId].Add(pt);
        }
        foreach (KeyValuePair<int, List<MapViewPoint>> pair in groupByPlayer)
        {
            points.Add(pair.Value);
        }
        // An empty placeholder row is added only with no foreign towers and an allianceID of 0 or
        // less.
        if (groupByPlayer.Count == 0 && PlayerProxy.Instance.allianceID <= 0)
        {
            points.Add(new List<MapViewPoint>());
        }

        MapTowerList.SetData(points);
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        // The dictionary is empty, so the tower list is built once in OnCreate and not refreshed
        // by notifications.
        IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> dict = new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>();
        return dict;
    }

    public MapTowerList MapTowerList
    {
        get { return ViewComponent as MapTowerList; }
    }
}
