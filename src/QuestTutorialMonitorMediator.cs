using System.Collections.Generic;
using SELSAVIO.MVC;
using System;
using WelveLia;
using System.Linq;
using UnityEngine;
using SELSAVIO;

public class QuestTutorialMonitorMediator : Mediator
{
	public const string NAME = "questTutorialMonitor";
	
    /// <summary>
    /// Maps MISSION_TYPE to the task class to create. Each type must extend QuestTutorialTask and
    /// have a (TaskGDS, bool) constructor, because Activator.CreateInstance is called with those
    /// two arguments. Mission types missing here get no tutorial.
    /// </summary>
    private static readonly Dictionary<int, Type> m_QuestTutorialTaskClassMap = new Dictionary<int, Type>() 
    { 
        {1, typeof(BuildingQuestTutorialTask)}, 
        {2, typeof(TroopQuestTutorialTask)}, 
        {3, typeof(ResearchQuestTutorialTask)}, 
        {16, typeof(BuildingQuestTutorialTask)}, 
        {21, typeof(TroopQuestTutorialTask)}, 
        {22, typeof(ResearchQuestTutorialTask)} 
    };
	/// <summary>
	/// Set by CheckIfStartTutorial and GotoAchievementTutorial, and read later by
	/// OnInitBuildingSlotMarker. A tutorial must therefore start before its slot-marker
	/// notification arrives.
	/// </summary>
	private TaskGDS m_CurrentTaskGDS;
    private TutorialSlotTargetMarker m_CurrentMarker = null;

    public QuestTutorialMonitorMediator(QuestTutorialMonitor monitor)
        : base(NAME, monitor) { }

    public override void OnRegister()
    {
        base.OnRegister();
        
        Monitor.OnInactivityTimeElapsed += OnInactivityTimeElapsed;

        Monitor.OnInactivityMonitorElapsed += OnInactivityMonitorElapsed;


    }
    public override void OnRemove()
    {
        base.OnRemove();

        // Removes exactly the two handlers added in OnRegister, so a re-registered mediator does
        // not receive events twice.
        Monitor.OnInactivityTimeElapsed -= OnInactivityTimeElapsed;
        Monitor.OnInactivityMonitorElapsed -= OnInactivityMonitorElapsed;
    }
    private void OnInactivityTimeElapsed()
    
    {

        CheckIfStartTutorial(false);
    }

    /// <summary>
    /// Shows the claim-quest sequence on idle. The castle cutoff here is level 6, lower than the
    /// level 10 used by the quest paths.
    /// </summary>
    private void OnInactivityMonitorElapsed()
    {
        TutorialProxy tutorialProxy = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
        BuildingVO castleVo = CityProxy.Instance.City.getCastleBuilding();


        if (castleVo.level > 6)
        {
            return;
        }
        //if quest level is 0 return
        if (!MainGame.Instance.chrome.left.quest.activeInHierarchy)
        {
            return;
        }
        //If any dialog is open, we don't show any tutorial button.
        if (MainGame.Instance.frame.HaveOpenWindows)
        {
            return;
        }

        MenuList ml = MainGame.Instance.currentMenuList;
        if (ml !=null && ml.inWhere == STuserInterfaceAction.SelectBuildingSlot  && ml.Visible )
        {//There is no highlight button in the SelectBuildingSlot menu.
            return;
        }
        if (QuickWindow.instance.IsShowUI)
        {//don't show tutorial button when sale activity is avaiilable.
            return;
        }
        if (tutorialProxy.CurrentTask != null)
        {
            //Don't show default recommanded building if there are other tutorials to present.
            return;
        }
        // Each entry is copied, changed and written back, so this also works when HighlightPrefab
        // is a value type. Only "AbordableDefault" ends up as default; every other entry is
        // cleared.
        List<TutorialView.HighlightPrefab> hPrefabs = TutorialView.Instance.HighlightPrefabs;
        for (int i = 0; i < hPrefabs.Count; i++)
        {
            TutorialView.HighlightPrefab hPrefab = hPrefabs[i];
            hPrefab.IsDefault = hPrefab.ID == "AbordableDefault";
            hPrefabs[i] = hPrefab;
        }

        tutorialProxy.StartTask(new ClaimQuestTutorialTask(), true);
    }



    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, Action<INotification>> interests = base.ListNotificationInterests();
		
		interests.Add(BuildingQuestTutorialTask.NotificationNames.INIT_BUILD_SLOT_MARKER_NOTE_NAME, arg => OnInitBuildingSlotMarker());
        interests.Add(BuildingQuestTutorialTask.NotificationNames.INIT_UPGRADE_SLOT_MARKER_NOTE_NAME, arg => OnInitBuildingSlotMarker(true));
		// A quest link passes true, so the QuestHUDLabel step is skipped; the idle timer passes
		// false.
		interests.Add("taskGoto", arg => CheckIfStartTutorial(true));
        interests.Add("achievement_goto", GotoAchievementTutorial);
        interests.Add("finishFTE", arg => this.Monitor.ModifyFTERate());
        return interests;
    }

    

    private void CheckIfStartTutorial(bool skipQuestHUDHightlight = false)
    {
        CityProxy cityProxy = Facade.RetrieveProxy("CityProxy") as CityProxy;
        // First throws if the city has no building named "castle".
        BuildingVO castleVo = cityProxy.City.Buildings.First(arg => arg.type_name == "castle");

        //If the player's castle level is higher than 10, no quest tutorial is shown.
        if (castleVo.level > 10)
        {
            return;
        }
        //if quest level is 0 return
        if (!GameObject.FindObjectOfType<Chrome>().left.quest.activeInHierarchy)
        {
            return;
        }

        //If any dialog is open, we don't show any tutorial button.
        if (GameObject.FindObjectOfType<GKFrame>().HaveOpenWindows)
        {
            return;
        }
        MenuList ml = GameObject.FindObjectOfType<MenuList>();
        if (ml !=null && ml.inWhere == STuserInterfaceAction.SelectBuildingSlot && ml.Visible)
        {//There is no highlight button in the SelectBuildingSlot menu.
            return;
        }
        if (QuickWindow.instance.IsShowUI)
        {//don't show tutorial button when sale activity is avaiilable.
            return;
        }
        TutorialProxy tutorialProxy = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
        if (tutorialProxy.CurrentTask != null)
        {
            //Don't show default recommanded building if there are other tutorials to present.
            return;
        }
        
        // The recommended task is kept in a field, because the slot-marker handler needs its
        // TYPE_TARGET later.
        m_CurrentTaskGDS = TaskProxy.getPlayerRecommendedTask().TaskGDS;

        //Get the building corresponding to the quest target ID
        int taskType = m_CurrentTaskGDS.MISSION_TYPE;
        // Unmapped mission types return here, before any worker checks run.
        if (!m_QuestTutorialTaskClassMap.ContainsKey(taskType))
        {
            return;
        }


        //If the target building is already in building progress, don't show tutorial
        if (taskType == 1 || taskType == 16)
        {//1 is BUILDING,16 is ADVANCED_BUILDING
            // A busy builder blocks the tutorial for every building target, including military
            // ones.
            if (AreWorkersBusy(WelveLia.WorkerType.BUILDING))
            {
                return;
            }

            var buildingConstant = (BuildingConstants)m_CurrentTaskGDS.TYPE_TARGET;

            // This default is read only when isMilitaryBuildling is set.
            WelveLia.WorkerType workerType = WorkerType.BARRACKS;
            bool isMilitaryBuildling = false;

            switch (buildingConstant)
            {
                // whether there are BARRACKS workers busy
                case BuildingConstants.BARRACKS:
                    workerType = WelveLia.WorkerType.BARRACKS;
                    isMilitaryBuildling = true;
                    break;
                // whether there are CHAIOT workers busy
                case BuildingConstants.CHARIOT:
                    workerType = WelveLia.WorkerType.CHAIOT;
                    isMilitaryBuildling = true;
                    break;
                // whether there are RANGE workers busy
                case BuildingConstants.RANGE:
                    workerType = WelveLia.WorkerType.RANGE;
                    isMilitaryBuildling = true;
                    break;
                // whether there are STABLES workers busy
                case BuildingConstants.STABLES:
                    workerType = WelveLia.WorkerType.STABLES;
                    isMilitaryBuildling = true;
                    break;
                // whether there are TRAP workers busy
                case BuildingConstants.WALLS:
                    // Walls are checked against TRAP workers, not a walls worker.
                    workerType = WelveLia.WorkerType.TRAP;
                    isMilitaryBuildling = true;
                    break;

                // For resource buildings, a pending collect icon on the highest-level building of
                // that type suppresses the tutorial.
                case BuildingConstants.FARM:
                case BuildingConstants.LOGGINGCAMP:
                case BuildingConstants.QUARRY:
                case BuildingConstants.MINE:
                    //if player has collect icon today, don't show any tutorial
                    if (HaveCollectFlag(m_CurrentTaskGDS.TYPE_TARGET))
                    {
                        return;
                    }
                    break;
            }
            if (isMilitaryBuildling) //talking into military building
            {
                List<Worker> workers = cityProxy.GetWorkers(workerType).FindAll(w => w.isBusy);
                if (workers.Count > 0)
                {
                    return;
                }
            }


            // whether the OnlyCollege worker is busy
            if (buildingConstant == BuildingConstants.COLLEGE && cityProxy.GetCollegeWorker().isBusy)
            {//The recommandation is thecollege
                return;
            }
        }

        // 21 and 22 are treated like 2 and 3 in this path.
        if (taskType == 2 || taskType == 21)
        {//2 is TROOPS
            if (IsTrainWorking(m_CurrentTaskGDS.TYPE_TARGET))
            {
                return;
            }
        }

        if (taskType == 3 || taskType == 22)
        {//3 is RESEARCH
            if (AreWorkersBusy(WorkerType.RESEARCH))
            {
                return;
            }
        }

        Type type = m_QuestTutorialTaskClassMap[taskType];
        Type parentType = typeof(QuestTutorialTask);

        // Checked before the cast below, because `as` would otherwise yield null and StartTask
        // would receive null.
        if (type != parentType && !type.IsSubclassOf(parentType))
        {
            throw new InvalidOperationException("The quest tutorial task instance's type registered for this quest type doesn't extend QuestTutorialTask");
        }

        List<TutorialView.HighlightPrefab> hPrefabs = TutorialView.Instance.HighlightPrefabs;
        for (int i = 0; i < hPrefabs.Count; i++)
        {
            TutorialView.HighlightPrefab hPrefab = hPrefabs[i];
            hPrefab.IsDefault = hPrefab.ID == "AbordableDefault";
            hPrefabs[i] = hPrefab;
        }
        // The argument order must match the (TaskGDS, bool) constructors; Activator does not fill
        // in optional parameters by itself.
        QuestTutorialTask task = Activator.CreateInstance(type, new object[] { m_CurrentTaskGDS, skipQuestHUDHightlight }) as QuestTutorialTask;
        tutorialProxy.StartTask(task, true);
    }

    /// <summary>
    /// Returns false when the city UI or a matching building is missing, so the tutorial still goes
    /// ahead.
    /// </summary>
    private bool HaveCollectFlag(int target_type)
    {
        BuildingVO buildingVO = CityProxy.Instance.City.FindHighLevelBuildingByType(target_type);
        //If the target building is already in building progress, don't show tutorial
        if (MainGame.Instance != null &&
            MainGame.Instance.city != null&&
            MainGame.Instance.city.cityUI != null && buildingVO!=null)
        {
            return  MainGame.Instance.city.cityUI.HaveCollectFlag(buildingVO);
        }
        return false;

    }

    /// <summary>
    /// Integer division takes the hundreds digit of the troop id as its family. For example, 204 /
    /// 100 = 2 → RANGE and 312 / 100 = 3 → STABLES. Any other digit keeps the BARRACKS default.
    /// </summary>
    private bool IsTrainWorking(int target_type)//target_type
    {
        int temp_type = (target_type / 100);
        WorkerType worker_type = WelveLia.WorkerType.BARRACKS;
        if (temp_type < 5)
        {
            switch (temp_type)
            {
                case 1:
                    worker_type = WelveLia.WorkerType.BARRACKS;
                    break;
                case 4:
                    worker_type = WelveLia.WorkerType.CHAIOT;
                    break;
                case 2:
                    worker_type = WelveLia.WorkerType.RANGE;
                    break;
                case 3:
                    worker_type = WelveLia.WorkerType.STABLES;
                    break;
            }
        }

        // Only busy train workers of that one type block the tutorial.
        return CityProxy.Instance.GetTrainWorkers().FindAll(w => w.isBusy && w.type == worker_type)
                .Count > 0;

        
    }

    /// <summary>
    /// The notification must be an AchievementNotification whose arrs holds at least two entries:
    /// the mission type, then the target.
    /// </summary>
    private void GotoAchievementTutorial(INotification noti)
    {
        int[] values = (noti as AchievementNotification).arrs;
        CityProxy cityProxy = Facade.RetrieveProxy("CityProxy") as CityProxy;
        BuildingVO castleVo = cityProxy.City.Buildings.First(arg => arg.type_name == "castle");

        //If the player's castle level is higher than 10, no quest tutorial is shown.
        if (castleVo.level > 10)
        {
            return;
        }
        //if quest level is 0 return
        if (!GameObject.FindObjectOfType<Chrome>().left.quest.activeInHierarchy)
        {
            return;
        }

        //If any dialog is open, we don't show any tutorial button.
        if (GameObject.FindObjectOfType<GKFrame>().HaveOpenWindows)
        {
            return;
        }

        MenuList ml = GameObject.FindObjectOfType<MenuList>();

        if (ml != null && ml.inWhere == STuserInterfaceAction.SelectBuildingSlot && ml.Visible)
        {//There is no highlight button in the SelectBuildingSlot menu.
            return;
        }
        if (QuickWindow.instance.IsShowUI)
        {//don't show tutorial button when sale activity is avaiilable.
            return;
        }
        TutorialProxy tutorialProxy = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
        if (tutorialProxy.CurrentTask != null)
        {
            //Don't show default recommanded building if there are other tutorials to present.
            return;
        }


        // COUNT stays 0 here, so a type-1 achievement builds the upgrade steps in
        // BuildingQuestTutorialTask, never the create steps.
        m_CurrentTaskGDS = new TaskGDS() { MISSION_TYPE = values[0], TYPE_TARGET = values[1] };

        //Get the building corresponding to the quest target ID
        int taskType = m_CurrentTaskGDS.MISSION_TYPE;
        if (!m_QuestTutorialTaskClassMap.ContainsKey(taskType))
        {
            return;
        }

        //If the target building is already in building progress, don't show tutorial
        if (taskType == 1 || taskType == 16)
        {//1 is BUILDING,16 is ADVANCED_BUILDING
            if (AreWorkersBusy(WorkerType.BUILDING))
            {
                return;
            }

            var buildingConstant = (BuildingConstants)m_CurrentTaskGDS.TYPE_TARGET;

            WelveLia.WorkerType workerType = WorkerType.BARRACKS;
            bool isMilitaryBuildling = false;

            switch (buildingConstant)
            {
                // whether there are BARRACKS workers busy
                case BuildingConstants.BARRACKS:
                    workerType = WelveLia.WorkerType.BARRACKS;
                    isMilitaryBuildling = true;
                    break;
                // whether there are CHAIOT workers busy
                case BuildingConstants.CHARIOT:
                    workerType = WelveLia.WorkerType.CHAIOT;
                    isMilitaryBuildling = true;
                    break;
                // whether there are RANGE workers busy
                case BuildingConstants.RANGE:
                    workerType = WelveLia.WorkerType.RANGE;
                    isMilitaryBuildling = true;
                    break;
                // whether there are STABLES workers busy
                case BuildingConstants.STABLES:
                    workerType = WelveLia.WorkerType.STABLES;
                    isMilitaryBuildling = true;
                    break;
                // whether there are TRAP workers busy
                case BuildingConstants.WALLS:
                    workerType = WelveLia.WorkerType.TRAP;
                    isMilitaryBuildling = true;
                    break;

                case BuildingConstants.FARM:
                case BuildingConstants.LOGGINGCAMP:
                case BuildingConstants.QUARRY:
                case BuildingConstants.MINE:
                    //if player has collect icon today, don't show any tutorial
                    if (HaveCollectFlag(m_CurrentTaskGDS.TYPE_TARGET))
                    {
                        return;
                    }
                    break;
            }
            if (isMilitaryBuildling)
            {
                List<Worker> workers = cityProxy.GetWorkers(workerType).FindAll(w => w.isBusy);
                if (workers.Count > 0)
                {
                    return;
                }
            }


            // whether the OnlyCollege worker is busy
            if (buildingConstant == BuildingConstants.COLLEGE && cityProxy.GetCollegeWorker().isBusy)
            {
                return;
            }
        }

        // Only types 2 and 3 are checked in this path; 21 and 22 start without a train or research
        // busy check.
        if (taskType == 2)
        {//2 is TROOPS
            if (IsTrainWorking(m_CurrentTaskGDS.TYPE_TARGET))
            {
                return;
            }
        }

        if (taskType == 3)
        {//3 is RESEARCH
            if (AreWorkersBusy(WorkerType.RESEARCH))
            {
                return;
            }
        }

        Type type = m_QuestTutorialTaskClassMap[taskType];
        Type parentType = typeof(QuestTutorialTask);

        if (type != parentType && !type.IsSubclassOf(parentType))
        {
            throw new InvalidOperationException("The quest tutorial task instance's type registered for this quest type doesn't extend QuestTutorialTask");
        }

        List<TutorialView.HighlightPrefab> hPrefabs = TutorialView.Instance.HighlightPrefabs;
        for (int i = 0; i < hPrefabs.Count; i++)
        {
            TutorialView.HighlightPrefab hPrefab = hPrefabs[i];
            hPrefab.IsDefault = hPrefab.ID == "AbordableDefault";
            hPrefabs[i] = hPrefab;
        }
        // Always true, so tutorials started from achievements never include the QuestHUDLabel
        // step.
        QuestTutorialTask task = Activator.CreateInstance(type, new object[] { m_CurrentTaskGDS, true }) as QuestTutorialTask;
        tutorialProxy.StartTask(task, true);
    }

    private bool AreWorkersBusy(WorkerType workerType)
    {
        return CityProxy.Instance.GetWorkers(workerType).FindAll(w => w.isBusy).Count > 0;
    }

    /// <summary>
    /// Initializates the building slot target marker.
    /// </summary>
    /// <param name="isUpgrade">If set to <c>true</c> searches for slot with a building of the same type and adds the target marker to the slot. If set to <c>false</c> searches for an empty slot and adds the target marker to it.</param>
    private void OnInitBuildingSlotMarker(bool isUpgrade = false)
    {
        // At most one slot carries the "QuestTutorialSlot" marker. Unity's Destroy takes effect at
        // the end of the frame.
        if (m_CurrentMarker)
        {
            GameObject.Destroy(m_CurrentMarker);
        }

        // When no slot matches, no marker is added and the highlight has no target.
        Slot slot = TaskProxy.GetTargetSlot(m_CurrentTaskGDS.TYPE_TARGET, isUpgrade);
        if (slot != null)
        {            
            m_CurrentMarker = slot.gameObject.AddComponent<TutorialSlotTargetMarker>();
            //Update slot target
            m_CurrentMarker.ID = "QuestTutorialSlot";
        }
    }

    protected QuestTutorialMonitor Monitor
    {
        get { return m_viewComponent as QuestTutorialMonitor; }
    }

    /// <summary>
    /// Retrieved from the facade on every access.
    /// </summary>
    private TaskProxy TaskProxy
    {
        get { return Facade.RetrieveProxy("TaskProxy") as TaskProxy; }
    }

}
