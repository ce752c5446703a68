/*
 * Mediator for the reinforcement confirmation popup: on registration it subscribes to the view's
 * cancel and reinforce events, OnCreate titles the window and passes the EmbassyCapacityVO to the
 * view, and a reinforce request becomes a march target that opens troop selection.
 */
using System;
using System.Collections.Generic;

public class ReinforceConfirmMediator : GKContentMediator
{
    public new const string NAME = "ReinforceConfirmMediator";

    public ReinforceConfirmMediator(object viewComponent) : base(ReinforceConfirmMediator.NAME, viewComponent) {

    }

    public override void OnRegister()
    {
        base.OnRegister();
        this.ReinforceConfirm.cancelHandler += CancelHandler;
        this.ReinforceConfirm.reinforceHandler += ReinforceHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    private void CancelHandler() {
        GKFrameManager.Instance.Hide("reinforce_confirm");
    }

    /// <summary>
    /// Builds a map cell for the target city from the capacity data and starts a reinforce march
    /// with the remaining capacity; inside the city the march does not jump to the map. The confirm
    /// popup is hidden once troop selection opens.
    /// </summary>
    private void ReinforceHandler(GKView.EmbassyCapacityVO capacityVO) {
        WelveLia.MapCellVO node = new WelveLia.MapCellVO();
        node.localX = capacityVO.x;
        node.localY = capacityVO.y;
        node.obj_type = 2;
        node.obj_id = capacityVO.cityId;
        GKView.MarchVO param = new GKView.MarchVO(MarchSubType.REINFORCE, node, capacityVO.leftCapacity, 0, 0, true);
        if (SceneProxy.Instance.inCity()) {
            param.isJumpToMap = false;
        }
        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", param, "popbigwindow");
        GKFrameManager.Instance.Hide("reinforce_confirm");
    }

    protected override void OnCreate(object data)
    {
        GKView.EmbassyCapacityVO capacityVO = data as GKView.EmbassyCapacityVO;
        SetTitle(SELSAVIO.I18N.I18n.T("common.reinforce"));
        this.ReinforceConfirm.SetData(capacityVO);
    }

    public override IDictionary<String, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        IDictionary<String, Action<SELSAVIO.MVC.INotification>> map = new Dictionary<String, Action<SELSAVIO.MVC.INotification>>();

        return map;
    }

    public ReinforceConfirm ReinforceConfirm
    {
        get { return ViewComponent as ReinforceConfirm; }
    }
}
