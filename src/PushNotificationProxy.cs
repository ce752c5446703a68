/*
 * Schedules and cancels Android local notifications that tell the player when timed jobs finish.
 * Per-job methods build a localized body with getTimerNotificationBody and a remaining time. They
 * then go through AddTimerNotification or AddEventNotification, which check the player's switches,
 * to AddSchaduleNotification. That method cancels any notification with the same id before
 * posting, so a second call with a new time reschedules and a call with 0 seconds only cancels.
 */
using System;
using System.Collections.Generic;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using UnityEngine;
using WelveLia;

public class PushNotificationProxy :  Proxy
{
	public new const string NAME = "PushNotificationProxy";
	/// <summary>
	/// Fixed ids for notifications not tied to a worker; each must stay distinct so that
	/// rescheduling one cancels only itself.
	/// </summary>
	public const long STAMINA_RECOVER_ID = 1234567890;
	public const long COLLECT_TIME_ID = 1234567899;
	public const long SOLO_ALLIANCE_EVENT_ID = 1234567891;
	/// <summary>
	/// Id of the pending alliance quest notification, kept so it can be cancelled when no quest
	/// worker is passed; 0 means none.
	/// </summary>
	private long preAllianceQuestID = 0;
	
	/// <summary>
	/// One on/off value per SNS topic, indexed by switchIndex; a value of 1 means enabled.
	/// </summary>
	public int[] snsSwitch = new int[AmazonSNSProxy.TOPIC_TYPE.Length];

	public enum switchIndex
	{
		WORLDMAP = 0,
		ALLIANCE = 1,
		ALLIANCEWAR = 2,
		RESOURCE = 3,
		SOCIAL = 4,
		EVENT = 5
	}
	
	/// <summary>
	/// Backing field for isTimerNotification, loaded from PlayerPrefs in initNotificationsSettings.
	/// </summary>
	private bool isTimeNotification = true;

	public PushNotificationProxy() :  base(NAME)
	{
	}

	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{
	}

	public static PushNotificationProxy Instance
	{
		get 
		{
			return Facade.Instance.RetrieveProxy(PushNotificationProxy.NAME) as PushNotificationProxy;
		}
	}

	public void RegisterForNotifications()
	{
	}
	
	public void AddTimerNotification(string str, int seconds, long id)
	{
		// When timer notifications are switched off, every call is dropped, including 0-second
		// calls that would cancel an existing notification.
		if(isTimerNotification)
			addScaduleNotification(str, seconds, id);
	}

	public void AddEventNotification(string str, int seconds, long id)
	{
		if(snsSwitch[(int)PushNotificationProxy.switchIndex.EVENT] == 1)
			addScaduleNotification(str, seconds, id);
	}

	private void addScaduleNotification(string str, int seconds, long id)
	{
		string title = string.Empty;
		// The localized app name is used as the notification title.
		title = I18n.T("common.app.name");
		AddSchaduleNotification(str, title, seconds, id);
	}
	
	public void AddSchaduleNotification(string str, string title, int seconds, long id)
	{
		// Negative seconds cancel the old notification and post nothing, the same as 0 but without
		// the log line.
		if(!UpdateSchaduleNotification(str, seconds, id))
		{
			if(seconds > 0)
			{
				Debug.Log("---AddSchaduleNotification id:"+id+", seconds:"+seconds);
				AndroidLocalNotification.SendNotification(ConvertIDLong2Int(id),
						seconds, title, str);
			}
		}
		sortSchaduleNotification();
	}
	
	public bool UpdateSchaduleNotification(string str, int seconds, long id)
	{
		bool updated = false;

		// Cancelling comes first so a notification is never scheduled twice under one id.
		AndroidLocalNotification.CancelNotification(ConvertIDLong2Int(id));
		if(seconds == 0)
		{
			updated = true;
			Debug.Log("---Cancel SchaduleNotification id:"+id);
		}

		return updated;
	}

	
	public void sortSchaduleNotification()
	{
	}
	
	public void clearLocalNotification()
	{
		Debug.Log("-----clearLocalNotification");
		AndroidLocalNotification.ClearAllNotificationsInBar();
		// Forgets the remembered alliance quest id along with clearing the notifications shown in
		// the bar.
		preAllianceQuestID = 0;
	}
	
	public void clearRemoteNotification()
	{

	}
	
	public void clearIconBadgeNumber()
	{

	}
	
	/**
	 * 清空所有通知
	 */
	public void clearNotification()
	{
		clearLocalNotification();
		clearRemoteNotification();
	}

	//notification body content GDS
	public string getTimerNotificationBody(TimerNotificationType type, object obj = null)
	{
		// Returns an empty string for types not listed. TRAP_BUILD_FINISHED and
		// TROOP_TRAIN_FINISHED expect obj to be a string[] of {count, troop name}; the other types
		// with a placeholder pass obj through as it is.
		string content = string.Empty;
		Dictionary<string, object> msgInfo = new Dictionary<string, object>();
		switch (type){
		case TimerNotificationType.ALLIANCE_QUEST:
			content = I18n.T ("notification.timer.alliance.quest.finished");
			break;
		case TimerNotificationType.CONSTRUCTION_FINISHED:
			msgInfo ["buildname"] = obj;
			content = I18n.T ("notification.timer.construction.finished", msgInfo);
			break;
		case TimerNotificationType.HEAL_FINISHED:
			msgInfo ["count"] = obj;
			content = I18n.T ("notification.timer.heal.finished", msgInfo);
			break;
		case TimerNotificationType.TRAP_BUILD_FINISHED:
			msgInfo ["num"] = ((string[])obj) [0];
			msgInfo ["troopname"] = ((string[])obj) [1];
			content = I18n.T ("notification.timer.trap_build.finished", msgInfo);
			break;
		case TimerNotificationType.TROOP_TRAIN_FINISHED:
			msgInfo ["num"] = ((string[])obj) [0];
			msgInfo ["troopname"] = ((string[])obj) [1];
			content = I18n.T ("notification.timer.troop_train.finished", msgInfo);
			break;
		case TimerNotificationType.RESEARCH_FINISHED:
			msgInfo ["research_name"] = obj;
			content = I18n.T ("notification.timer.research.finished", msgInfo);
			break;
		case TimerNotificationType.STAMINA_RECOVER_FINISHED:
			content = I18n.T ("notification.timer.stamina.finished", msgInfo);
			break;
		case TimerNotificationType.LOGIN_CHEST:
			content = I18n.T ("notification.timer.chest");
			break;
		case TimerNotificationType.EQUIPMENT_FINISHED:
			msgInfo ["name"] = obj;
			content = I18n.T ("toaster.eqiupment.craft_finished", msgInfo);
			break;
		case TimerNotificationType.COLLECT_RES:
			content = I18n.T ("notification.timer.collectres.finished");
			break;
		case TimerNotificationType.SOLO_ALLIANCE_EVENT:
			content = I18n.T ("notification.timer.event.new");
			break;
		}

		return content;
	}

	public void AddAllianceQuestTimerNotification(Worker worker)
	{
		// A null worker means the quest is gone, so the remembered notification is cancelled with
		// 0 seconds. Otherwise the worker id is remembered only while time is left, since a
		// finished worker's call has already cancelled its notification.
		if (worker == null) {
			if(preAllianceQuestID!=0)
			{
				AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.ALLIANCE_QUEST), 0, preAllianceQuestID);
				preAllianceQuestID = 0;
			}
		} else {
			int lefttime = worker.IsFinish ? 0 : worker.Lefttime;
			AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.ALLIANCE_QUEST), lefttime, worker.id);
			preAllianceQuestID = lefttime == 0 ? 0 : worker.id;
		}
	}

	public void AddConstructionFinishedTimerNotification(Worker worker)
	{
		if (worker != null) {
			int lefttime = worker == null || worker.IsFinish ? 0 : worker.Lefttime;
			string buildingName = string.Empty;
			int slotIndex = 0;
			if (worker.buildingWorker != null) {
				// A BuildingVO with only type_id set is created just to read its localized Name.
				BuildingVO building = new BuildingVO (null);
				building.type_id = worker.buildingWorker.b_type;
				buildingName = building.Name;
				slotIndex = worker.buildingWorker.slot;
			}

			AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.CONSTRUCTION_FINISHED, buildingName), lefttime, worker.id);
		}
	}

	public void AddHealFinishedTimerNotification(Worker worker)
	{
		if (worker != null) {
			int lefttime = worker.IsFinish ? 0 : worker.Lefttime;
			int count = 0;
			// The body shows the total number of troops being healed, summed over every troop
			// type.
			if (worker.healTroops != null && worker.healTroops.troop_list != null) {
				foreach (KeyValuePair<string, int> pair in worker.healTroops.troop_list) {
					count += pair.Value;
				}
			}

			AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.HEAL_FINISHED, count), lefttime, worker.id);
		}
	}

	public void AddTrapFinishedTimerNotification(Worker worker)
	{
		if (worker != null) {
			int lefttime = worker.IsFinish ? 0 : worker.Lefttime;
			int count = 0;
			string troopName = string.Empty;
			if (worker.troopWorker != null) {
				count = worker.troopWorker.t_count;
				// A TroopVO with only type_id set supplies the troop's name.
				TroopVO troop = new TroopVO ();
				troop.type_id = worker.troopWorker.t_type;
				troopName = troop.name;
			}

			string[] info = new string[]{count.ToString (), troopName };

			AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.TRAP_BUILD_FINISHED, info), lefttime, worker.id);
		}
	}

	public void AddTrainFinishedTimerNotification(Worker worker)
	{
		if (worker != null) {
			int lefttime = worker.IsFinish ? 0 : worker.Lefttime;
			int count = 0;
			string troopName = string.Empty;
			if (worker.troopWorker != null) {
				count = worker.troopWorker.t_count;
				TroopVO troop = new TroopVO ();
				troop.type_id = worker.troopWorker.t_type;
				troopName = troop.name;
			}

			string[] info = new string[]{count.ToString (), troopName };

			AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.TROOP_TRAIN_FINISHED, info), lefttime, worker.id);
		}
	}

	public void AddResearchFinishedTimerNotification(Worker worker)
	{
		if (worker != null) {
			int lefttime = worker.IsFinish ? 0 : worker.Lefttime;
			string researchName = string.Empty;
			if (worker.researchWorker != null) {
				researchName = ResearchProxy.Instance.getResearchName(worker.researchWorker.t_id.ToString ());
			}

			AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.RESEARCH_FINISHED, researchName), lefttime, worker.id);
		}
	}
	
	public void AddStaminaFinishedTimerNotification()
	{
		int lefttime = 0;
		if (PlayerProxy.Instance.CurrentStamina < PlayerProxy.Instance.TotalStamina) {
			lefttime = PlayerProxy.Instance.StaminaLeftTime;
		}
		
		AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.STAMINA_RECOVER_FINISHED), lefttime, STAMINA_RECOVER_ID);
	}

	public void AddEquipCraftFinishedTimerNotification(Worker worker)
	{
		if (worker != null) {
			int lefttime = worker.IsFinish ? 0 : worker.Lefttime;
			string equipName = string.Empty;
			if (worker.equipWorker != null) {
				equipName = EquipProxy.Instance.getEquipName(worker.equipWorker.equip_type);
			}
			
			AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.EQUIPMENT_FINISHED, equipName), lefttime, worker.id);
		}
	}

	public void AddSoloAllianceEventTimerNotification()
	{
		int lefttime = Utils.getToNextDaySeconds();
		// If the server date is a Saturday, 86,400 more seconds are added.
		if (ExtraMethods.ToDateTime(Settings.ServerTime).DayOfWeek == DayOfWeek.Saturday) {
			lefttime += 60*60*24;
		}
		
		AddEventNotification(Instance.getTimerNotificationBody(TimerNotificationType.SOLO_ALLIANCE_EVENT), lefttime, SOLO_ALLIANCE_EVENT_ID);
	}
	
	public void AddWorkerTimerNotification(Worker worker)
	{
		// worker must not be null here; worker types not listed schedule nothing.
		if(worker.type == WorkerType.BUILDING)
		{
			Instance.AddConstructionFinishedTimerNotification (worker);
		}
		else if(worker.type == WorkerType.HOSPITAL)
		{
			Instance.AddHealFinishedTimerNotification (worker);
		}
		else if (worker.type == WorkerType.ALLIANCE_QUEST) {
			Instance.AddAllianceQuestTimerNotification (worker);
		}
		else if (worker.type == WorkerType.TRAP) {
			Instance.AddTrapFinishedTimerNotification(worker);
		}
		else if(worker.type == WorkerType.BARRACKS || worker.type == WorkerType.RANGE || worker.type == WorkerType.STABLES || worker.type == WorkerType.CHAIOT)
		{
			Instance.AddTrainFinishedTimerNotification (worker);
		}
		else if(worker.type == WorkerType.RESEARCH)
		{
			Instance.AddResearchFinishedTimerNotification (worker);
		}
		else if(worker.type == WorkerType.EQUIPMENT)
		{
			Instance.AddEquipCraftFinishedTimerNotification (worker);
		}
	}

	public void AddLoginChestTimerNotification(int leftTime, int chestType)
	{
		// The chest type doubles as the notification id, so each chest type has at most one
		// pending notification.
		AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.LOGIN_CHEST), leftTime, chestType);
	}

	public void AddCollectResourceNotification()
	{
		// Skipped unless the RESOURCE switch is on.
		if (snsSwitch [(int)switchIndex.RESOURCE] != 1) {
			return;
		}
		
		// Finds the latest CollectTime among farms, logging camps, quarries and mines. With none
		// of these, time stays -1 and lefttime becomes 0, which cancels the notification. Example:
		// a latest time of 5000 with server time 4400 gives 600 seconds.
		int time = -1;
		foreach (BuildingVO building in CityProxy.Instance.City.Buildings) {
			switch ((BuildingConstants)building.type_id) {
			case BuildingConstants.FARM:
			case BuildingConstants.LOGGINGCAMP:
			case BuildingConstants.QUARRY:
			case BuildingConstants.MINE:
				int lastCollectTime = building.CollectTime;
				if (time < lastCollectTime)
					time = lastCollectTime;
				break;
			}
		}
		
		int lefttime = Math.Max(time - Settings.ServerTime, 0);
		AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.COLLECT_RES), lefttime, COLLECT_TIME_ID);
	}

	public void initNotificationsSettings()
	{
		// A missing key defaults to 1, so timer notifications start enabled.
		this.isTimeNotification = PlayerPrefs.GetInt("isTimeNotification", 1) == 1;
		NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, -1, -1, -1, -1, null);
	}

	public bool isTimerNotification
	{
		get{
			return this.isTimeNotification;
		}
		// Setting the flag also writes it to PlayerPrefs under the same key that
		// initNotificationsSettings reads.
		set {
			this.isTimeNotification = value;
			PlayerPrefs.SetInt("isTimeNotification", this.isTimeNotification ? 1 : 0);
		}
	}
	
	public int ConvertIDLong2Int(long id)
	{
		// Keeps the id's remainder modulo 10,000,000,000 and casts it to int; ids such as
		// STAMINA_RECOVER_ID already fit and pass through unchanged.
		return (int)(id % 10000000000);
	}
}
