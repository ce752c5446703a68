/*
 * Watches the monitor's inactivity event and, when the city allows it, starts at most one short
 * unlock tutorial per check, recording in PlayerPrefs, per player id, which ones have already been
 * offered. CheckIfStartTutorial first runs a chain of guards: castle level 10 or lower, quest
 * panel visible, no open windows, player in the city, no quick window showing, and no running task
 * except a quest tutorial still on its first step. It then tries each tutorial in a fixed order,
 * and havePlayFte stops later branches once one matches. The task classes below build lists of
 * TutorialStepVO. BuildingTutorialTask's first step sends a notification that this mediator
 * answers by tagging the target slot with a marker, and its second step highlights that marker by
 * ID.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;

public class SmallFTEMonitorMediator : Mediator
{
	public const string NAME = "smallFTEMonitorMediator";

	public static class NotificationNames
	{
		/// <summary>
		/// WishTreeTutorialTask's third step waits for this notification name before it becomes
		/// ready.
		/// </summary>
		public const string TWEEN_WISH_TREE_OK_FTE = "tween_wish_tree_ok_fte";
	}

	protected SmallFTEMonitor Monitor {
        get { return m_viewComponent as SmallFTEMonitor; }
    }

	/// <summary>
	/// Marker component on the current target slot; it is replaced on each
	/// INIT_BUILD_SLOT_MARKER_NAME notification.
	/// </summary>
	private TutorialSlotTargetMarker m_CurrentMarker;
	
    public SmallFTEMonitorMediator(SmallFTEMonitor monitor) : base(NAME, monitor)
	{

	}
	
	public override void OnRegister() 
	{
		base.OnRegister();
		// Paired with the unsubscribe in OnRemove, so a removed mediator stops reacting to the
		// monitor.
		Monitor.OnInactivityTimeElapsed += CheckIfStartTutorial;
	}
	
	public override void OnRemove() 
	{	
        base.OnRemove();
		Monitor.OnInactivityTimeElapsed -= CheckIfStartTutorial;
    }

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, System.Action<INotification>> dictionary = base.ListNotificationInterests();
		// The payload is cast to BuildingConstants, so the sender must put the building type in
		// Obj, as BuildingTutorialTask's first step does.
		dictionary.Add(BuildingTutorialTask.NotificationNames.INIT_BUILD_SLOT_MARKER_NAME, (arg) => OnInitBuildingSlotMarker((BuildingConstants)arg.Obj));
		dictionary.Add(VipTutorialTask.NotificationNames.SMALL_FTE_VIP_START, (arg) => VipFTEStart());
		// The "StopTutorial" payload is the stopped task; only a VipTutorialTask triggers the
		// animation notification.
		dictionary.Add("StopTutorial",(arg)=> PlayVipFteAnimation(arg.Obj) );
		return dictionary;
	}

	#region Monitors
	private void CheckIfStartTutorial()
	{
		CityProxy proxy = Facade.RetrieveProxy("CityProxy") as CityProxy;
		// First throws if the city has no building whose type_name is "castle".
		var castleBuilding = proxy.City.Buildings.First(arg => arg.type_name == "castle");
		// These tutorials only run up to castle level 10; at level 11 the check returns here.
		if(castleBuilding.level > 10)
			return;

		if(!GameObject.FindObjectOfType<Chrome>().left.quest.activeInHierarchy)
			return;

		if(GameObject.FindObjectOfType<GKFrame>().HaveOpenWindows)return;

		if(!SceneProxy.Instance.inCity()) return;
		
		if(QuickWindow.instance.IsShowUI)return;

		TutorialProxy tutorialProxy = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
		var haveTutorialTask = false;
		// Any running task blocks the check, unless it is a quest tutorial still on step 0; that
		// task may be stopped and replaced below.
		if(tutorialProxy.CurrentTask != null)
		{
			if(tutorialProxy.CurrentTask is QuestTutorialTask && tutorialProxy.GetCurrentStepIndex() == 0)
			{
				haveTutorialTask = true;
			}
			else
			{
				return;
			}
		}

		var highlights = TutorialView.Instance.HighlightPrefabs;
		// Marks only the "AbordableDefault" prefab as default; each entry is edited and then
		// written back into the list by index.
		for(var i = 0; i < highlights.Count; i++)
		{
			var highlight = highlights[i];
			highlight.IsDefault = highlight.ID == "AbordableDefault";
			highlights[i] = highlight;
		}

		//　许愿树fte
		var havePlayFte = false;
		// The key is written before the task starts, so each tutorial is offered once per player
		// id, even if it is later interrupted.
		if(castleBuilding.level == GameConfigGDS.wishtree_fte_level && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_wishTreeFte"))
		{
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_wishTreeFte", "1");
			havePlayFte = true;
			if(haveTutorialTask)
			{
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
			tutorialProxy.StartTask(new WishTreeTutorialTask(), true);
		}
		
		// Every later branch checks havePlayFte, so only the first matching tutorial in this order
		// starts on a given call.
		if(!havePlayFte && castleBuilding.level == GameConfigGDS.market_fte_level && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_marketFte"))
		{
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_marketFte", "1");
			havePlayFte = true;
			if(haveTutorialTask)
			{
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
			// The key and havePlayFte are already set at this point, so if the slot is missing
			// this tutorial is skipped for good and nothing else starts on this call.
			var slot = TaskProxy.Instance.GetTargetSlot((int)BuildingConstants.MARKET);
			if(slot != null)
				tutorialProxy.StartTask(new BuildingTutorialTask(BuildingConstants.MARKET), true);
		}

		// 铁匠铺
		if(!havePlayFte && castleBuilding.level == GameConfigGDS.blacksmith_fte_level && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_blacksmithFte"))
		{
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_blacksmithFte", "1");
			havePlayFte = true;
			if(haveTutorialTask)
			{
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
			var slot = TaskProxy.Instance.GetTargetSlot((int)BuildingConstants.BLACKSMITH);
			if(slot != null)
				tutorialProxy.StartTask(new BuildingTutorialTask(BuildingConstants.BLACKSMITH), true);
		}


		// 军事学院
		var embassy = CityProxy.Instance.City.FindEmbassyBuilding();
		// Unlike the castle-based branches, this one is keyed on the level of the building from
		// FindEmbassyBuilding and is skipped when that returns null.
		if(!havePlayFte && embassy != null && embassy.level == GameConfigGDS.hallofwar_fte_level && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_hallofwallFte"))
		{
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_hallofwallFte", "1");
			havePlayFte = true;
			if(haveTutorialTask)
			{
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
			var slot = TaskProxy.Instance.GetTargetSlot((int)BuildingConstants.HALLOFWAR);
			if(slot != null)
				tutorialProxy.StartTask(new BuildingTutorialTask(BuildingConstants.HALLOFWAR), true);
		}

		// 大使馆
		if(!havePlayFte && castleBuilding.level == GameConfigGDS.embassy_fte_level && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_embassyFte"))
		{
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_embassyFte", "1");
			havePlayFte = true;
			if(haveTutorialTask)
			{
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
			var slot = TaskProxy.Instance.GetTargetSlot((int)BuildingConstants.EMBASSY);
			if(slot != null)
				tutorialProxy.StartTask(new BuildingTutorialTask(BuildingConstants.EMBASSY), true);
		}

		// 排行榜
		if(!havePlayFte && castleBuilding.level == GameConfigGDS.leaderboard_fte_level && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_leaderboardFte"))
		{
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_leaderboardFte", "1");
			havePlayFte = true;
			if(haveTutorialTask)
			{
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
			tutorialProxy.StartTask(new LeaderboardTutorialTask(), true);
		}
		// VIP
		if(!havePlayFte && VIPProxy.Instance.sfte_vip_active == 1 && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_vipFte"))
		{
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_vipFte", "1");
			havePlayFte = true;
			if(haveTutorialTask)
			{
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
			tutorialProxy.StartTask(new VipTutorialTask(), true);
		}

		// Hospital
		var hospital = CityProxy.Instance.City.FindHospitalBuilding();
		// The last branch, so it does not need to set havePlayFte.
		if(!havePlayFte && hospital != null && hospital.level == 1 && !PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_hospitalFte"))
		{
			PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_hospitalFte", "1");
			if(haveTutorialTask)
			{
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
			tutorialProxy.StartTask(new HospitalTutorialTask(), true);
		}
	}
	private void VipFTEStart()
	{
		// Reruns the whole check, guards included, when SMALL_FTE_VIP_START arrives.
		CheckIfStartTutorial();
	}
	private void PlayVipFteAnimation(object obj)
	{
		var task = obj as TutorialTaskVO;
		if(task != null && task is VipTutorialTask)
		{
			SendNotification(new DefaultNotication("PLAY_SMALL_FTE_VIP_ANIMATION"));
		}
	}
	
	private void OnInitBuildingSlotMarker(BuildingConstants buildingType)
	{
		// Removes the previous marker so that only one slot carries the "SmallFTETutorialSlot" ID
		// at a time.
		if(m_CurrentMarker) 
			GameObject.Destroy(m_CurrentMarker);

		Slot slot = TaskProxy.Instance.GetTargetSlot((int)buildingType);
		if(slot != null)
		{
			m_CurrentMarker = slot.gameObject.AddComponent<TutorialSlotTargetMarker>();
			// BuildingTutorialTask's second-step highlight targets this ID.
			m_CurrentMarker.ID = "SmallFTETutorialSlot";
		}
	}
	#endregion
}

/// <summary>
/// Two steps: speech text plus marker setup on the target slot, then a camera move to the slot and
/// a clickable highlight on it.
/// </summary>
public class BuildingTutorialTask : TutorialTaskVO
{
	private BuildingConstants buildingType;
	public struct NotificationNames
	{
		public const string INIT_BUILD_SLOT_MARKER_NAME  = "INIT_BUILD_SLOT_MARKER_NAME";	
	}

	public BuildingTutorialTask(BuildingConstants buildingType)
	{
		this.buildingType = buildingType;
		// A building type with no case below leaves the speech text empty.
		string desc = string.Empty;
		switch(buildingType)
		{
			case BuildingConstants.BLACKSMITH:
				desc = I18n.T(I18NString.FTEUNLOCKDIALOGUEBLACKSMITH);
				break;
			case BuildingConstants.HALLOFWAR:
				desc = I18n.T(I18NString.FTEUNLOCKDIALOGUEHALLOFWALL);
				break;
			case BuildingConstants.EMBASSY:
				desc = I18n.T(I18NString.FTEUNLOCKDIALOGUEEMBASSY);
				break;
			case BuildingConstants.MARKET:
				desc = I18n.T(I18NString.FTEUNLOCKDIALOGUEMARKET);
				break;
		}
		this.Add(new TutorialStepVO()
				 {
			SpeechText = desc,
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				SendOnStepStart =   new SELSAVIO.MVC.Notification(NotificationNames.INIT_BUILD_SLOT_MARKER_NAME,buildingType),
			}
		});

		// The constructor looks the slot up again and reads its Id, so callers check GetTargetSlot
		// for null before constructing, as CheckIfStartTutorial does. This step becomes ready only
		// after "cityMoveToSlotComplete".
		this.Add(new TutorialStepVO()
		{
			// 选中可以解锁的建筑点
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					// With IsMeshRenderer false, TutorialHighlightsHandler parents the highlight
					// to the tutorial view and positions it from the target's bounds.
					IsMeshRenderer = false,
					PrefabID = "Slot",
					TargetID = "SmallFTETutorialSlot",
					Clickable = true,
				},
			},
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				WaitBeforeStepReady = "cityMoveToSlotComplete",
				SendOnStepStart = new MoveSlotNotication(TaskProxy.Instance.GetTargetSlot((int)buildingType).Id, 1f),
			}
		});
	}
}

public class HospitalTutorialTask : TutorialTaskVO
{
	public HospitalTutorialTask()
	{
		this.Add(new TutorialStepVO()
		         {
			SpeechText = I18n.T(I18NString.FTEUNLOCKDIALOGUEHOSPITAL),
		});
	}
}

public class LeaderboardTutorialTask : TutorialTaskVO
{
	public LeaderboardTutorialTask()
	{
		this.Add(new TutorialStepVO()
		         {
			SpeechText = I18n.T(I18NString.FTEUNLOCKDIALOGUELEADERBOARD),
		});
	}
}

/// <summary>
/// The mediator listens for SMALL_FTE_VIP_START and reruns its start check when it arrives.
/// </summary>
public class VipTutorialTask : TutorialTaskVO
{
	public struct NotificationNames
	{
		public const string SMALL_FTE_VIP_START = "SMALL_FTE_VIP_START";
	}

	public VipTutorialTask()
	{
		this.Add(new TutorialStepVO()
		         {
			SpeechText = I18n.T(I18NString.FTEUNLOCKDIALOGUEVIP),
		});
	}
}

/// <summary>
/// Four steps: speech, a camera move to the wish tree with a clickable highlight, a clickable
/// "Wood" highlight that waits for TWEEN_WISH_TREE_OK_FTE, and closing speech.
/// </summary>
public class WishTreeTutorialTask : TutorialTaskVO
{
	public WishTreeTutorialTask()
	{
		this.Add(new TutorialStepVO()
		         {
			SpeechText = I18n.T(I18NString.FTEUNLOCKDIALOGUEWISHTREE1),
		});

		// The camera target is read from MainGame.Instance.city when the task is constructed, so
		// the city must already exist at that point.
		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "WishTree",
					Clickable = true,
				},
			},
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				SendOnStepStart = new MovePosNotification(MainGame.Instance.city.wishTreeRender.transform.localPosition, 1f),
				WaitBeforeStepReady = "cityMoveToSlotComplete",
			}
		});
		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "Wood",
					Clickable = true,
				},
			},
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				WaitBeforeStepReady = SmallFTEMonitorMediator.NotificationNames.TWEEN_WISH_TREE_OK_FTE,
			}
		});
		
		this.Add(new TutorialStepVO()
		{
			SpeechText = I18n.T(I18NString.FTEUNLOCKDIALOGUEWISHTREE2),
		});
	}
}
