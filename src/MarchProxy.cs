/*
 * Works out where a marching troop is on its map line, how long a march takes and how much it has
 * gathered, and starts new marches from the player's city. GetMarchLinePosition splits a march
 * into a start-to-corner leg and a corner-to-end leg and places the troop by server time.
 * CheckProtection shows warnings before handing its callback a flag: 1 after the player accepts
 * breaking the peace shield, otherwise 0. CreateMarch needs an idle march worker and a three-point
 * path before it hands the march to NetProxy. The rally notification methods either send a
 * notification at once or queue it until loading ends.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;

/// <summary>
/// Registered in the facade under NAME; the Instance property looks it up on every access rather
/// than caching it.
/// </summary>
public class MarchProxy : Proxy
{
    public const string NAME = "MarchProxy";

    public MarchProxy() : base(NAME)
    {
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
        UnityEngine.Debug.Log(NAME);
    }

    public static MarchProxy Instance
    {
        get
        {
            // The as cast yields null if whatever is stored under NAME is not a MarchProxy.
            return Facade.Instance.RetrieveProxy(NAME) as MarchProxy;
        }
    }

    /// <summary>
    /// 获取行军线上部队的坐标
    /// </summary>
    public UnityEngine.Vector3 GetMarchLinePosition(int start_time, int end_time, int start_x, int start_y,
      int corner_x, int corner_y, int end_x, int end_y)
    {
        // Stays zero when a straight march is past end_time, so callers get the origin rather than
        // a point on the line.
        UnityEngine.Vector3 position = UnityEngine.Vector3.zero;
        MapLayout layout = MapProxy.Instance.Layout;

        UnityEngine.Vector3 start = layout.MapCoordToPixel(start_x, start_y);
        UnityEngine.Vector3 corner = layout.MapCoordToPixel(corner_x, corner_y);
        UnityEngine.Vector3 end = layout.MapCoordToPixel(end_x, end_y);

        float distance1 = (corner - start).magnitude;
        // This second length is measured from corner to end.
        float distance2 = (end - corner).magnitude;

        int totalTime = end_time - start_time;

        // The corner is reached after a share of the total time equal to the first leg's share of
        // the total length. For example, start 0, end 100, leg lengths 30 and 70 give cornerTime 0
        // + floor(100 / 100 * 30) = 30.
        int cornerTime = start_time + UnityEngine.Mathf.FloorToInt(totalTime / (distance1 + distance2) * distance1);

        // A corner is used only when both of its coordinates are non-zero; otherwise the march is
        // treated as one straight leg from start to end.
        if (corner_x != 0 && corner_y != 0)
        {
            if (Settings.ServerTime <= cornerTime)
            {
                // Fraction of the first leg already covered; with start 0, cornerTime 30 and
                // ServerTime 15 it is 0.5, placing the troop halfway to the corner.
                float ratio = (Settings.ServerTime - start_time) * 1.0f / (cornerTime - start_time);
                UnityEngine.Vector3 v = (corner - start) * ratio + start;
                // The height is always set to 5, whatever height MapCoordToPixel returned.
                position = new UnityEngine.Vector3(v.x, 5f, v.z);
            }
            else
            {
                // Same interpolation on the second leg, measured from cornerTime up to end_time.
                float ratio = (Settings.ServerTime - cornerTime) * 1.0f / (end_time - cornerTime);
                UnityEngine.Vector3 v = (end - corner) * ratio + corner;
                position = new UnityEngine.Vector3(v.x, 5f, v.z);
            }

        }
        else
        {
            if (Settings.ServerTime <= end_time)
            {
                float ratio = (Settings.ServerTime - start_time) * 1.0f / (end_time - start_time);
                UnityEngine.Vector3 v = (end - start) * ratio + start;
                position = new UnityEngine.Vector3(v.x, 5f, v.z);
            }
        }

        return position;
    }

    private bool hasOtherMarchLine(MapCellVO mapCell)
    {
        // True only when some march in the map's library ends on this cell and belongs neither to
        // this player nor to the same alliance.
        Dictionary<long, MarchLineVO> marchLineLib = MapProxy.Instance.marchLineLib;
        bool have = false;
        if (marchLineLib == null)
        {
            have = false;
        }
        else
        {
            foreach (var pair in marchLineLib)
            {
                MarchLineVO line = pair.Value as MarchLineVO;
                if (line.endX == mapCell.localX && line.endY == mapCell.localY && !line.self && !line.isSameAlliance)
                {
                    have = true;
                    break;
                }
            }
        }
        return have;
    }

    public bool HaveTroops(Dictionary<int, int> troops)
    {
        bool have = true;
        // A null or empty dictionary means no troops.
        if (troops == null || troops.Count == 0)
        {
            have = false;
        }
        else
        {
            int troopCount = 0;
            foreach (var pair in troops)
            {
                // Counts are summed, so {1: 5, 2: 0} gives 5 and true, while all-zero counts give
                // false.
                troopCount += pair.Value;
            }
            have = troopCount > 0;
        }
        return have;
    }

    /// <summary>
    /// 检查保护罩和其他行军
    /// </summary>
    public void CheckProtection(MapCellVO mapCell, Action<int> action)
    {
        //是否有PeaceShield状态
        if (CityProxy.Instance.HaveProtection() && mapCell.IsByOtherPlayerOccupy && !mapCell.IsSameAlliance)
        {
            // Own protection is active and the target belongs to another player outside the
            // alliance: continuing passes 1 to the callback, and cancelling only logs.
            GKAlert.Show(I18n.T("redconfirm.warning.break.protection"), I18n.T("common.warning"),
                WelveLia.ALERT_LEVEL.WARNING, 6,
                 I18n.T("common.continue"), () =>
                 {
                     action(1);
                 }, () =>
                 {
                     UnityEngine.Debug.Log("cancel");
                 }, I18n.T("common.cancel"));
        }
        else
        {
            //检查点是否已有行军线
            if (mapCell.isResource || mapCell.IsEmpty)
            {
                // Only resource or empty cells are checked for a hostile march already heading
                // there.
                if (hasOtherMarchLine(mapCell))
                {
                    GKAlert.Show(I18n.T("redconfirm.warning.march.target"), I18n.T("common.warning"),
                         WelveLia.ALERT_LEVEL.WARNING, 6,
                         I18n.T("common.continue"), () =>
                         {
                             action(0);
                         },
                         () =>
                         {
                             UnityEngine.Debug.Log("cancel");
                         }, I18n.T("common.cancel"));
                    // Returning here means the callback runs only if the player picks continue in
                    // the alert.
                    return;
                }
            }

            // No warning was needed, so the callback runs at once with 0.
            action(0);
        }
    }

    public void CreateMarch(MapCellVO mapCell, MarchSubType subType, Dictionary<int, int> troops, int do_break_peaceshield,
        Dictionary<int, int> resources = null, int rallyTime = 0, long targetJobId = 0, int towerID = 0)
    {
        // With no idle march worker the method does nothing and shows no message; MarchWorkerFull
        // is the check that alerts.
        Worker worker = CityProxy.Instance.GetIdleMarchWorker();
        if (worker != null)
        {
            MarchLineVO march_line = new MarchLineVO();

            MapCoord start = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
            MapCoord target = new MapCoord(mapCell.localX, mapCell.localY);
            // The path is read as exactly start, corner and end, so it must hold at least three
            // coordinates.
            List<MapCoord> path = MapVO.FindPath(start, target);
            march_line.startX = path[0].x;
            march_line.startY = path[0].y;
            march_line.cornerX = path[1].x;
            march_line.cornerY = path[1].y;
            march_line.endX = path[2].x;
            march_line.endY = path[2].y;

            march_line.avatar = PlayerProxy.Instance.Avatar;

            NetProxy.Instance.OnCreateMarch(worker, subType, march_line, mapCell, troops, do_break_peaceshield, 0, resources, rallyTime, targetJobId, towerID);
        }

    }

    public int GetGethed(int speed, int start_time)
    {
        // Speed is per hour and becomes per second. For example, speed 3600 with 10 seconds
        // elapsed gives 10.
        float fSpeed = speed / 3600.0f;
        int fTime = Settings.ServerTime - start_time;
        return UnityEngine.Mathf.FloorToInt(fTime * fSpeed);
    }

    public int GetMarchTime(Dictionary<String, int> troops, int startX, int startY, int endX, int endY)
    {
        List<TroopVO> lst = new List<TroopVO>();
        foreach (var kv in troops)
        {
            // Keys are troop ids as strings; the counts in the values play no part in the time.
            lst.Add(TroopProxy.Instance.GetTroopVOById(Convert.ToInt32(kv.Key)));
        }
        return GetMarchTime(lst, startX, startY, endX, endY);
    }

    public int GetMarchTime(List<TroopVO> troops, int startX, int startY, int endX, int endY)
    {
        MapCoord start = new MapCoord(startX, startY);
        MapCoord target = new MapCoord(endX, endY);
        int length = start.Distance(target);
        return GetMarchTime(troops, length);
    }

    public int GetMarchTime(List<TroopVO> troops, int length)
    {
        int time = 0;

        // The slowest troop sets the march speed. With an empty list the speed stays at
        // float.MaxValue, which still passes the positive check below.
        float speed = float.MaxValue;
        foreach (TroopVO troop in troops)
        {
            if (speed > troop.Speed)
            {
                speed = troop.Speed;
            }
        }

        // A slowest speed of zero or less gives a march time of 0.
        if (speed > 0)
        {
            // The speed is run through the TROOP_MARCH_SPEED property before MarchLineVO converts
            // length and speed to a time.
            speed = PropertyProxy.Instance.GetProperty1(PropertyConstants.TROOP_MARCH_SPEED, speed);
            time = MarchLineVO.MarchTime(length, speed);
        }

        return time;
    }

    public int GetMarchTime(float speed, int startX, int startY, int endX, int endY)
    {
        MapCoord start = new MapCoord(startX, startY);
        MapCoord target = new MapCoord(endX, endY);

        int length = start.Distance(target);

        // Unlike the troop-list overloads, the given speed is used as is, without the property
        // lookup.
        int time = MarchLineVO.MarchTime(length, speed);
        return time;
    }

    public Worker GetReinforceMarch(long objId)
    {
        Worker worker = null;
        List<Worker> lstMarchWorker = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
        foreach (Worker item in lstMarchWorker)
        {
            // Returns the first march worker whose march targets objId, or null when none does.
            if (item.marchWorker != null && item.marchWorker.target_objid == objId)
            {
                worker = item;
                break;
            }
        }

        return worker;
    }

    public bool MarchWorkerFull()
    {
        Worker worker = CityProxy.Instance.GetIdleMarchWorker();
        if (worker == null)
        {
            // Shows a notice and reports full when no idle march worker is left.
            GKAlert.Show(I18n.T("alert.notice.marchslot.full"), string.Empty,
                 WelveLia.ALERT_LEVEL.NOTICE, 2);
            return true;
        }

        return false;
    }


    /// <summary>
    /// 是否是联盟战争
    /// </summary>
    public bool InRallyWar(MarchLineVO marchLine)
    {
        // Only the four rally subtypes can count, and then only when the march is of the same
        // alliance; every other subtype gives false.
        MarchSubType sub_type = (MarchSubType)marchLine.march_type;
        Boolean inRallyWar = false;
        switch (sub_type)
        {
            case MarchSubType.RALLY_JOIN:
            case MarchSubType.RALLY_ATTACK_MASTER:
            case MarchSubType.RALLY_ATTACK_SLAVE:
            case MarchSubType.RALLY_ATTACK_DONE:
                {
                    inRallyWar = marchLine.isSameAlliance;
                }
                break;
        }
        return inRallyWar;
    }

    public void NotifyRallyInfo(List<string> rallies)
    {
        if (rallies != null)
        {
            foreach (var rallyType in rallies)
            {
                // A missing StartUpProxy is treated like finished loading; during loading, the
                // types are queued in uiNotifies.
                if (StartUpProxy.Instance == null || StartUpProxy.Instance.LoadingStep == LoadingStep.LOADING_OK)
                {
                    MessageProxy.Instance.SendRallyNotification(rallyType);
                }
                else
                {
                    MessageProxy.Instance.uiNotifies.Add(rallyType);
                }
            }
            // The alliance tip list is refreshed once after the loop, even for an empty list.
            AllianceTipProxy.Instance.GetTipList();
        }
    }

    public void NotifyRallyInfo(string rallyType)
    {
        // A null or empty type is ignored; otherwise it goes through the list overload.
        if (!string.IsNullOrEmpty(rallyType))
        {
            NotifyRallyInfo(new List<string>() { rallyType });
        }
    }
}
