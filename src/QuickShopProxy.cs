/*
 * Turns remaining times and resource amounts into gold prices through the Utils conversion
 * helpers, and runs a worker's instant job finish through NetProxy. OnInstantJob prices the
 * worker's remaining time with CostTimeGold and sends that price with the request. On success it
 * broadcasts "finishworker" and then calls the caller's callback. CostTimeGoldForFree prices only
 * the time left after the building free time from ItemProxy is taken off.
 */
using System;
using UnityEngine;
using GKServer;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using WelveLia;

public class QuickShopProxy : Proxy
{
    public new const string NAME = "QuickShopProxy";
    public QuickShopProxy() : base(NAME)
    {
    }

    public override void OnRegister()
    {

    }
    public override void OnRemove()
    {

    }

    public static QuickShopProxy Instance
    {
        get { return (Facade.Instance.RetrieveProxy(NAME) as QuickShopProxy); }
    }

    public int GetInstantGoldByTime(int leftTime)
    {
        return Utils.Time2Gold(leftTime);
    }

    /// <summary>
    /// An amount of zero or less costs 0 gold and never reaches Utils.Food2Gold. The wood, stone
    /// and ore variants below use the same guard.
    /// </summary>
    public int GetInstantGoldByFood(int food)
    {
        int num = 0;
        if (food > 0)
        {
            num = Utils.Food2Gold(food);
        }

        return num;
    }

    public int GetInstantGoldByWood(int wood)
    {
        int num = 0;
        if (wood > 0)
        {
            num = Utils.Wood2Gold(wood);
        }

        return num;
    }

    public int GetInstantGoldByStone(int stone)
    {
        int num = 0;
        if (stone > 0)
        {
            num = Utils.Stone2Gold(stone);
        }

        return num;
    }

    public int GetInstantGoldByOre(int ore)
    {
        int num = 0;
        if (ore > 0)
        {
            num = Utils.Ore2Gold(ore);
        }

        return num;
    }

    /// <summary>
    /// The price and the time sent both come from worker.Lefttime at the moment of the call. The
    /// server's error details are dropped, and only the caller's error action runs.
    /// </summary>
    public void OnInstantJob(WelveLia.Worker worker, Action callback, Action error)
    {
        int num2 = CostTimeGold(worker);
        NetProxy.Instance.OnInstantJob(worker, worker.Lefttime, num2, delegate()
        {
            this.SendNotification(new WorkerNotication("finishworker", worker));
            callback.Invoke();
        }, delegate (SELSAVIO.Net.ServerPacket.Error obj)
        {
            error.Invoke();
        });
    }

    public int CostTimeGold(WelveLia.Worker worker)
    {
        int num = 0;
        if (worker != null && worker.Lefttime > 0)
        {
            num = QuickShopProxy.Instance.GetInstantGoldByTime(worker.Lefttime);
        }
        return num;
    }
    public int CostTimeGoldForFree(WelveLia.Worker worker)
    {
        int num = 0;
        // Example: Lefttime 300 with a free time of 300 or more gives a leftTime of 0 or less, so
        // the cost stays 0. A null worker also costs 0.
        int leftTime = worker == null ? 0 : worker.Lefttime - ItemProxy.Instance.getBuildingFreeTime();
        if (worker != null && leftTime > 0)
        {
            num = Utils.Time2Gold(leftTime);
        }
        return num;
    }
}
