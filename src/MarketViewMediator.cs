/*
 * Connects the resource-help view to march creation. Registering subscribes to the view's
 * OnResHelpHandler, and removal unsubscribes. A help request shows a confirm dialog naming the
 * target player, and confirming creates a transport march that carries the view's after-tax
 * amounts to the target city. The RESOURCE_HELP_NOTICE notification shows a success toast and
 * clears the view for the next send.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;

public class MarketViewMediator : GKContentMediator
{

    public new const string NAME = "MarketViewMediator";
    public MarketViewMediator(System.Object viewComponent) : base(NAME, viewComponent) { }

    public MarketView MarketView { get { return this.ViewComponent as MarketView; } }

    public override void OnRegister()
    {
        base.OnRegister();

        this.MarketView.OnResHelpHandler += OnResourceHelp;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        this.MarketView.OnResHelpHandler -= OnResourceHelp;
    }

    protected override void OnCreate(object data)
    {
        this.MarketView.initData(data as MarketHelpInfo);
    }

    void OnResourceHelp(int PlayerID, string Name)
    {
        // Without a free march slot, no confirm dialog is offered and a slot-full alert appears
        // instead.
        if (!MarchProxy.Instance.MarchWorkerFull())
        {
            string msg = SELSAVIO.I18N.I18n.T("confirm.notice.market.trade", new Dictionary<string, object>() { { "name", Name } });
            GKAlert.Show(msg, SELSAVIO.I18N.I18n.T("common.alert"),
                WelveLia.ALERT_LEVEL.NOTICE, 6,
                SELSAVIO.I18N.I18n.T("common.confirm"),
                delegate
                {
                    // The target cell and amounts are read from the view when the player confirms,
                    // not when the dialog opens.
                    WelveLia.MapCellVO targetVO = new WelveLia.MapCellVO();
                    Dictionary<int, int> res = new Dictionary<int, int>();
                    targetVO.obj_type = 2;


                    targetVO.localX = MarketView.target_posX;
                    targetVO.localY = MarketView.target_posY;
                    targetVO.obj_id = MarketView.target_cityID;


                    // Keys 1–4 carry the after-tax food, wood, stone and ore amounts, keys 5 and 6
                    // are sent as zero, and the troop dictionary is empty.
                    res.Add(1, MarketView.tax_food);
                    res.Add(2, MarketView.tax_wood);
                    res.Add(3, MarketView.tax_stone);
                    res.Add(4, MarketView.tax_ore);
                    res.Add(5, 0);
                    res.Add(6, 0);
                    MarchProxy.Instance.CreateMarch(targetVO,
                                       MarchSubType.TRANSPORT,
                                       new Dictionary<int, int>(),
                                       0,
                                       res,
                                       0,
                                       0,
                                       0);
                }, delegate
                {
                }, SELSAVIO.I18N.I18n.T("common.cancel"), NGUIText.Alignment.Center);

        }
        else
        {
            GKAlert.Show("alert.notice.marchslot.full", string.Empty,
                WelveLia.ALERT_LEVEL.NOTICE, 2,
                string.Empty);
        }
    }

    void ResuceHelpNotice(SELSAVIO.MVC.INotification noti)
    {
        MarketNotification notification = noti as MarketNotification;
        ToasterProxy.Instance.ParseToaster("toaster.market.trade.success", new Dictionary<string, object>() { { "name", notification.name } });
        // Resets the amounts so the next request starts from zero.
        this.MarketView.Clear();
    }

    public override System.Collections.Generic.IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>()
        {
            {"RESOURCE_HELP_NOTICE",ResuceHelpNotice},
        };
    }
}
