/*
 * Mediator for the build fog tower dialog. On creation it builds a MapTowerVO from the position
 * array passed in and the player's own tower list, then fills the view. It wires the view's two
 * events: the list button opens the tower list through MapFogProxy. The march button starts a
 * BUILD_FOG_TOWER march that carries the tower's four resource costs, unless MarchWorkerFull
 * reports the queue full. A build_tower_successed notification closes the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using GKView;
using SELSAVIO;
using SELSAVIO.I18N;

public class BuildFogTowerMediator : GKContentMediator
{
    public BuildFogTowerMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }
    public new const string NAME = "BuildFogTowerMediator";

    public override void OnRegister()
    {
        base.OnRegister();
        this.BuildFogTower.OnOpenTowerListHandler += OnOpenTowerListHandler;
        this.BuildFogTower.OnMarchHandler += OnMarchHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        this.BuildFogTower.OnOpenTowerListHandler -= OnOpenTowerListHandler;
        this.BuildFogTower.OnMarchHandler -= OnMarchHandler;
    }

    private void OnOpenTowerListHandler(MapTowerVO vo)
    {
        MapFogProxy.Instance.OpenTowerList();
    }

    private void OnMarchHandler(MapTowerVO obj)
    {
        // When the march queue is full, no march is created and only a notice alert appears.
        if (!MarchProxy.Instance.MarchWorkerFull())
        {
            MapCellVO cell = new MapCellVO();
            cell.localX = obj.pos[0];
            cell.localY = obj.pos[1];
            // Cost keys 1 to 4 hold food, wood, stone and ore in that order, each read from the
            // tower's own resource cost.
            Dictionary<int, int> cost = new Dictionary<int, int>();
            cost.Add(1, obj.GetResource(CostConstants.COST_FOOD));
            cost.Add(2, obj.GetResource(CostConstants.COST_WOOD));
            cost.Add(3, obj.GetResource(CostConstants.COST_STONE));
            cost.Add(4, obj.GetResource(CostConstants.COST_ORE));
            MarchProxy.Instance.CreateMarch(cell, MarchSubType.BUILD_FOG_TOWER, new Dictionary<int, int>(), 0, cost, 0, 0, obj.id);
        }
        else
        {
            //派遣队列已经满了
            GKAlert.Show("alert.notice.marchslot.full", string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
        }
    }

    void OnMarchBuildTowerCallback(INotification noti)
    {
        GKFrameManager.Instance.Hide("build_fog_tower_dialog");
    }
    protected override void OnCreate(object data)
    {
        this.SetTitle(I18n.T("dialogs.createmaptower.title"));
        MapTowerVO vo = new MapTowerVO();
        // The create data must be an int[] with x at index 0 and y at index 1, because both the
        // view's march time and the march cell read those indexes.
        vo.pos = data as int[];
        vo.listTower = MapFogProxy.Instance.GetSelfTowerList();
        BuildFogTower.SetData(vo);
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, System.Action<INotification>> dic = new Dictionary<string, System.Action<INotification>>();
        // This entry is what lets OnMarchBuildTowerCallback close the dialog after a successful
        // build.
        dic.Add("build_tower_successed", OnMarchBuildTowerCallback);
        return dic;
    }

    public BuildFogTower BuildFogTower
    {
        get
        {
            return ViewComponent as BuildFogTower;
        }
    }

}
