/*
 * Connects the trap detail view to the game services. It subscribes to the view's train events on
 * register and unsubscribes on remove. It fills the view with isInit set on create and on back,
 * and refreshes it without isInit when a worker starts, a worker finishes or traps update. A build
 * with enough resources sends a train request directly; otherwise a quick shop window covers the
 * shortfall with gold first.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO.MVC;
using GKView;
using System;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO;

public class TrapInfoViewMediator : GKContentMediator
{
    public const string NAME = "TrapInfoViewMediator";

    public TrapInfoView TrapInfoView
    {
        get { return (ViewComponent as TrapInfoView); }
    }

    public TrapInfoViewMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        TrapInfoView.OnTrainHandler += OnTrainHandler;
        TrapInfoView.OnTrainNowHandler += OnTrainNowHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        TrapInfoView.OnTrainHandler -= OnTrainHandler;
        TrapInfoView.OnTrainNowHandler -= OnTrainNowHandler;
    }

    protected override void OnCreate(object data)
    {
        TrapInfoView.SetData(data, true);
    }

    protected override void OnBack(object data)
    {
        TroopVO tTroopVO = data as TroopVO;
        // CanTrain is recomputed from the current city defense research level, the same test
        // TrapCellItem.checkLock applies, before the view picks its panels.
        if (ResearchProxy.Instance.getCityDefResearchLevel(tTroopVO.unitGDS.REQ_SCIENCE.ToString()) > 0)
        {
            tTroopVO.CanTrain = true;
        }
        else
        {
            tTroopVO.CanTrain = false;
        }
        TrapInfoView.SetData(tTroopVO, true);
    }

    private void OnTrainHandler(TroopVO obj, int trainNum)
    {
        // IsCanTrain reflects the costs computed for the last applied trainNum, so the
        // affordability test matches the requested amount.
        if (TrapInfoView.IsCanTrain)
        {
            Worker worker = CityProxy.Instance.FindIdleWorkers(obj, trainNum);
            NetProxy.Instance.OnTrain(worker.id, trainNum, obj);
        }
        else
        {
            // The view's totals are passed as the full needs. The callback sends the Diff values
            // and the gold the shop reports, and only if the player holds that much gold.
            GKView.QuickShopVO tQuickShopVO = new GKView.QuickShopVO(null, TrapInfoView.totalFood, TrapInfoView.totalWood, TrapInfoView.totalStone, TrapInfoView.totalOre, delegate(QuickShopVO vo, int gold)
            {
                //或取用户金币数量 判断金币是否足够支付
                if (PlayerProxy.Instance.HasEnoughGold(gold))
                {
                    Worker worker = CityProxy.Instance.FindIdleWorkers(obj, trainNum);
                    Dictionary<string, int> dictionary = new Dictionary<string, int>();
                    dictionary.Add("food", vo.DiffFood);
                    dictionary.Add("wood", vo.DiffWood);
                    dictionary.Add("stone", vo.DiffStore);
                    dictionary.Add("ore", vo.DiffOre);
                    dictionary.Add("gold", gold);
                    NetProxy.Instance.OnTrain(worker.id, trainNum, obj, dictionary);
                }
            });
            QuickWindow.instance.Show("quick_shop", tQuickShopVO);
        }
    }

    //加速陷阱训练
    private void OnTrainNowHandler(TroopVO obj, int trainNum)
    {
        NetProxy.Instance.OnInstantTrain(trainNum, obj, TrapInfoView.instantTrainGold);
    }

    private void OnTrainCancelHandler(TroopVO obj)
    {
    }

    public override System.Collections.Generic.IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
            {"worker_start", UpdateTraps},
            {"finishworker", UpdateTraps},
            {"updateTraps", UpdateTraps}
        };
    }

    void UpdateTraps(INotification obj)
    {
        // The trap is looked up again by type_id so the view gets current values; when it is not
        // found, the view is left as it is.
        TroopVO tTroopVO = CityProxy.Instance.City.FindTrapById(TrapInfoView.trap.type_id);
        if (tTroopVO != null)
        {
            TrapInfoView.SetData(tTroopVO);
        }
    }
}
