/*
 * Runs the trap building view: it lists the city's traps grouped by level, one row per level, and
 * reacts to training and repair notifications. OnRegister hooks the view's repair event and runs
 * verifyData, which adds a zero-count TroopVO for each trap definition the city lacks. OnCreate
 * initializes the view with its BuildingVO, records a busy trap worker and calls updateTrapList.
 * updateTrapList merges the city's traps into _dic and rebinds the list callbacks that read it.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

public class TrapViewMediator : GKContentMediator
{
	public const string NAME = "TrapViewMediator";
	/// <summary>
	/// Maps a trap level to the traps of that level. Entries persist across updates, and each is
	/// replaced by type_id.
	/// </summary>
	Dictionary<int, List<TroopVO>> _dic = new Dictionary<int, List<TroopVO>>();
	/// <summary>
	/// The busy trap worker, if one was found, handed to each row through SetData.
	/// </summary>
	WelveLia.Worker worker;

	public TrapViewMediator(object viewComponent) : base(TrapViewMediator.NAME, viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		this.TrapView.OnRepairHandler += onRepairWallHandler;
		// Adds missing trap types so that each defined trap type has an entry when the list is
		// built, even at count 0.
		verifyData();
	}

	public override void OnRemove()
	{
		base.OnRemove();
		this.TrapView.OnRepairHandler -= onRepairWallHandler;
	}

	protected override void OnCreate(object data)
	{
		this.TrapView.initData(data as BuildingVO);
		List<Worker> list = CityProxy.Instance.GetWorkers(WorkerType.TRAP);
		Worker worker = list.Find((Worker w) => w.status == WorkerStatus.BUSY);
		if (worker != null) {
			// The field is set only when a busy worker is found; otherwise an earlier value stays.
			this.worker = worker;
		}
		updateTrapList();
	}

	IListItem ItemForRowAtIndexPath(GKListView listView , int index)
	{
		IListItem item = listView.DequeueReusableItem(TrapGridItem.TypeName);
		if(item == null)
		{
			item = listView.CreateNewItem(this.TrapView.trapGridItemPrefab) as TrapGridItem;
		}
		(item as TrapGridItem).SetData(worker, _dic[index + 1]);
		return item;
	}
	
	int GetTotalNum(GKListView listView)
	{
		return _dic.Count;
	}

	float GetHeight(GKListView listView , int index)
	{
		// Uses the same index + 1 level lookup as the row callback, so heights match rows.
		return TrapView.getHeight(_dic[index + 1]);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		Dictionary<string, Action<INotification>> dic = new Dictionary<string,Action<INotification>>{
			{"worker_start", StartTrain},
			{"worker_doing", DoingTrain},
			{"finishworker", FinishTrain},
			{"updateTraps", UpdateTraps},
			{"repair_defense_time", updateRepairTime}	
		};
		return dic;
	}

	void onRepairWallHandler(BuildingVO vo)
	{
		// The view adds defense first, then the repair request is sent for the current city's id.
		this.TrapView.addDefense();
		NetProxy.Instance.OnRepairWall(CityProxy.Instance.City.id);
	}

	#region Properties

	public GDSManager GDSManager
	{
		get {return this.Facade.RetrieveProxy("GDSManager") as GDSManager;}
	}
	
	public TrapView TrapView
	{
		get {return this.ViewComponent as TrapView;}
	}
	#endregion

	public void verifyData() 
	{
		// Selects the trap unit definitions.
		List<UnitsGDS> listUnitGDS = GDSManager.Instance.unitsGDS.FindAll((UnitsGDS gds) => gds.TYPE == (int)TroopTypeConstants.TRAP);
		List<TroopVO> trapTroops = CityProxy.Instance.City.traps;

		TroopVO tempTV = null;
		foreach(UnitsGDS gds in listUnitGDS)
		{
			// A definition counts as missing when no city trap has its ID as type_id.
			if(trapTroops.Find((TroopVO trap) => trap.type_id == gds.ID) == null)
			{
				tempTV = new TroopVO();
				tempTV.type_id = gds.ID;
				tempTV.count = 0;
				tempTV.city = CityProxy.Instance.City;
				CityProxy.Instance.City.AddTraps(tempTV);
			}
		}
	}

	public void updateTrapList()
	{
		List<TroopVO> trapTroops = CityProxy.Instance.City.traps;
		foreach(TroopVO trap in trapTroops)
		{
			// Traps without a unitGDS are skipped and get no row.
			if(trap.unitGDS == null)
				continue;
			if(!_dic.ContainsKey(trap.Level))
			{
				List<TroopVO> list = new List<TroopVO>();
				list.Add(trap);
				_dic.Add(trap.Level, list);
			}
			else
			{
				List<TroopVO> list = _dic[trap.Level];
				// Within a level, a trap with the same type_id replaces the stored one, keeping
				// one entry per type. New types are appended.
				int index = list.FindIndex((TroopVO _trap) => _trap.type_id == trap.type_id);
				if(index < 0)
				{
					_dic[trap.Level].Add(trap);
				}
				else
				{
					_dic[trap.Level][index] = trap;
				}
			}
		}

		// The delegates are reassigned on every update before ReloadData, so the list draws its
		// rows, count and heights from this mediator.
		TrapView.listView.itemForRowAtIndexPath = new GKListView.GetItem(ItemForRowAtIndexPath);
		TrapView.listView.numOfRows = new GKListView.NumOfRows(GetTotalNum);
		TrapView.listView.heightForRowAtIndexPath = new GKListView.ItemHeight(GetHeight);
		TrapView.listView.ReloadData();
	}
	
	void UpdateTraps(INotification obj)
	{
		updateTrapList();
	}

	void StartTrain(INotification obj)
	{
		updateTrapList();
	}

	/// <summary>
	/// Progress notifications are received but change nothing here.
	/// </summary>
	void DoingTrain(INotification obj)
	{
	}

	void FinishTrain(INotification obj)
	{
		updateTrapList();
	}

	void updateRepairTime(INotification obj)
	{
		WallDefenseNotification wdNotify = obj as WallDefenseNotification;
		// The notification is cast to WallDefenseNotification, and its s_Time is passed to the
		// view's timer.
		TrapView.onTime(wdNotify.s_Time);
	}
}
