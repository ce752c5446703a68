/*
 * Subscribes to MapDialog's attack event on registration and fills the dialog with its payload on
 * creation. On an attack it looks for a march worker whose status is 0 or that has finished. If
 * one exists, it builds a march line along the path from the player's city to the cell and closes
 * the dialog; if none exists, the dialog stays open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using WelveLia;


public class MapDialogMediator : GKContentMediator
{
    public const string NAME = "MapDialogMediator";

    public MapDialogMediator(object viewComponent)
        : base(NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister();
        MapDialog.OnAttackHandler += OnAttackHandler;
	}

    void OnAttackHandler(MapCellVO obj)
    {
        var list = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
        // The first matching worker in list order is taken.
        Worker work = list.Find(w => w.status == 0 || w.IsFinish);
        if (work != null)
        {
            MarchLineVO march = new MarchLineVO();
            MapCoord city = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
            MapCoord cell = new MapCoord(obj.localX, obj.localY);
            // FindPath must return at least three points: start, corner and end.
            List<MapCoord> result = MapVO.FindPath(city, cell);
            march.startX = result[0].x;
            march.startY = result[0].y;
            march.cornerX = result[1].x;
            march.cornerY = result[1].y;
            march.endX = result[2].x;
            march.endY = result[2].y;
            march.avatar = PlayerProxy.Instance.Avatar;
            GKFrameManager.Instance.Hide("map_dialog");
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

	protected override void OnCreate (object data)
	{
        base.OnCreate(data);
        MapDialog.SetData(data);
	}

	/// <summary>
	/// The dialog listens for no notifications.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		IDictionary<string, Action<INotification>> notifications = new Dictionary<string, Action<INotification>>
		{
		};
		return notifications;
	}

    public MapDialog MapDialog
	{
        get { return ViewComponent as MapDialog; }
	}
}
