/*
 * Keeps the client list of wounded troops held in the hospital and their cure counts, driven by
 * server data. SeedInitHospital requests the state, then SeedHospital merges hold and cure counts,
 * fills the object cache and hands the list to CityProxy. SeedHospital adds, updates or removes
 * entries, resorts when membership changed and notifies views; CollectHospital updates cure counts
 * only. A stack keeps HospitalTroopVO objects for reuse. Other helpers total wounded troops,
 * compute how many can be healed from given resources and build TroopVO lists.
 */
using System;
using SELSAVIO.MVC;
using System.Collections.Generic;
using WelveLia;
using GKServer;
using System.Timers;
using SELSAVIO.Net;

public class HospitalProxy : Proxy
{
    public new const string NAME = "HospitalProxy";
	/// <summary>
	/// Size limit that the GC methods check before pushing an object onto the cache.
	/// </summary>
	public const int CACHE_MAX = 10;

    public List<HospitalTroopVO> hospitalTroops;
	public Stack<HospitalTroopVO> caches;

    public HospitalProxy() : base(NAME)
    {
        hospitalTroops = new List<HospitalTroopVO>();

		caches = new Stack<HospitalTroopVO>();
    }

	#region Framework

    public override void OnRegister() { }

    public override void OnRemove() { }

    #endregion 

    public static HospitalProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as HospitalProxy;
        }
    }


    public void SeedInitHospital()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Request 13070 with an empty payload; the callback merges data, fills the cache and then
        // initialises hospital workers, so the workers see the updated list.
        GKNet.Instance.Send<ReceiveHospitalTroopVO>(NetAPI.GAME_SERVER, 13070, data,
                (ReceiveHospitalTroopVO obj) =>
        {
			SeedHospital(obj.hold_troops,obj.cure_troops);
			cacheHospitalTroop();
			CityProxy.Instance.initHospitalWorkers(hospitalTroops);
                    return;
                },
                null);
    }

    /// <summary>
    /// Keys are troop type ids as strings, and Convert.ToInt32 throws on a non-numeric key. A
    /// positive hold count creates or updates an entry, and zero or less removes it and returns it
    /// to the cache. Cure counts apply only to entries present after the hold pass; for example,
    /// hold {"101":5,"102":0} keeps 101 and removes 102.
    /// </summary>
    public void SeedHospital(Dictionary<string, int> hold_troops, Dictionary<string, int> cure_troops = null)
    {
        bool isadd = false;
        if (hold_troops != null)
        {
            foreach (KeyValuePair<string, int> item in hold_troops)
            {
                int type_id = Convert.ToInt32(item.Key);
                int holdnum = item.Value;
                if (holdnum > 0)
                {
                    HospitalTroopVO vo = hospitalTroops.Find(t => t.type_id == type_id);
                    if (vo == null)
                    {
                        vo = new HospitalTroopVO();
                        vo.troopVO = CityProxy.Instance.City.FindTroopById(type_id);//初始化troopvo
                        vo.hold_count = holdnum;
                        hospitalTroops.Add(vo);
						// Set on removal as well, so a resort happens only when membership
						// changes, not on count updates.
						isadd = true;
                    }
                    else
                    {
                        vo.hold_count = holdnum;
                    }
                }
                else
                {
                    HospitalTroopVO holdVO = hospitalTroops.Find(t => t.type_id == type_id);
                    if (holdVO != null)
                    {
						GCHospitalTroopVO(holdVO);
                        hospitalTroops.Remove(holdVO);
						isadd = true;
                    }
                }
            }
        }

        if (cure_troops != null)
        {
            foreach (KeyValuePair<string, int> item in cure_troops)
            {
				int type_id = Convert.ToInt32(item.Key);
				int curenum = item.Value;
                HospitalTroopVO vo = hospitalTroops.Find(t => t.type_id == type_id);
                if (vo != null)
                {
                    vo.cure_count = curenum;
                }
            }
        }

        if (isadd)
        {
			sortHospitalTroops();
        }
        // Both notifications go out on every call, even if nothing changed.
        this.SendNotification(new DefaultNotication("updateTroops"));
        this.SendNotification(new DefaultNotication("updateHospitalTroops"));
    }

	/// <summary>
	/// Null or empty input resets every cure count to 0; otherwise only listed types change and the
	/// rest keep their counts.
	/// </summary>
	public void CollectHospital(Dictionary<string, int> cure_troops)
	{
		if(cure_troops == null || cure_troops.Count == 0)
		{
			foreach(HospitalTroopVO vo in hospitalTroops)
			{
				vo.cure_count = 0;
			}
		}
		else
		{
			foreach (KeyValuePair<string, int> item in cure_troops)
            {
				int type_id = Convert.ToInt32(item.Key);
				int curenum = item.Value;
                HospitalTroopVO vo = hospitalTroops.Find(t => t.type_id == type_id);
                if (vo != null)
                {
                    vo.cure_count = curenum;
                }
            }
		}
	}


    /**
     * 排序
     * **/
    public void sortHospitalTroops()
    {
        // Higher Level first, then ascending Type.
        hospitalTroops.Sort(delegate(HospitalTroopVO t1, HospitalTroopVO t2)
        {

            if (t1.Level > t2.Level) return -1;
            if (t1.Level < t2.Level) return 1;
            if (t1.Type > t2.Type) return 1;
            if (t1.Type < t2.Type) return -1;
            return 0;
        });
    }


	/**得到受伤的军队数量
     * **/
    public int getWoundedTroops()
    {
        // Sums hold counts only; cure counts are not included, and an empty list gives 0.
        int count = 0;
        foreach (HospitalTroopVO vo in hospitalTroops)
        {
             count += vo.hold_count;
        }
        return count;
    }

	/// <summary>
	/// Pushes CACHE_MAX fresh objects on every call without checking the current stack size.
	/// </summary>
	private void cacheHospitalTroop()
	{
		for (int i = 0; i < CACHE_MAX; i++)
		{
			caches.Push(new HospitalTroopVO());
		}
	}

	/// <summary>
	/// Pushes until the cache reaches CACHE_MAX, then clears the passed list either way, so objects
	/// beyond capacity are simply dropped.
	/// </summary>
	public void GCHospitalTroopVO(List<HospitalTroopVO> vos)
	{
		foreach(HospitalTroopVO vo in vos)
		{
			if (caches.Count < CACHE_MAX)
			{
				caches.Push(vo);
			}
			else
			{
				break;
			}
		}
		vos.Clear();
	}

	public void GCHospitalTroopVO(HospitalTroopVO vo)
	{
		if (caches.Count < CACHE_MAX)
		{
			caches.Push(vo);
		}
	}

	/// <summary>
	/// Objects pushed back by GCHospitalTroopVO are not reset here, so a reused object keeps its
	/// earlier field values.
	/// </summary>
	public HospitalTroopVO getCacheHospitalTroopVO()
	{
		HospitalTroopVO vo = null;
		if (caches.Count > 0)
		{
			vo = caches.Pop();
		}
		if (vo == null)
		{
			vo = new HospitalTroopVO();
		}
		return vo;
	}

	/**得到盟治疗消耗资源后 可以继续治疗的 这个兵种的 数量**/
	public int canHealTroopCount(int food, int wood, int stone, int ore, HospitalTroopVO vo)
	{
		int food_per = vo.cost_food_heal;
		int wood_per = vo.cost_wood_heal;
		int stone_per = vo.cost_stone_heal;
		int ore_per = vo.cost_ore_heal;
		// Result is the minimum over the four resources of amount divided by unit cost, and a zero
		// cost puts no limit on that resource. Food 1000 at 10, wood 300 at 5, stone cost 0 and
		// ore 50 at 2 give min(100, 60, 25) = 25. All costs zero give 999999999.
		int healNum = food_per == 0 ? 999999999 : food / food_per;
		healNum = Math.Min(healNum, wood_per == 0 ? healNum : wood / wood_per);
		healNum = Math.Min(healNum, stone_per == 0 ? healNum : stone / stone_per);
		healNum = Math.Min(healNum, ore_per == 0 ? healNum : ore / ore_per);
		return healNum;
	}

	public void hideHospitalUI()
	{
		GKFrameManager.Instance.Hide(HospitalListDialog.NAME);
	}

	public List<TroopVO> getHealingTroops()
	{
		List<TroopVO> list = new List<TroopVO>();
		foreach(HospitalTroopVO vo in Instance.hospitalTroops)
		{
			// One TroopVO per hospital entry, carrying its hold count and the not-moved status.
			TroopVO rt_vo = new TroopVO();
			rt_vo.city = CityProxy.Instance.City;
			rt_vo.type_id = Convert.ToInt32(vo.troopVO.type_id);
			rt_vo.count = vo.hold_count;
			rt_vo.status = (int)TroopStatus.NOT_MOVED;
			list.Add(rt_vo);
		}
		Worker hospitalWorker = CityProxy.Instance.getHospitalWorker();
		// Troops on the hospital worker are added only when the worker exists, is not busy and has
		// a troop map.
		if(hospitalWorker != null && !hospitalWorker.isBusy && hospitalWorker.hospitalWorker != null && hospitalWorker.hospitalWorker.troops != null)
		{
			foreach(KeyValuePair<string,int> item in hospitalWorker.hospitalWorker.troops)
			{
				TroopVO rt_vo = new TroopVO();
				rt_vo.city = CityProxy.Instance.City;
				rt_vo.type_id = Convert.ToInt32(item.Key);
				rt_vo.count = item.Value;
				rt_vo.status = (int)TroopStatus.NOT_MOVED;
				list.Add(rt_vo);
			}
		}
		return  list;
	}

	public void showHospitalFinishToaster(int troopCount)
	{
		// No toast is shown for a count of zero or less.
		if(troopCount > 0)
		{
			Dictionary<string, object> textMap = new Dictionary<string, object>();
			textMap["count"] = troopCount;
			ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.hospital.heal_finished", textMap), "ico_hospital", 0);
		}
	}
}
