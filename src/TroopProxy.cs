/*
 * Maps production buildings to troop categories and builds troop lists for them.
 * FindTroopListByBuildingType combines the city's own troops with counts that GetOutSideTroops
 * rebuilds from busy march workers, and writes the combined figure into totalCount. GetTroopVOById
 * builds a bare TroopVO carrying only the type id, and ShowTrainFinishToaster uses it to get the
 * troop name for the finished-training toast.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;
using System.Collections.Generic;
public class TroopProxy : Proxy
{
	public const string NAME = "TroopProxy";

	public TroopProxy() : base("TroopProxy")
	{
	}
	
	public override void OnRegister ()
	{
	}
	
	public override void OnRemove ()
	{		
	}

	public static TroopProxy Instance 
	{
		get 
		{ 
			return Facade.Instance.RetrieveProxy(NAME) as TroopProxy;
		}
	}

	/// <summary>
	/// Keys are building type ids, and walls map to traps. Any other id makes the lookups in
	/// GetTroopTypeByBuildingType and FindTroopListByBuildingType throw KeyNotFoundException.
	/// </summary>
	private Dictionary<int , TroopTypeConstants> troopMap = new Dictionary<int , TroopTypeConstants>()
	{
		{(int)BuildingConstants.BARRACKS , TroopTypeConstants.BARRACKS},
		{(int)BuildingConstants.RANGE , TroopTypeConstants.RANGE},
		{(int)BuildingConstants.STABLES , TroopTypeConstants.STABLES},
		{(int)BuildingConstants.CHARIOT , TroopTypeConstants.CHARIOT},
		{(int)BuildingConstants.WALLS , TroopTypeConstants.TRAP}
	};
	
	public TroopVO GetTroopVOById(int troopType)
	{
		TroopVO vo = new TroopVO();
		vo.type_id = troopType;
		return vo;
	}
	
	public void ShowTrainFinishToaster(TroopWorker trainworker)
	{
		Dictionary<string,object> toasterdata = new Dictionary<string, object>();
		toasterdata["playername"] = PlayerProxy.Instance.Name;
		toasterdata["num"] = trainworker.t_count;
		toasterdata["troopname"] = TroopProxy.Instance.GetTroopVOById(trainworker.t_type).name;
		ToasterProxy.Instance.ShowToaster(I18n.T("toaster.troop.finished",toasterdata));
	}
	
	public TroopTypeConstants GetTroopTypeByBuildingType(int type_id)
	{
		return troopMap[type_id];
	}
	
	/// <summary>
	/// Merges troops at home with those out marching. totalCount is home plus outside, e.g. 100
	/// home and 40 marching gives 140; each march adds to the running total.
	/// </summary>
	public List<TroopVO> FindTroopListByBuildingType(int type_id)
	{
		TroopTypeConstants troop_type = troopMap[type_id];
		List<TroopVO> troops = CityProxy.Instance.City.troops.FindAll(t => t.TroopType == troop_type);
		List<TroopVO> outSideTroops = GetOutSideTroops().FindAll(t => t.TroopType == troop_type);
		foreach(TroopVO troop in troops)
		{
			// These are the city's own TroopVO objects, so totalCount is reset on each call;
			// without the reset, march counts from earlier calls would pile up.
			troop.totalCount = troop.count;
		}
		foreach(TroopVO troop in outSideTroops)
		{
			// Entries added earlier in this loop are also searched. So if marches of 30 and 20
			// carry a type not at home, the first is added and the second gives 30 + 20 = 50,
			// provided the added entry's totalCount is still 0.
			int index = troops.FindIndex(t => t.type_id == troop.type_id);
			if(index >= 0)
			{
				troops[index].totalCount = (troops[index].totalCount > 0 ? troops[index].totalCount : troops[index].count) + troop.count;
			}
			else
			{
				// A type found only on marches is added as the march-built VO itself, without its
				// totalCount being set here.
				troops.Add(troop);
			}
		}
		return troops;
	}
	
	public List<TroopVO> GetOutSideTroops()
	{
		List<TroopVO> list = new List<TroopVO>();
		List<Worker> outside_workers = CityProxy.Instance.GetOutsideWorkers();
		foreach(Worker w in outside_workers)
		{
			// Only busy workers that have both a march and a troop dictionary contribute. Keys are
			// troop type ids held as strings, and Convert.ToInt32 throws on a non-numeric key.
			if(w.isBusy && w.marchWorker != null && w.marchWorker.troops != null)
			{
				foreach(KeyValuePair<string, int> kvp in w.marchWorker.troops)
				{
					TroopVO vo = new TroopVO();
					vo.city =  CityProxy.Instance.City;
					vo.type_id = Convert.ToInt32(kvp.Key);
					vo.count = kvp.Value;
					list.Add(vo);
				}
			}
		}
		return list;
	}
}
