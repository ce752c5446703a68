/*
 * Builds the list of helper categories shown to the player and sends the player to the building or
 * scene that serves a chosen category. GetHelperWorkers takes the city's busy workers of
 * helper-relevant types. For each helper type from 1 through 7 it skips filtered types, counts
 * busy and total slots, flags locked types, and sorts so usable entries come before locked and
 * limited ones. GetFreeHelperWorkers narrows that list to entries that are neither locked nor
 * limited. Goto turns a chosen entry into a TaskProxy navigation call or a scene-switch
 * notification. The proxy is stored in the facade under NAME and reached through Instance.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using WelveLia;
using GKView;
using SELSAVIO.Net;
using SELSAVIO.I18N;

public class HelperProxy : Proxy
{
	/// <summary>
	/// Key under which the facade stores and looks up this proxy; Instance only works if the proxy
	/// was registered with this same name.
	/// </summary>
	public new const string NAME = "HelperProxy";

	public HelperProxy()
		: base(NAME)
	{
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public static HelperProxy Instance
	{
		get
		{
			// The as cast yields null if the object stored under NAME is not a HelperProxy.
			return Facade.Instance.RetrieveProxy(NAME) as HelperProxy;
		}
	}

	/// <summary>
	/// Reads the HELPER game config value as an int and falls back to 3 when the key is absent;
	/// Convert.ToInt32 throws if the stored value cannot be converted.
	/// </summary>
	public static int GetOpenLevel()
	{
		if (GDSManager.Instance.gameconfigGDS.ContainsKey((int)GameConfigConstants.HELPER))
		{
			return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[(int)GameConfigConstants.HELPER]);
		}
		return 3;
	}

	/// <summary>
	/// Same lookup pattern for ADVISERTIME, with a fallback of 120.
	/// </summary>
	public static int GetAdviserTime()
	{
		if (GDSManager.Instance.gameconfigGDS.ContainsKey((int)GameConfigConstants.ADVISERTIME))
		{
			return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[(int)GameConfigConstants.ADVISERTIME]);
		}
		return 120;
	}

	public List<HelperVO> GetHelperWorkers()
	{
		// Only busy workers of a type accepted by IsMatchHelperType reach the per-type counters,
		// so each GetWorkerBusyCount call below works on this prefiltered list.
		List<Worker> busyworkers = CityProxy.Instance.City.workers.FindAll((Worker worker) =>
		{
			return IsMatchHelperType(worker.type) && worker.isBusy;
		});
		List<HelperVO> helpverList = new List<HelperVO>();
		// Types 1 through 7 are cast to HelperConstants, so any helper type outside this range
		// never appears in the list.
		for (int i = 1; i < 8; i++)
		{
			// Filtered types are dropped from the list entirely rather than shown as locked.
			if (IsFilterHelper(i)) continue;
			helpverList.Add(new HelperVO
			{
				type = i,
				busyCount = GetWorkerBusyCount((HelperConstants)i, busyworkers),
				totalCount = GetWorkerCount((HelperConstants)i),
				isLock = IsLock(i)
			});
		}
		// Resulting order is entries with neither flag first, then locked entries, then limited
		// ones, each group by ascending type. For example, type 2 free, type 5 locked and type 3
		// limited sort as 2, 5, 3.
		helpverList.Sort((HelperVO x, HelperVO y) =>
		{
			// When both entries are limited, or both are locked, type order decides, so equal
			// groups keep a stable numeric order.
			if (x.isLimit && y.isLimit || x.isLock && y.isLock) return x.type - y.type;
			if (x.isLimit && y.isLock)
				return 1;
			else if (x.isLock && y.isLimit)
				return -1;
			else if (x.isLimit || x.isLock)
				return 1;
			else if (y.isLimit || y.isLock)
				return -1;
			else
				return x.type - y.type;
		});
		return helpverList;
	}

	public List<HelperVO> GetFreeHelperWorkers()
	{
		List<HelperVO> helperWorkers = GetHelperWorkers();
		// List.FindAll keeps the original order, so the free entries stay in the sorted order from
		// GetHelperWorkers.
		return helperWorkers.FindAll((HelperVO worker) =>
		{
			return !worker.isLock && !worker.isLimit;
		});
	}

	public void Goto(HelperVO vo)
	{
		// Each helper category maps to one destination; a type without a case does nothing.
		switch ((HelperConstants)vo.type)
		{
			case HelperConstants.BUILDING:
				// BUILDING follows the recommended task if it is a building mission; otherwise it
				// picks a building itself.
				TaskVO task = TaskProxy.Instance.getPlayerRecommendedTask();
				if (task.TaskGDS.MISSION_TYPE == TaskProxy.TYPE_BUILDING)
				{
					TaskProxy.Instance.recommendedGoto(task);
				}
				else
				{
					// Candidates must pass CheckRequirements and have no worker in them; among
					// these, the one with the smallest buildTime is opened.
					List<BuildingVO> buildings = CityProxy.Instance.City.Buildings.FindAll((BuildingVO f) =>
					{
						return f.CheckRequirements();
					});
					List<BuildingVO> freebuildings = buildings.FindAll((BuildingVO f) =>
					{
						return null == CityProxy.Instance.HaveWorkerInBuilding(f);
					});
					// List.FindAll returns an empty list rather than null, so the Count check
					// decides which branch runs.
					if (freebuildings != null && freebuildings.Count != 0)
					{
						freebuildings.Sort((BuildingVO x, BuildingVO y) =>
						{
							return x.buildTime - y.buildTime;
						});
						BuildingVO building = freebuildings[0];
						TaskProxy.Instance.taskGotoBuilding(building.slot, true);
					}
					else
					{
						// Works on a copy so the city's own building list keeps its order; the
						// copy is sorted by ascending level and the lowest-level building is
						// opened.
						List<BuildingVO> allbuildings = new List<BuildingVO>(CityProxy.Instance.City.Buildings);
						allbuildings.Sort((BuildingVO x, BuildingVO y) =>
						{
							return x.level - y.level;
						});
						if (allbuildings.Count != 0)
						{
							TaskProxy.Instance.taskGotoBuilding(allbuildings[0].slot, true);
						}
						else
						{
							// Reached only when the city has no buildings at all.
							ToasterProxy.Instance.ShowToaster(I18n.T("toaster.helper.building.disable"), "common_tanhao", 0);
						}
					}
				}
				break;
			case HelperConstants.TRAIN:
				// TRAIN looks among barracks, range, chariot and stables for buildings whose
				// matching training worker is not busy and which the building worker is not
				// working on.
				List<BuildingVO> traininBuilding = CityProxy.Instance.City.Buildings.FindAll(f =>
				{
					return f.type_id == (int)BuildingConstants.BARRACKS || f.type_id == (int)BuildingConstants.RANGE || f.type_id == (int)BuildingConstants.CHARIOT || f.type_id == (int)BuildingConstants.STABLES;
				});
				List<Worker> traintypesworkers = CityProxy.Instance.City.workers.FindAll(f =>
				{
					return f.type == WorkerType.BARRACKS || f.type == WorkerType.RANGE || f.type == WorkerType.STABLES || f.type == WorkerType.CHAIOT || f.type == WorkerType.BUILDING;
				});
				Worker buildworker = traintypesworkers.Find(f =>
				{
					return f.type == WorkerType.BUILDING;
				});
				List<BuildingVO> emptybuildings = traininBuilding.FindAll(arg =>
				{
					Worker worker = traintypesworkers.Find(f =>
					{
						// The match is by worker type only, so one busy worker of a type marks
						// every building of that type as occupied.
						return f.type == GetWorkerType((BuildingConstants)arg.type_id) && f.isBusy;
					});
					if (worker == null)
					{
						if (buildworker != null && buildworker.buildingWorker != null && buildworker.buildingWorker.b_type == arg.type_id)
						{
							return false;
						}
						return true;
					}
					return false;
				});
				if (emptybuildings != null && emptybuildings.Count != 0)
				{
					// The int overload of UnityEngine.Random.Range excludes the upper bound, so
					// the index stays within 0 to Count-1.
					int index = UnityEngine.Random.Range(0, emptybuildings.Count);
					BuildingVO building = emptybuildings[index];
					TaskProxy.Instance.taskGotoBuilding(building.slot, true);
				}
				break;
			case HelperConstants.RESEARCH:
				// Research, equipment, hospital and trap each go straight to the single building
				// of their kind found on the city.
				BuildingVO college = CityProxy.Instance.City.FindCollegeBuilding();
				TaskProxy.Instance.taskGotoBuilding(college.slot, true);
				break;
			case HelperConstants.EQUIPMENT:
				BuildingVO forge = CityProxy.Instance.City.FindBlackSmithBuilding();
				TaskProxy.Instance.taskGotoBuilding(forge.slot, true);
				break;
			case HelperConstants.HOSPITAL:
				BuildingVO hospital = CityProxy.Instance.City.FindHospitalBuilding();
				TaskProxy.Instance.taskGotoBuilding(hospital.slot, true);
				break;
			case HelperConstants.TRAP:
				BuildingVO wall = CityProxy.Instance.City.getWallsBuilding();
				TaskProxy.Instance.taskGotoBuilding(wall.slot, true);
				break;
			case HelperConstants.MARCH:
				// MARCH opens the map scene instead of a building.
				this.SendNotification(new SwitchSceneNotication(SceneState.MAP, false));
				break;
		}
	}

	/// <summary>
	/// TRAP is hidden once city traps reach total trap capacity or when the research entry keyed
	/// "4101" is missing. HOSPITAL is hidden unless the hospital holds troops. Other types are
	/// never filtered.
	/// </summary>
	private bool IsFilterHelper(int type)
	{
		if (type == (int)HelperConstants.TRAP)
		{
			int totaltrap = (int)CityProxy.Instance.getTotalTrapCapacity();
			int cittrap = CityProxy.Instance.getTotalCityTrap();
			if (cittrap >= totaltrap || !ResearchProxy.Instance.getCityDefResearchs().ContainsKey("4101"))
			{
				return true;
			}
		}
		else if (type == (int)HelperConstants.HOSPITAL)
		{
			if (HospitalProxy.Instance.hospitalTroops.Count > 0)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// TRAIN is locked when the city has no training building, EQUIPMENT when it has no FORGE, and
	/// RESEARCH when it has no MONASTERY; other types are never locked.
	/// </summary>
	private bool IsLock(int type)
	{
		if (type == (int)HelperConstants.TRAIN)
		{
			if (GetTrainTypeBuilding() == 0)
			{
				return true;
			}
		}
		else if (type == (int)HelperConstants.EQUIPMENT)//铁匠铺
		{
			if (!CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.FORGE))
			{
				return true;
			}
		}
		else if (type == (int)HelperConstants.RESEARCH)
		{
			if (!CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.MONASTERY))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps a worker type to its helper category; the four training worker types all map to TRAIN,
	/// and unlisted types map to NONE.
	/// </summary>
	private HelperConstants GetHelpType(WorkerType type)
	{
		switch (type)
		{
			case WorkerType.BUILDING:
				return HelperConstants.BUILDING;
			case WorkerType.RESEARCH:
				return HelperConstants.RESEARCH;
			case WorkerType.BARRACKS:
			case WorkerType.RANGE:
			case WorkerType.STABLES:
			case WorkerType.CHAIOT:
				return HelperConstants.TRAIN;
			case WorkerType.TRAP:
				return HelperConstants.TRAP;
			case WorkerType.MARCH:
				return HelperConstants.MARCH;
			case WorkerType.EQUIPMENT:
				return HelperConstants.EQUIPMENT;
			case WorkerType.HOSPITAL:
				return HelperConstants.HOSPITAL;
			default:
				return HelperConstants.NONE;
		}
	}

	/// <summary>
	/// Maps a training building type to the worker type that trains there; any other building maps
	/// to BUILDING. Goto's TRAIN case uses it to match busy workers to buildings.
	/// </summary>
	private WorkerType GetWorkerType(BuildingConstants type)
	{
		switch (type)
		{
			case BuildingConstants.BARRACKS:
				return WorkerType.BARRACKS;
			case BuildingConstants.CHARIOT:
				return WorkerType.CHAIOT;
			case BuildingConstants.RANGE:
				return WorkerType.RANGE;
			case BuildingConstants.STABLES:
				return WorkerType.STABLES;
			default:
				return WorkerType.BUILDING;
		}
	}

	/// <summary>
	/// Worker types that count as helper work; other types are left out before any busy counting.
	/// </summary>
	private bool IsMatchHelperType(WorkerType type)
	{
		switch (type)
		{
			case WorkerType.BARRACKS:
			case WorkerType.RANGE:
			case WorkerType.STABLES:
			case WorkerType.CHAIOT:
			case WorkerType.TRAP:
			case WorkerType.HOSPITAL:
			case WorkerType.BUILDING:
			case WorkerType.RESEARCH:
			case WorkerType.MARCH:
			case WorkerType.EQUIPMENT:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// RESEARCH, TRAP, HOSPITAL and EQUIPMENT yield 1 when a worker of that category is busy or the
	/// building worker is on their building. That building is MONASTERY, WALLS, INFIRMARY or FORGE.
	/// MARCH counts every march worker, and TRAIN counts each training worker plus the building
	/// worker when it is on a training building. For example, barracks and range training while
	/// stables are upgraded gives 3.
	/// </summary>
	private int GetWorkerBusyCount(HelperConstants type, List<Worker> workerlist)
	{

		switch (type)
		{
			case HelperConstants.BUILDING:
				{
					// BUILDING is a single slot, so the result is only ever 0 or 1.
					Worker temp = workerlist.Find(f =>
					{
						return GetHelpType(f.type) == type;
					});
					int count = 0;
					if (temp != null)
						count = 1;
					return count;
				}
			case HelperConstants.RESEARCH:
				{
					List<Worker> templist = workerlist.FindAll(f =>
					{
						return (GetHelpType(f.type) == type || f.type == WorkerType.BUILDING);
					});
					if (templist == null)
					{
						return 0;
					}
					foreach (var tempworker in templist)
					{
						if (tempworker.type == WorkerType.BUILDING)
						{
							// A building worker on the MONASTERY occupies the research slot.
							if (tempworker.buildingWorker.b_type == (int)BuildingConstants.MONASTERY)
							{
								return 1;
							}
						}
						else
						{
							return 1;
						}
					}
					return 0;
				}
			case HelperConstants.MARCH:
				List<Worker> templist1 = workerlist.FindAll(f =>
				{
					return GetHelpType(f.type) == type;
				});
				// Every busy march worker counts, unlike the single-slot categories above.
				return templist1 != null ? templist1.Count : 0;
			case HelperConstants.TRAIN:
				{
					List<Worker> templist = workerlist.FindAll(f =>
					{
						return f.type == WorkerType.BARRACKS || f.type == WorkerType.RANGE || f.type == WorkerType.STABLES || f.type == WorkerType.CHAIOT || f.type == WorkerType.BUILDING;
					});
					if (templist == null)
					{
						return 0;
					}

					int count = 0;
					for (int i = 0; i < templist.Count; i++)
					{
						if (templist[i].type == WorkerType.BUILDING)
						{
							if (templist[i].buildingWorker.b_type == (int)BuildingConstants.BARRACKS || templist[i].buildingWorker.b_type == (int)BuildingConstants.STABLES || templist[i].buildingWorker.b_type == (int)BuildingConstants.CHARIOT || templist[i].buildingWorker.b_type == (int)BuildingConstants.RANGE)
							{
								count++;
							}
						}
						else
						{
							count++;
						}
					}

					return count;
				}
			case HelperConstants.TRAP:
				{
					List<Worker> templist = workerlist.FindAll(f =>
					{
						return (GetHelpType(f.type) == type || f.type == WorkerType.BUILDING);
					});
					if (templist == null)
					{
						return 0;
					}
					foreach (var tempworker in templist)
					{
						if (tempworker.type == WorkerType.BUILDING)
						{
							if (tempworker.buildingWorker.b_type == (int)BuildingConstants.WALLS)
							{
								return 1;
							}
						}
						else
						{
							return 1;
						}
					}
					return 0;
				}
			case HelperConstants.HOSPITAL:
				{
					List<Worker> templist = workerlist.FindAll(f =>
					{
						return (GetHelpType(f.type) == type || f.type == WorkerType.BUILDING);
					});
					if (templist == null)
					{
						return 0;
					}
					foreach (var tempworker in templist)
					{
						if (tempworker.type == WorkerType.BUILDING)
						{
							if (tempworker.buildingWorker.b_type == (int)BuildingConstants.INFIRMARY)
							{
								return 1;
							}
						}
						else
						{
							return 1;
						}
					}
					return 0;
				}
			case HelperConstants.EQUIPMENT:
				{
					List<Worker> templist = workerlist.FindAll(f =>
					{
						return (GetHelpType(f.type) == type || f.type == WorkerType.BUILDING);
					});
					if (templist == null)
					{
						return 0;
					}
					foreach (var tempworker in templist)
					{
						if (tempworker.type == WorkerType.BUILDING)
						{
							if (tempworker.buildingWorker.b_type == (int)BuildingConstants.FORGE)
							{
								return 1;
							}
						}
						else
						{
							return 1;
						}
					}
					return 0;
				}
		}
		return 0;
	}

	/// <summary>
	/// Total slots per category: BUILDING, TRAP and HOSPITAL always 1; RESEARCH and EQUIPMENT 1
	/// only when their building exists; TRAIN the number of training buildings; MARCH from buffs.
	/// </summary>
	private int GetWorkerCount(HelperConstants type)
	{
		switch (type)
		{
			case HelperConstants.BUILDING:
				return 1;
			case HelperConstants.RESEARCH:
				return CityProxy.Instance.City.FindCollegeBuilding() == null ? 0 : 1;
			case HelperConstants.MARCH:
				// Each term is cast to int separately, so fractions are dropped before adding; 1.5
				// plus 2.5 gives 3, not 4.
				return (int)PropertyProxy.Instance.GetBuff1(PropertyConstants.MARCH_SLOTS, 0)
					+ (int)BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.LOGPOST, PropertyConstants.MARCH_SLOTS);
			case HelperConstants.TRAIN:
				return GetTrainTypeBuilding();
			case HelperConstants.TRAP:
				return 1;
			case HelperConstants.HOSPITAL:
				return 1;
			case HelperConstants.EQUIPMENT:
				return CityProxy.Instance.City.FindBlackSmithBuilding() == null ? 0 : 1;
		}
		return 0;
	}

	/// <summary>
	/// Shared by IsLock and GetWorkerCount, so a TRAIN entry with a total of 0 is also the locked
	/// one.
	/// </summary>
	private int GetTrainTypeBuilding()
	{
		List<BuildingVO> traininBuilding = CityProxy.Instance.City.Buildings.FindAll(f =>
		{
			return f.type_id == (int)BuildingConstants.BARRACKS || f.type_id == (int)BuildingConstants.RANGE || f.type_id == (int)BuildingConstants.CHARIOT || f.type_id == (int)BuildingConstants.STABLES;
		});
		return traininBuilding == null ? 0 : traininBuilding.Count;
	}
}
