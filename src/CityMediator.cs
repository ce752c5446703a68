/*
 * Connects the City view component to the application's notification bus, and updates the city
 * scene as workers, buildings, resources and buffs change. OnRegister subscribes to City and
 * cityUI events. Slot clicks become camera moves that end in either a build list or a radial menu,
 * and camera-complete events are re-sent as notifications. ListNotificationInterests routes named
 * notifications to handlers, which redraw progress bars, collect icons, alliance-help icons,
 * free-speedup icons and slot states for each kind of worker. The field currentslot is shared
 * state: it records the highlighted slot, and several handlers clear it. Most handlers return
 * early while the City object is inactive in the hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using SELSAVIO.MVC;
using GKView;
using WelveLia;
using SELSAVIO.Net.ServerPacket;
using SELSAVIO.I18N;
using UnityEngine;
using SELSAVIO;

/// <summary>
/// A mediator that owns no scene objects of its own: it reads data through CityProxy and the other
/// proxy singletons, and pushes it into the City component and its cityUI.
/// </summary>
public class CityMediator : SELSAVIO.MVC.Mediator
{

    /// <summary>
    /// Hides the base NAME with 'new' and is passed to the base constructor, so this mediator is
    /// registered and looked up under this name.
    /// </summary>
    public new const string NAME = "CityMediator";

    /// <summary>
    /// The slot whose highlight or menu was opened last. OnClickSlot sets it, while RemoveHighLight
    /// and GotoSlot clear it. A building click on this same slot returns at once, so the open menu
    /// is not rebuilt.
    /// </summary>
    private Slot currentslot = null;

    /// <summary>
    /// The view component must be a City, because the City property below casts it directly on
    /// every access.
    /// </summary>
    public CityMediator(object viewComponent)
                     : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        // Plain slot clicks and centre clicks both end in OnClickSlot; only the isCenter flag
        // differs.
        City.OnClickSlot += OnClickSlot;
        City.OnClickSlotCenter += OnClickSlotCenter;

        // cityUI raises these when the player taps a collect icon or a help icon above a building.
        City.cityUI.OnCollect += OnCollectHandler;
        City.cityUI.OnAllianceHelp += OnAllianceHelpHandler;

        // Re-sends the City's menu-shown event as a MenuListShowComplete notification, so other
        // listeners know the radial menu has finished showing.
        City.OnMenuListCompleteShow += (object s, EventArgs e) =>
        {
            SendNotification(new Notification("MenuListShowComplete"));
        };

        // Both camera-complete events are relayed as notifications by the two forwarding methods
        // below.
        City.MoveCameraToSlotComplete += OnMoveToSlotComplete;
        City.OnAdjustCameraComplete += OnAdjustCameraComplete;
    }

    /// <summary>
    /// Detaches the named handlers that OnRegister attached, so a removed mediator no longer reacts
    /// to City clicks or camera events.
    /// </summary>
    public override void OnRemove()
    {
        City.OnClickSlot -= OnClickSlot;
        City.OnClickSlotCenter -= OnClickSlotCenter;

        City.cityUI.OnCollect -= OnCollectHandler;
        City.cityUI.OnAllianceHelp -= OnAllianceHelpHandler;

        City.MoveCameraToSlotComplete -= OnMoveToSlotComplete;
        City.OnAdjustCameraComplete -= OnAdjustCameraComplete;

        // CancelInvoke on a Unity component stops every pending Invoke scheduled on that
        // component, so the City runs no delayed calls after this mediator is gone.
        City.CancelInvoke();
    }

    /// <summary>
    /// The framework dispatches a notification by its name to the paired handler. The
    /// "updateTroops" key is also sent by EnterCity itself, so entering the city triggers
    /// UpdateTroops here.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
            { "showCityNotification", EnterCity },
            { "hideCityNotification", LeaveCity },
            { "worker_start", StartWork },
            { "worker_doing", DoingWork },
            { WorkerNotication.WORKER_REACH_ENDTIME, ArrivalWork },
            { "finishworker", FinishWork },
            { "cancelWorker", CancelWork },
            { "UpdateBuildingNotication", UpdateBuilding },
            { "ShowResourceNotification", ShowResource },
            { "SHOW_UPGRADE_ICO", ShowUpgradeIco },
            { "hideMenuListNotification", RemoveHighLight },
            { "goto_slot", GotoSlot },
            { "MOVE_SLOT", MoveSlot },
            { "MOVE_POS", MovePos },
            { "BuildingUpgradeEffectNotication", BuildingUpgradeEffect },
            { "buff_item_change", BuffChanged },
            { "RES_BUILDING_CHANGE", ResBuildingChanged },
            { "updateHospitalTroops", UpdateHospitalTroops },
            { "unlockFieldNotification", UnLockField },
            { "updateTroops", UpdateTroops },
        };
    }

    /// <summary>
    /// Reads the proxy's current lockSlots and building list rather than the notification, so the
    /// payload is ignored. The slot layout is extended before the buildings are drawn again.
    /// </summary>
    private void UnLockField(INotification obj)
    {
        // The name CityProxy here resolves to this class's CityProxy property, because City is an
        // instance member; CityProxy.Instance elsewhere resolves to the static member of the type.
        City.ExtandSlot(CityProxy.City.lockSlots);
        City.ShowBuildings(CityProxy.City.Buildings);
    }

    /// <summary>
    /// Checks activeSelf, unlike most handlers here that check activeInHierarchy, so it runs even
    /// when a parent object is inactive.
    /// </summary>
    private void UpdateTroops(INotification obj)
    {
        if(City.gameObject.activeSelf)
        {
            City.drillgroundsTroops.updateTroops();
        }
    }

    /// <summary>
    /// Called with no arguments by City.MoveCameraToSlotComplete and re-sent as a facade
    /// notification.
    /// </summary>
    void OnMoveToSlotComplete()
    {
        Facade.SendNotification(new Notification("cityMoveToSlotComplete"));
    }

    /// <summary>
    /// Raised by City.OnAdjustCameraComplete; the sender and event args are not read.
    /// </summary>
    private void OnAdjustCameraComplete(object sender, System.EventArgs e)
    {
        Facade.SendNotification(new Notification("cityAdjustCameraComplete"));
    }

    /// <summary>
    /// Order matters here. Old UI animations are cleared before City.Enter draws the proxy's city.
    /// The upgrade check and the troop refresh are requested after the city is drawn, so their
    /// handlers find slots to work on. Resource icons are cleared last.
    /// </summary>
    private void EnterCity(INotification noti)
    {
        UpdateInCityUI();
        City.cityUI.removeAllAnimation();
        City.Enter(CityProxy.Instance.City);
        SendNotification(new DefaultNotication("check_upgrade_command"));
        SendNotification(new DefaultNotication("updateTroops"));
        City.cityUI.RemoveAllRes();
        
    }

    /// <summary>
    /// The payload must be a CloudNotication; its callback is handed to City.Leave to run when
    /// leaving finishes.
    /// </summary>
    private void LeaveCity(INotification obj)
    {
        CloudNotication notification = obj as CloudNotication;
        City.Leave(notification.callback);
    }

    private void UpdateInCityUI()
    {

    }

    /// <summary>
    /// A negative slot id is ignored. Clearing currentslot first means OnClickSlot's same-slot
    /// early return cannot match a slot that was selected earlier.
    /// </summary>
    private void GotoSlot(INotification obj)
    {
        int slotid = (obj as GotoSlotNotication).slot;
        if(slotid >= 0)
        {
            currentslot = null;
            // List.Find returns null when no slot has this id, and that null is what AutoClickSlot
            // then receives.
            Slot slot = City.buildings.slotList.Find(s => s.Id == slotid);
            City.buildings.AutoClickSlot(slot, true);
        }
    }

    /// <summary>
    /// Passes the target slot, the duration and the completion callback from the payload straight
    /// to the camera.
    /// </summary>
    private void MoveSlot(INotification obj)
    {
        MoveSlotNotication notication = obj as MoveSlotNotication;
        City.MoveCameraToSlot(notication.slot, notication.time, notication.callback);
    }

    /// <summary>
    /// Same as MoveSlot, but the target is a world position, and isoffset is forwarded as the last
    /// argument.
    /// </summary>
    private void MovePos(INotification obj)
    {
        MovePosNotification notication = obj as MovePosNotification;
        City.MoveCameraByPos(notication.pos, notication.time, notication.callback, notication.isoffset);
    }

    /// <summary>
    /// Also reached through FinishWork and UpdateBuilding, which send a
    /// BuildingUpgradeEffectNotication for the slot they just changed. A null slot is skipped.
    /// </summary>
    private void BuildingUpgradeEffect(INotification obj)
    {
        Slot slot = (obj as BuildingUpgradeEffectNotication).Slot;
        if (slot != null)
        {
            City.cityUI.showBuildingUpgradeEffect(slot);
        }
    }

    /// <summary>
    /// The parameter is optional so this can be called directly as well as used as a notification
    /// handler. The selection is cleared only when there is a highlight object. If currentslot is
    /// set but hitObj is null, currentslot stays set.
    /// </summary>
    private void RemoveHighLight(INotification obj = null)
    {
        if (currentslot != null && currentslot.hitObj != null)
        {
            currentslot.RemoveHightLight(currentslot.hitObj);
            currentslot = null;
        }
    }

    /// <summary>
    /// Puts every building worker's slot into the Building state at its target level. It then calls
    /// DoingWork with null, which ignores its argument, so progress bars appear at once instead of
    /// on the next tick.
    /// </summary>
    private void StartWork(INotification obj)
    {
        List<Worker> workers = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
        foreach(Worker worker in workers)
        {
            if(worker != null && worker.buildingWorker != null)
            {
                City.UpdateSlot(worker.buildingWorker.slot, worker.buildingWorker.b_type, worker.buildingWorker.to_level, BuildingState.Building);
            }
        }

        DoingWork(null);
    }

    /// <summary>
    /// Redraws the overlays of every active worker category in turn: training, hospital, research,
    /// castle fire, equipment and building. For the timed categories, a busy worker that has not
    /// reached its end time gets a progress bar with its formatted time left. Once it has reached
    /// the end time, the bar is removed.
    /// </summary>
    private void DoingWork(INotification obj)
    {
        if (City.gameObject.activeInHierarchy == false)
        {
            return;
        }

        // Training workers that have no troopWorker, or are not BUSY, are skipped. Their building
        // comes from the troop type, not from the worker.
        List<Worker> workers = CityProxy.Instance.GetTrainWorkers();
        foreach (Worker worker in workers)
        {
            if (worker.troopWorker == null)
            {
                continue;
            }

            if (worker.status == WorkerStatus.BUSY)
            {
                BuildingVO b_vo = CityProxy.Instance.GetTroopByTroopId(worker.troopWorker.t_type).building;
                // The slot is matched by the building's slot id, and its world position anchors
                // the overlay icons.
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);

                if(worker.ReachEndTime == false)
                {
                    City.cityUI.ShowProgressBar(b_vo.type_id, worker.Progress, Formatter.FormatTime(worker.Lefttime, false), worker.workerico, slot.transform.position);
                } else
                {
                    City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, true);
                }
            }
        }

        // Hospital and research work also get an alliance-help icon while running, and that icon
        // is removed when the end time is reached.
        Worker hosptialWorker = CityProxy.Instance.getHospitalWorker();
        if (hosptialWorker != null && hosptialWorker.isBusy == true)
        {
            BuildingVO b_vo = CityProxy.Instance.City.FindHospitalBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                if (hosptialWorker.ReachEndTime == false)
                {
                    City.cityUI.ShowProgressBar(b_vo.type_id, hosptialWorker.Progress, Formatter.FormatTime(hosptialWorker.Lefttime, false), hosptialWorker.workerico, slot.transform.position);
                    ShowAllianceHelp(hosptialWorker, slot.transform.position);
                }
                else
                {
                    City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, true);
                    RemoveAllianceHelp(hosptialWorker);
                }
            }
        }

        // Research work follows the same show-or-remove pattern as the hospital, on the college
        // building.
        Worker collegeWorker = CityProxy.Instance.GetCollegeWorker();
        if (collegeWorker != null && collegeWorker.status == WorkerStatus.BUSY)
        {
            BuildingVO b_vo = CityProxy.Instance.City.FindCollegeBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                if (collegeWorker.ReachEndTime == false)
                {
                    City.cityUI.ShowProgressBar(b_vo.type_id, collegeWorker.Progress, Formatter.FormatTime(collegeWorker.Lefttime, false), collegeWorker.workerico, slot.transform.position);
                    ShowAllianceHelp(collegeWorker, slot.transform.position);
                }
                else
                {
                    City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, true);
                    RemoveAllianceHelp(collegeWorker);
                }
            }
        }

        //熔炉
        Worker castleFireWorker = CityProxy.Instance.GetCastleFireWorker();
        // Castle-fire work gets no progress bar. Only the help icon is handled, and the callback
        // shows the castle's resource icon once help has already been sent, because
        // ShowAllianceHelp runs the callback only in that case.
        if(castleFireWorker != null && castleFireWorker.status == WorkerStatus.BUSY)
        {
            BuildingVO b_vo = CityProxy.Instance.City.getCastleBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                ShowAllianceHelp(castleFireWorker, slot.transform.position, () => {
                    City.cityUI.ShowResource(b_vo, slot.transform.position);
                });
            }
        }

        // Equipment workers with no equipWorker are skipped. Every busy one draws on the same
        // blacksmith building, so with several busy workers the last one drawn is the one left on
        // screen.
        List<Worker> equipCaftWorkers = CityProxy.Instance.GetEquipCraftWorkers();
        foreach (Worker worker in equipCaftWorkers)
        {
            if (worker.equipWorker == null)
            {
                continue;
            }
            if (worker.status == WorkerStatus.BUSY)
            {
                BuildingVO b_vo = CityProxy.Instance.City.FindBlackSmithBuilding();
                if (b_vo != null)
                {
                    Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);

                    if (worker.ReachEndTime == false)
                    {
                        City.cityUI.ShowProgressBar(b_vo.type_id, worker.Progress, Formatter.FormatTime(worker.Lefttime, false), worker.workerico, slot.transform.position);
                    }
                    else
                    {
                        City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, true);
                    }
                }
            }
        }

        // Building workers are matched to slots by their own slot id. A finished worker has its
        // bar removed and skips the free-speedup step through continue.
        List<Worker> building_workers = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
        foreach (Worker worker in building_workers)
        {
            BuildingWorker b_worker = worker.buildingWorker;
			if (b_worker != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_worker.slot);
				if (worker.IsFinish)
                {
					City.cityUI.RemoveProgressBar(b_worker.b_type, slot.transform.position);
					continue;
				}

				City.cityUI.ShowProgressBar(b_worker.b_type, worker.Progress, Formatter.FormatTime(worker.Lefttime, false), worker.workerico, slot.transform.position);

                //显示免费加速
                City.cityUI.ShowFree(slot.transform.position, worker, () => {
                    ShowAllianceHelp(worker, slot.transform.position);
                }, () => {
                    RemoveAllianceHelp(worker);
                });
            }
        }
    }

    /// <summary>
    /// Handles a worker's end time being reached. Each category swaps its progress or help overlays
    /// for a collect icon where it has one. The type checks are independent if blocks, so one
    /// notification can pass through more than one section.
    /// </summary>
    private void ArrivalWork(INotification obj)
    {
        if (City.gameObject.activeInHierarchy == false)
        {
            return;
        }

        WorkerNotication notication = obj as WorkerNotication;
        TroopWorker build = notication.worker.troopWorker;
        // The training section runs only when the worker is still busy, has reached its end time
        // and carries a troopWorker.
        if (notication.worker.isBusy && notication.worker.ReachEndTime && build != null)
        {
            BuildingVO b_vo = CityProxy.Instance.GetTroopByTroopId(build.t_type).building;
            Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
			City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position);
            // The collect icon is shown only once per building. The toaster and the push
            // notification also require that the building id is not in cityUI's isRemoveCollect
            // list.
            if (City.cityUI.HaveCollectFlag(b_vo) == false)
            {
                City.cityUI.ShowResource(b_vo, slot.transform.position);
                if (City.cityUI.isRemoveCollectContains(b_vo.id) == false)
                {
                    TroopProxy.Instance.ShowTrainFinishToaster(build);
                    PushNotificationProxy.Instance.AddWorkerTimerNotification(notication.worker);
                }
            }
        }

        // For hospital work, the healed count is summed over troop_list. For example, entries with
        // values 5 and 3 give n = 8 for the finish toaster, and a missing list gives 0.
        if (notication.worker.type == WorkerType.HOSPITAL)
        {
            BuildingVO b_vo = CityProxy.Instance.City.FindHospitalBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
				City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position);
                RemoveAllianceHelp(notication.worker);
                if (City.cityUI.HaveCollectFlag(b_vo) == false)
                {
                    City.cityUI.ShowResource(b_vo, slot.transform.position);
                    if (City.cityUI.isRemoveCollectContains(b_vo.id) == false)
                    {
                        int n = 0;
                        if (notication.worker.healTroops != null && notication.worker.healTroops.troop_list != null)
                        {
                            foreach (System.Collections.Generic.KeyValuePair<string, int> data in notication.worker.healTroops.troop_list)
                            {
                                n += data.Value;
                            }
                        }
                        HospitalProxy.Instance.showHospitalFinishToaster(n);
                    }                    
                }
            }
        }

		// Research has no collect icon: only the progress bar and the help icon are removed.
		if (notication.worker.type == WorkerType.RESEARCH)
        {
			BuildingVO b_vo = CityProxy.Instance.City.FindCollegeBuilding();
			if (b_vo != null)
            {
				Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, true);
                RemoveAllianceHelp(notication.worker);
            }
        }
		// Castle fire removes its resource icon, not a progress bar, because DoingWork never draws
		// a bar for it.
		if (notication.worker.type == WorkerType.CASTLE_FIRE)
        {
			BuildingVO b_vo = CityProxy.Instance.City.getCastleBuilding();
			if (b_vo != null)
            {
				Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                City.cityUI.RemoveResource(b_vo, slot.transform.position, true);
                RemoveAllianceHelp(notication.worker);
            }
        }

        // For building work, only the free-speedup icon is removed here; the bar and the slot
        // state change in FinishWork.
        if (notication.worker.type == WorkerType.BUILDING)
        {
            BuildingWorker b_worker = notication.worker.buildingWorker;
            if (b_worker != null)
            {
                City.cityUI.RemoveFree(notication.worker.id);
            }
        }

        // Equipment work removes its bar with false as the third argument, unlike the other
        // categories, and then shows a collect icon tagged with the crafted equipment type.
        if (notication.worker.type == WorkerType.EQUIPMENT)
        {
            BuildingVO b_vo = CityProxy.Instance.City.FindBlackSmithBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, false);
                RemoveAllianceHelp(notication.worker);
                if (City.cityUI.HaveCollectFlag(b_vo) == false)
                {
                    City.cityUI.ShowResource(b_vo, slot.transform.position, notication.worker.equipWorker.equip_type);
                    if (City.cityUI.isRemoveCollectContains(b_vo.id) == false && notication.worker.equipWorker != null)
                    {
                        EquipProxy.Instance.showEquipFinishToaster(notication.worker.equipWorker.equip_type);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when a worker's job is complete. Training, hospital, research and equipment set a flag,
    /// and their cleanup makes the method return before the building section. Castle fire sets no
    /// flag, so a castle-fire worker still reaches the building section, which acts only if
    /// buildingWorker is non-null.
    /// </summary>
    private void FinishWork(INotification obj)
    {
        if (City.gameObject.activeInHierarchy == false)
        {
            return;
        }

        WorkerNotication notication = obj as WorkerNotication;
        bool isTrainWorker = false;
        TroopWorker build = notication.worker.troopWorker;
        if (build != null)
        {
            isTrainWorker = true;
            BuildingVO b_vo = CityProxy.Instance.GetTroopByTroopId(build.t_type).building;
            Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
            // Training completion removes the collect icon for the troop's building.
            City.cityUI.RemoveResource(b_vo, slot.transform.position, true);
        }

        bool isHopitalWork = false;
        if (notication.worker.type == WorkerType.HOSPITAL)
        {
            isHopitalWork = true;
            BuildingVO b_vo = CityProxy.Instance.City.FindHospitalBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                City.cityUI.RemoveResource(b_vo, slot.transform.position, true);
            }
        }

        bool isCollegeWork = false;
        if (notication.worker.type == WorkerType.RESEARCH)
        {
            isCollegeWork = true;
            BuildingVO b_vo = CityProxy.Instance.City.FindCollegeBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
				City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, true);
                RemoveAllianceHelp(notication.worker);
                // Research completion also idles the worker, clears the highlight and hides the
                // circle menu, because the menu entries depend on whether a worker is busy.
                notication.worker.Idle();
                RemoveHighLight();
                CircleMenuProxy.Instance.HideMenu();
            }
        }

        if (notication.worker.type == WorkerType.CASTLE_FIRE)
        {
            BuildingVO b_vo = CityProxy.Instance.City.getCastleBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                City.cityUI.RemoveResource(b_vo, slot.transform.position, true);
                RemoveAllianceHelp(notication.worker);
            }
        }

        bool isEquipWork = false;
        if (notication.worker.type == WorkerType.EQUIPMENT)
        {
            isEquipWork = true;
            BuildingVO b_vo = CityProxy.Instance.City.FindBlackSmithBuilding();
            if (b_vo != null)
            {
                Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
                City.cityUI.RemoveResource(b_vo, slot.transform.position, true);
                RemoveAllianceHelp(notication.worker);
            }
        }

        // Returning here keeps the building-slot update below for building workers only.
        if (isTrainWorker || isHopitalWork || isEquipWork || isCollegeWork)
        {
            return;
        }

        // The building section clears the bar, help icon and free icon, then sets the slot to
        // NORMAL at the target level. It idles the worker, closes any menu and asks for the
        // upgrade effect. The toaster's localisation key is built from type_name; for example,
        // "farm" gives "building.farm.name".
        BuildingWorker worker = notication.worker.buildingWorker;
        if (worker != null)
        {
            Slot slot = City.Slots.Find(s => s.Id == worker.slot);
            BuildingVO b_vo = CityProxy.Instance.City.FindBuildingById(worker.b_id);
            City.cityUI.RemoveProgressBar(worker.b_type, slot.transform.position, true);
            RemoveAllianceHelp(notication.worker);
            City.cityUI.RemoveFree(notication.worker.id);
            if (b_vo != null)
            {
                // The slot update runs only when the building is still found by its id, and it
                // passes the building's requirement check.
                City.UpdateSlot(worker.slot, worker.b_type, worker.to_level, BuildingState.NORMAL, b_vo.CheckRequirements());
            }
            
            notication.worker.Idle();
            RemoveHighLight();
            CircleMenuProxy.Instance.HideMenu();
            // This notification comes back to BuildingUpgradeEffect in this mediator, which plays
            // the effect on the slot.
            SendNotification(new BuildingUpgradeEffectNotication(slot));
            if (b_vo != null)
            {
                var n = new Dictionary<string, object>();
                n["buildname"] = I18n.T("building." + b_vo.type_name + ".name");
                ToasterProxy.Instance.ShowToaster(I18n.T("toaster.building.finished", n), "common_tanhao");
            }
        }
    }

    /// <summary>
    /// Undoes the overlays and slot state of a cancelled job and returns the worker to idle.
    /// Training and equipment have their own branches. The final branch reverts a building slot
    /// when the worker has not finished.
    /// </summary>
    private void CancelWork(INotification obj)
    {
        WorkerNotication notication = obj as WorkerNotication;

        if (notication.worker.troopWorker != null)
        {
            BuildingVO b_vo = CityProxy.Instance.GetTroopByTroopId(notication.worker.troopWorker.t_type).building;
            Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
			City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, true);
            notication.worker.Idle();
        }
        if (notication.worker.type == WorkerType.EQUIPMENT)
        {
            BuildingVO b_vo = CityProxy.Instance.City.FindBlackSmithBuilding();
            Slot slot = City.Slots.Find(s => s.Id == b_vo.slot);
			City.cityUI.RemoveProgressBar(b_vo.type_id, slot.transform.position, true);
            RemoveAllianceHelp(notication.worker);
            notication.worker.Idle();            
        }else if (notication.worker != null && notication.worker.IsFinish == false)
        {
            BuildingWorker b_worker = notication.worker.buildingWorker;
            Slot slot = City.Slots.Find(s => s.Id == b_worker.slot);

			City.cityUI.RemoveProgressBar(b_worker.b_type, slot.transform.position, true);
            City.cityUI.RemoveFree(notication.worker.id);
            RemoveAllianceHelp(notication.worker);
            // When sub_type is 3, the slot keeps to_level. Otherwise the slot drops back one
            // level, and level 0 empties it: to_level 1 gives type -1 at level 0, while to_level 5
            // keeps the type at level 4.
            if (notication.worker.sub_type == 3)
            {
                City.UpdateSlot(b_worker.slot, b_worker.b_type, b_worker.to_level, BuildingState.NORMAL);
            }
            else
            {
                City.UpdateSlot(b_worker.slot, (b_worker.to_level - 1) > 0 ? b_worker.b_type : -1, b_worker.to_level - 1, BuildingState.NORMAL);
            }
            notication.worker.Idle();
        }
    }

    /// <summary>
    /// Redraws one building from its payload. A status of -1 empties the slot (type -1, level 0)
    /// and clears the overlays and the menu. Any other status sets the slot to the building's type
    /// and level and plays the upgrade effect. Both paths then refresh the unlock flags and request
    /// an upgrade check.
    /// </summary>
    private void UpdateBuilding(INotification obj)
    {
        if (City.gameObject.activeInHierarchy == false)
        {
            return;
        }

        UpdateBuildingNotication notication = obj as UpdateBuildingNotication;
		WelveLia.BuildingVO build = notication.BuildingVO;
        Slot slot = City.Slots.Find(s => s.Id == build.slot);
        if (build.status == -1)
        {
            City.cityUI.RemoveProgressBar(build.type_id, slot.transform.position, true);

            var workers = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
            // Find returns null when no building worker is on this slot, and RemoveAllianceHelp
            // ignores null.
            var worker = workers.Find(w => w.buildingWorker != null && w.buildingWorker.slot == build.slot);
            RemoveAllianceHelp(worker);
            City.UpdateSlot(build.slot, -1, 0, BuildingState.NORMAL);
            RemoveHighLight();
            CircleMenuProxy.Instance.HideMenu();
        }
        else
        {
            City.UpdateSlot(build.slot, build.type_id, build.level, BuildingState.NORMAL, notication.BuildingVO.CheckRequirements());
            // Passes the updated building to CastleFireProxy so it can track the castle level.
            CastleFireProxy.Instance.SeedCastleLevel(build);
            SendNotification(new BuildingUpgradeEffectNotication(slot));
        }
        City.UpdateUnlockFlag();

        SendNotification(new DefaultNotication("check_upgrade_command"));
    }

    /// <summary>
    /// Shows a help icon only while help has not been sent for the worker. Once it has been sent,
    /// any existing icon is removed and the optional callback runs instead, which is how castle
    /// fire shows its resource icon.
    /// </summary>
    private void ShowAllianceHelp(Worker worker, Vector3 position, Action callBack = null)
    {
        if (AllianceHelpProxy.Instance.HaveSendHelp(worker) == true)
        {
            RemoveAllianceHelp(worker);
            if (callBack != null)
            {
                callBack();
            }
        }
        else
        {
            City.cityUI.ShowHelp(worker, position);
        }
    }

    /// <summary>
    /// Null-safe: a null worker removes nothing.
    /// </summary>
    private void RemoveAllianceHelp(Worker worker)
    {
        if (worker != null)
        {
            City.cityUI.RemoveHelp(worker.id);
        }
    }

    /// <summary>
    /// Shows collect icons for the listed building ids. Ids with no building are skipped. Buildings
    /// with a busy building worker on their slot are also skipped, so no icon appears while a
    /// building is under construction.
    /// </summary>
    private void ShowResource(INotification obj)
    {
        if (City.gameObject.activeInHierarchy == false)
        {
            return;
        }

        ShowResourceNotification notification = obj as ShowResourceNotification;
        List<long> buildList = notification.buildList;

        // The busy building workers are collected once, before the loop, and every listed building
        // is checked against that list.
        List<Worker> buildWorkers = CityProxy.Instance.GetWorkers(WorkerType.BUILDING).FindAll(w => w.isBusy);
        foreach (long buildId in buildList)
        {
            WelveLia.BuildingVO build = CityProxy.Instance.City.FindBuildingById(buildId);
            if (build != null)
            {
                Worker worker = buildWorkers.Find(w => w.buildingWorker != null && w.buildingWorker.slot == build.slot);

                if (worker == null)
                {
                    Slot slot = City.Slots.Find(s => s.Id == build.slot);
                    if (slot != null)
                    {
                        City.cityUI.ShowResource(build, slot.transform.position);
                        // After the icon is drawn, the building itself is told to show its collect
                        // state.
                        build.ShowCollectResource();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets each listed building's upgrade indicator to notification.reach; slots with no building
    /// object are skipped.
    /// </summary>
    private void ShowUpgradeIco(INotification obj)
    {
        if (City.gameObject.activeInHierarchy == false)
        {
            return;
        }

        CheckBuildingUpgradeNotification notification = obj as CheckBuildingUpgradeNotification;
        List<long> buildList = notification.buildList;

        foreach (long buildId in buildList)
        {
            WelveLia.BuildingVO build = CityProxy.Instance.City.FindBuildingById(buildId);
            Slot slot = City.Slots.Find(s => s.Id == build.slot);
            if (slot != null && slot.Building != null)
            {
                slot.Building.ShowUpgrade(notification.reach);
            }
        }
    }

    /// <summary>
    /// The ground branch selects an empty plot and opens the build list. The building branch builds
    /// a radial menu from the building type and its current worker. Both pan the camera for 0.3
    /// seconds and open the window in the completion callback, centring on the slot when isCenter
    /// is true and otherwise moving to the menu position.
    /// </summary>
    public void OnClickSlot(int slotId,bool isCenter = false)
    {
        Slot slot = City.Slots.Find(s => s.Id == slotId);

        // 地
        if (slot.isGround)
        {
            currentslot = slot;

            // An empty plot opens the build list only when FTEComplete is true or the slot id is
            // 100 or above. Otherwise only currentslot is set.
            if (PlayerProxy.Instance.FTEComplete == true || slotId >= 100)
            {
                if (isCenter)
                {
                    City.MoveCameraToSlot(slotId, 0.3f, () =>
                    {
                        CircleMenuProxy.Instance.HideMenu();
                        // Hides any open circle menu before the building list pops up, so both are
                        // never shown together.
                        GKFrameManager.Instance.Show("createBuilding", "buildinglist", slotId, "popwindow");
                    });
                }
                else
                {
                    var position = City.getCameraPositionForMenu(slotId);
                    City.MoveCameraByPos(position, 0.3f, () =>
                    {
                        CircleMenuProxy.Instance.HideMenu();
                        GKFrameManager.Instance.Show("createBuilding", "buildinglist", slotId, "popwindow");
                    }, false);
                }
            }
        }
        // 建筑
        else
        {
            // 其他建筑
            if (slot == currentslot)
            {
                return;
            }


            RemoveHighLight();
            // A slot with no building data returns after the highlight has already been cleared.
            WelveLia.BuildingVO buildVO = CityProxy.Instance.City.FindBuildingBySlot(slotId);
            if (buildVO == null)
            {
                return;
            }

            Worker worker = CityProxy.Instance.HaveWorkerInBuilding(buildVO);
            // When the building shows a collect or help icon and has no free-speedup icon, the
            // camera only pans to the slot and no menu opens.
            if (City.cityUI.HaveCollectFlag(buildVO) || City.cityUI.HaveHelpFlag(worker))
            {
                if (City.cityUI.HaveFreeFlag(buildVO) == false)
                {
                    City.MoveCameraToSlot(slotId, 0.3f);
                    return;
                }
            }

            {
                // The menu always has an info entry. A building with a worker gets speed-up
                // entries; one without a worker gets an upgrade entry. Entries for the building
                // type follow, and the menu is shown at the slot once the camera move ends.
                currentslot = slot;

                MenuListItemVO itemvo = new MenuListItemVO();
                itemvo.titles[0] = I18n.T("building." + buildVO.type_name + ".name");
                itemvo.obj = buildVO.type_id;
                itemvo.Add(new MenuItemVO(I18n.T("common.info"), string.Empty, "ico_building_info", () =>
                {
                    GKFrameManager.Instance.Show("buildingInfo", "buildinginfo", buildVO, "popwindow");
                }, true, null, "47FDFFFF"));

                if (worker != null)
                {
                    itemvo.Add(new MenuItemVO(I18n.T("common.speedup"), string.Empty, "ico_speedup", () =>
                    {
                        WorkerProxy.Instance.SpeedUp(worker);                        
                    }, true, null, "47FDFFFF"));

                    // A second speed-up entry, which opens the get-and-use window with this fixed
                    // pair of item ids and the worker, is added only when the player holds
                    // matching items.
                    if (ItemProxy.Instance.HaveSpeedUpBuilding(buildVO))
                    {
                        itemvo.Add(new MenuItemVO(I18n.T("common.speedup"), string.Empty, "ico_marchspeed", () =>
                        {
                            GetAndUseItemData data = new GetAndUseItemData(new int[] { 20101, 20102 },
                            worker);
                            QuickWindow.instance.Show("getanduse_item_content", data);
                        }, true, null, "47FDFFFF"));
                    }
                }
                else
                {
                    // Upgrade is enabled only below the maximum level. For example, level 20 with
                    // maxLevel 20 disables it, and the callback then shows the max-level toaster
                    // instead of the upgrade window.
                    bool enable = buildVO.level < buildVO.maxLevel ? true : false;
                    itemvo.Add(new MenuItemVO(I18n.T("common.upgrade"), string.Empty, "ico_upgrade", () =>
                    {
                        if (enable)
                        {
                            GKFrameManager.Instance.Show("upgradeBuilding", "buildingdetail", buildVO, "popwindow");
                        }
                        else
                        {
                            ToasterProxy.Instance.ShowToaster(I18n.T("common.maxlevel"), "common_tanhao");
                        }
                    }, enable, null, "47FDFFFF"));
                }

                // Entries specific to the building type. Training, trap, craft and research
                // entries are added only when there is no worker or the worker is of the matching
                // kind, so they are not offered while the building is busy with other work.
                switch ((BuildingConstants)buildVO.type_id)
                {
                    case BuildingConstants.CASTLE:
                        // The durability entry depends on the proxy's isShowCastleFire flag.
                        if (CityProxy.Instance.isShowCastleFire)
                        {
                            itemvo.Add(new MenuItemVO(I18n.T("common.durability"), string.Empty, "ico_durability", () =>
                            {
                                GKFrameManager.Instance.Show("durabilityview_dialog", "durabilityview_content", null, "popwindow");

                            }, true, null, "47FDFFFF"));
                        }
                        break;
                    case BuildingConstants.WATCHTOWER:
                        itemvo.Add(new MenuItemVO(I18n.T("common.watchtower"), string.Empty, "ico_watchtower", () =>
                        {
                            WatcherTowerProxy.Instapnce.ShowWatchTower();
                        }, true, null, "47FDFFFF"));
                        break;
                    case BuildingConstants.BARRACKS:
                    case BuildingConstants.STABLES:
                    case BuildingConstants.RANGE:
                    case BuildingConstants.CHARIOT:
                        if (worker == null || worker.isTroopWorker)
                        {

                            itemvo.Add(new MenuItemVO(I18n.T("common.train"), string.Empty, "ico_train", () =>
                            {
                                GKFrameManager.Instance.Show("trainTroops", "trooplist", buildVO.type_id, "popwindow");
                            }, true, null, "47FDFFFF"));
                        }
                        break;
                    case BuildingConstants.WALLS:
                        if (worker == null || worker.isTrapWorker)
                        {
                            itemvo.Add(new MenuItemVO(I18n.T("common.defense"), string.Empty, "ico_defense", () =>
                            {
                                GKFrameManager.Instance.Show("trap_dialog", "defense_trap_content", buildVO, "popwindow");
                            }, true, null, "47FDFFFF"));
                        }
                        break;
                    case BuildingConstants.MARKET:

                        // Market, embassy and hall-of-war entries check alliance membership on
                        // tap. A player outside an alliance is sent to the alliance button, and
                        // the highlight is cleared.
                        itemvo.Add(new MenuItemVO(I18n.T("common.transport"), string.Empty, "ico_resourcehelp", () =>
                        {
                            if (AllianceProxy.Instance.isJoinAlliance() == true)
                            {
                                GKFrameManager.Instance.Show("alliancemembersview_dialog", "alliancemembersview_content", new object[] { PlayerProxy.Instance.allianceID, 1 }, "popbigwindow");
                            }
                            else
                            {
                                Utils.PressAllianceButton(false);
                                RemoveHighLight();
                            }
                        }, true, null, "47FDFFFF"));

                        break;
                    case BuildingConstants.EMBASSY:
                        itemvo.Add(new MenuItemVO(I18n.T("common.reinforce"), string.Empty, "ico_reinforce", () =>
                        {
                            if (AllianceProxy.Instance.isJoinAlliance())
                            {
                                GKFrameManager.Instance.Show("embassy_dialog", "embassy_content", null, "popbigwindow");
                            }
                            else
                            {
                                Utils.PressAllianceButton(false);
                                RemoveHighLight();
                            }

                        }, true, null, "47FDFFFF"));
                        break;
                    case BuildingConstants.BLACKSMITH:
                        if (worker == null || worker.type == WorkerType.EQUIPMENT)
                        {

                            itemvo.Add(new MenuItemVO(I18n.T("common.craft"), string.Empty, "ico_forge", () =>
                            {
                                GKFrameManager.Instance.Show("equip_type_board_dialog", "equip_type_board_content", null, "popbigwindow");
                            }, true, null, "47FDFFFF"));
                        }
                        itemvo.Add(new MenuItemVO(I18n.T("common.storage_box"), string.Empty, "ico_storagebox", () =>
                        {
                            GKFrameManager.Instance.Show("equip_materials_dialog", "equip_materials_content", null, "popbigwindow");
                        }, true, null, "47FDFFFF"));

                        break;
                    case BuildingConstants.HALLOFWAR:
                        itemvo.Add(new MenuItemVO(I18n.T("common.alliancebattles"), string.Empty, "ico_declare_war", () =>
                        {
                            if(AllianceProxy.Instance.isJoinAlliance())
                            {
                                GKFrameManager.Instance.Show("alliancewarview_dialog", "alliancewarview_content", 1, "popbigwindow");
                            }
                            else
                            {
                                Utils.PressAllianceButton(false);
                                RemoveHighLight();
                            }
                        }, true, null, "47FDFFFF"));
                        break;
                    case BuildingConstants.DRILLGROUNDS:
                        itemvo.Add(new MenuItemVO(I18n.T("common.troop"), string.Empty, "ico_troop_info", () =>
                        {
                            GKFrameManager.Instance.Show("city_troopnavigationdialog", "city_troop_navigation", null, "popwindow");
                        }, true, null, "47FDFFFF"));
                        break;
                    case BuildingConstants.COLLEGE:
                        if (worker == null || worker.type == WorkerType.RESEARCH)
                        {
                            itemvo.Add(new MenuItemVO(I18n.T("common.research"), string.Empty, "ico_research", () =>
                            {
                                GKFrameManager.Instance.Show("researchboardview_dialog", "researchboardview_content", null, "popwindow");
                            }, true, null, "47FDFFFF"));
                        }
                        break;
                    case BuildingConstants.HOSPITAL:
                        itemvo.Add(new MenuItemVO(I18n.T("building.hospital.name"), string.Empty, "ico_hospital", () =>
                        {
                            GKFrameManager.Instance.Show("hospitallistview_dialog", "hospitallistview_content", null, "popbigwindow");
                        }, true, null, "47FDFFFF"));
                        break;
                    case BuildingConstants.FARM:
                    case BuildingConstants.LOGGINGCAMP:
                    case BuildingConstants.QUARRY:
                    case BuildingConstants.MINE:
                        // Collect is offered only when no worker is in the building. The icon is
                        // picked by the resource building type and stays empty for any other type.
                        if (worker == null)
                        {
                            string icon = string.Empty;
                            if (buildVO.type_id == (int)BuildingConstants.FARM)
                            {
                                icon = "ico_menu_food";
                            }
                            if (buildVO.type_id == (int)BuildingConstants.LOGGINGCAMP)
                            {
                                icon = "ico_menu_wood";
                            }
                            if (buildVO.type_id == (int)BuildingConstants.QUARRY)
                            {
                                icon = "ico_menu_stone";
                            }
                            if (buildVO.type_id == (int)BuildingConstants.MINE)
                            {
                                icon = "ico_menu_ore";
                            }
                            itemvo.Add(new MenuItemVO(I18n.T("common.collect"), string.Empty, icon, () =>
                            {
                                OnCollectHandler(buildVO);
                            }, true, null, "47FDFFFF"));
                        }
                        break;
                    case BuildingConstants.MILITARYTENT:
                        break;
                }

                if (isCenter)
                {
                    City.MoveCameraToSlot(slotId, 0.3f, () =>
                    {
                        CircleMenuProxy.Instance.ShowMenu(itemvo, slot.transform.position, buildVO.type_id);
                    });
                }
                else
                {
                    var position = City.getCameraPositionForMenu(slotId);
                    City.MoveCameraByPos(position, 0.3f, () =>
                    {
                        CircleMenuProxy.Instance.ShowMenu(itemvo, slot.transform.position, buildVO.type_id);
                    }, false);
                }
            }

            // Reached only on the building branch after the menu has been built. The sound looked
            // up for the building type plays when one exists.
            string sound = ResourceManager.GetSoundByType(buildVO.type_id);
            if (!string.IsNullOrEmpty(sound))
            {
                SoundManager.Instance.PlaySound(sound, null);
            }
        }
    }

    /// <summary>
    /// Centre clicks follow the same path as plain clicks, but the camera centres on the slot
    /// instead of moving to the menu position.
    /// </summary>
    public void OnClickSlotCenter(int slotId)
    {
        OnClickSlot(slotId, true);
    }

    private void OnLangTapSlot(int slotId)
    {

    }

    /// <summary>
    /// Sends an alliance-help request for the worker. One callback removes the worker's help job
    /// and the other shows it again; SendAllianceHelp decides which one runs.
    /// </summary>
    private void OnAllianceHelpHandler(Worker worker)
    {
        AllianceHelpProxy.Instance.SendAllianceHelp(worker.id, () =>
        {
            CityProxy.Instance.RemoveHelpJobFinal(worker.id);
        }, () =>
        {
            CityProxy.Instance.ShowHelpJobFinal(worker.id);
        });
    }

    /// <summary>
    /// Starts a collect request for the building type and removes the collect icon at once. The
    /// lambdas capture the variable slot, not its current null value; slot is assigned after each
    /// request is issued, so callbacks that run after that see the found slot. The first callback
    /// finishes the removal, and the one taking receive shows the final icon again.
    /// </summary>
    private void OnCollectHandler(WelveLia.BuildingVO buildingVO)
    {
        Slot slot = null;
        Worker collectWorker = null;
        switch ((BuildingConstants)buildingVO.type_id)
        {
            case BuildingConstants.FARM:
            case BuildingConstants.LOGGINGCAMP:
            case BuildingConstants.QUARRY:
            case BuildingConstants.MINE:
                // Resource buildings also play the collection effect and mark the building as
                // collected locally as soon as the request is sent.
                NetProxy.Instance.OnResourceCollect(buildingVO, () =>
                {
                    City.cityUI.RemoveResourceFinal(buildingVO, slot.transform.position, true);
                }
                , (receive) =>
                {
                    City.cityUI.ShowResourceFinal(buildingVO, slot.transform.position);
                });

                MainGame.Instance.chrome.collectionEffect.collectionResource(buildingVO);
                buildingVO.CollectResource();
				slot = City.Slots.Find(s => s.Id == buildingVO.slot);
                City.cityUI.RemoveResource(buildingVO, slot.transform.position, true);

                break;
            case BuildingConstants.WALLS:
            case BuildingConstants.BARRACKS:
            case BuildingConstants.STABLES:
            case BuildingConstants.RANGE:
            case BuildingConstants.CHARIOT:
                // Each training building is mapped to its worker type, with walls mapped to TRAP.
                // When no matching worker exists, no request is sent, but the icon is still
                // removed and PlayTroop still runs.
                List<Worker> trainWorkers = CityProxy.Instance.GetTrainWorkers();
                switch ((BuildingConstants)buildingVO.type_id)
                {
                    case BuildingConstants.BARRACKS:
                        collectWorker = trainWorkers.Find(w => w.type == WorkerType.BARRACKS);
                        break;
                    case BuildingConstants.RANGE:
                        collectWorker = trainWorkers.Find(w => w.type == WorkerType.RANGE);
                        break;
                    case BuildingConstants.STABLES:
                        collectWorker = trainWorkers.Find(w => w.type == WorkerType.STABLES);
                        break;
                    case BuildingConstants.CHARIOT:
                        collectWorker = trainWorkers.Find(w => w.type == WorkerType.CHAIOT);
                        break;
                    case BuildingConstants.WALLS:
                        collectWorker = trainWorkers.Find(w => w.type == WorkerType.TRAP);
                        break;
                }
                if (collectWorker != null)
                {
                    // The trap or troop counts are taken before the request, and the callback
                    // passes them to ShowTroopCollectAni together with the current trap or troop
                    // list.
                    Dictionary<int, int> resTroops = null;
                    if (buildingVO.type_id == (int)BuildingConstants.WALLS)
                    {
                        resTroops = CityProxy.Instance.getAllTraps();
                    }
                    else
                    {
                        resTroops = CityProxy.Instance.getAllTroops();
                    }

                    NetProxy.Instance.OnTrainCollect(collectWorker.id, () =>
                    { 
                        City.cityUI.RemoveResourceFinal(buildingVO, slot.transform.position, true);
                        List<TroopVO> vos = buildingVO.type_id == (int)BuildingConstants.WALLS ? CityProxy.Instance.City.traps : CityProxy.Instance.City.troops;
                        City.cityUI.ShowTroopCollectAni(slot.transform.position, resTroops, vos);                        
                    }
                , (receive) =>
                {
                    City.cityUI.ShowResourceFinal(buildingVO, slot.transform.position);
                });
                }

                slot = City.Slots.Find(s => s.Id == buildingVO.slot);
                City.cityUI.RemoveResource(buildingVO, slot.transform.position, true);
                City.PlayTroop();
                break;
            case BuildingConstants.HOSPITAL:
                {
                    Worker hospitalWorker = CityProxy.Instance.getHospitalWorker();
                    // A hospital collect is sent only for a busy worker that has reached its end
                    // time. The icon is removed either way.
                    if (hospitalWorker != null && hospitalWorker.status == WorkerStatus.BUSY && hospitalWorker.ReachEndTime)
                    {
                        Dictionary<int, int> resTroops = CityProxy.Instance.getAllTroops();
                        NetProxy.Instance.OnHospitalCollect(hospitalWorker.id, () =>
                        {
                            City.cityUI.RemoveResourceFinal(buildingVO, slot.transform.position, true);
                            City.cityUI.ShowTroopCollectAni(slot.transform.position, resTroops, CityProxy.Instance.City.troops);
                        }
                            , (receive) =>
                            {
                                City.cityUI.ShowResourceFinal(buildingVO, slot.transform.position);
                            });
                    }

					slot = City.Slots.Find(s => s.Id == buildingVO.slot);
                    City.cityUI.RemoveResource(buildingVO, slot.transform.position, true);                    
                    break;
                }
            case BuildingConstants.BLACKSMITH:
                {
                    Worker equipWorker = CityProxy.Instance.getEquipCraftWorker();
                    // Equipment is collected the same way. The detail window, opened with type 1,
                    // and the final icon removal happen only when the returned id resolves to a
                    // player equipment record.
                    if (equipWorker != null && equipWorker.status == WorkerStatus.BUSY && equipWorker.ReachEndTime)
                    {
                        SoundManager.Instance.PlaySound("building_levelup", null, 0, false);
                        NetProxy.Instance.OnEquipmentCollect(equipWorker.id, (obj) =>
                        {
                            WelveLia.EquipVO equip = EquipProxy.Instance.getPlayerEquipVO(obj);
                            if(equip != null)
                            {
                                EquipmentDetailData eq_data = new EquipmentDetailData();
                                eq_data.equipVO = EquipProxy.Instance.getPlayerEquipVO(obj);
                                eq_data.type = 1;
                                GKFrameManager.Instance.Show("equip_detail_dialog", "equip_detail_content", eq_data, "transformwindow");
                                City.cityUI.RemoveResourceFinal(buildingVO, slot.transform.position, true);
                            }                            
                        }
                        , (receive) =>
                        {
                            City.cityUI.ShowResourceFinal(buildingVO, slot.transform.position);
                        });
                    }

					slot = City.Slots.Find(s => s.Id == buildingVO.slot);
                    City.cityUI.RemoveResource(buildingVO, slot.transform.position, true);
                    break;
                }
        }
    }

    /// <summary>
    /// A null item means the buff state must be re-applied from all player buffs; otherwise only
    /// the changed buff is applied.
    /// </summary>
    private void BuffChanged(INotification noti)
    {
        BuffNotication buffNoti = (BuffNotication)noti;
        if (buffNoti.item == null)
        {
            List<BuffVO> buffList = BuffProxy.Instance.getAllPlayerBuffs();
            foreach (BuffVO buffVO in buffList)
            {
                setResourceUpAni(buffVO.itemId, buffVO.status, buffVO.subType);
            }
        }
        else
        {
            setResourceUpAni(buffNoti.item.buff_id, buffNoti.item.status, buffNoti.item.sub_type);
        }
    }

    /// <summary>
    /// The payload selects the action. A Slot adds a resource building, an int removes the
    /// animation by slot id, and any other object is ignored.
    /// </summary>
    private void ResBuildingChanged(INotification noti)
    {
        ResBuildingNotication resNoti = (ResBuildingNotication)noti;
        if (resNoti.obj is Slot)
        {
            addResourceBuilding((Slot)resNoti.obj);
        }
        else if (resNoti.obj is int)
        {
            removeResourceBuilding((int)resNoti.obj);
        }
    }

    private void UpdateHospitalTroops(INotification noti)
    {
        City.updateHospitalLights();
    }

    /// <summary>
    /// Matches a newly placed resource building to a player buff by a literal subType (1201, 1101,
    /// 1301, 1401 for farm, wood, stone and mine). The animation shows only when that buff is
    /// active. Other building types do nothing.
    /// </summary>
    private void addResourceBuilding(Slot slot)
    {
        List<BuffVO> buffList = BuffProxy.Instance.getAllPlayerBuffs();
        if (slot.Building.type_id == (int)BuildingConstants.FARM)//fram
        {
            BuffVO buffVO = buffList.Find(b => b.subType == 1201);
            if (buffVO != null)
            {
                showResourceUpAni(buffVO, slot);
            }
        }
        else if (slot.Building.type_id == (int)BuildingConstants.LOGGINGCAMP)//wood
        {
            BuffVO buffVO = buffList.Find(b => b.subType == 1101);
            if (buffVO != null)
            {
                showResourceUpAni(buffVO, slot);
            }
        }
        else if (slot.Building.type_id == (int)BuildingConstants.QUARRY)//stone
        {
            BuffVO buffVO = buffList.Find(b => b.subType == 1301);
            if (buffVO != null)
            {
                showResourceUpAni(buffVO, slot);
            }
        }
        else if (slot.Building.type_id == (int)BuildingConstants.MINE)//mine
        {
            BuffVO buffVO = buffList.Find(b => b.subType == 1401);
            if (buffVO != null)
            {
                showResourceUpAni(buffVO, slot);
            }
        }
    }

    private void removeResourceBuilding(int slotID)
    {
        removeResourceUpAni(slotID);
    }

    /// <summary>
    /// The animation is shown only when the buff has a positive item id and the Used status.
    /// </summary>
    private void showResourceUpAni(BuffVO buffVO,Slot slot)
    {
        if (buffVO.itemId > 0 && buffVO.status == (int)ItemFunctionStatus.Used)
        {
            showResourceUpAni(slot.Id, slot.transform.position, slot.Building.type_id);
        }
    }

    /// <summary>
    /// An active buff shows the animation on every slot of the matching resource building type; any
    /// other state removes it from those slots. Subtypes that match no resource type change
    /// nothing.
    /// </summary>
    private void setResourceUpAni(long itemId, int status, int subType)
    {
        if (itemId > 0 && status == (int)ItemFunctionStatus.Used)
        {
            if (subType == (int)WelveLia.BuildingType.Resource_Food)
            {
                showResourceUpAni(BuildingConstants.FARM);
            }
            else if (subType == (int)WelveLia.BuildingType.Resource_Wood)
            {
                showResourceUpAni(BuildingConstants.LOGGINGCAMP);
            }
            else if (subType == (int)WelveLia.BuildingType.Resource_Stone)
            {
                showResourceUpAni(BuildingConstants.QUARRY);
            }
            else if (subType == (int)WelveLia.BuildingType.Resource_Iron)
            {
                showResourceUpAni(BuildingConstants.MINE);
            }
        }
        else
        {
            if (subType == (int)WelveLia.BuildingType.Resource_Food)
            {
                removeResourceUpAni(BuildingConstants.FARM);
            }
            else if (subType == (int)WelveLia.BuildingType.Resource_Wood)
            {
                removeResourceUpAni(BuildingConstants.LOGGINGCAMP);
            }
            else if (subType == (int)WelveLia.BuildingType.Resource_Stone)
            {
                removeResourceUpAni(BuildingConstants.QUARRY);
            }
            else if (subType == (int)WelveLia.BuildingType.Resource_Iron)
            {
                removeResourceUpAni(BuildingConstants.MINE);
            }
        }
    }

    /// <summary>
    /// List.FindAll returns an empty list when nothing matches. Slots that already have the
    /// animation are skipped, so repeated buff notifications do not start it twice.
    /// </summary>
    private void showResourceUpAni(BuildingConstants type)
    {
        List<Slot> buildingSlots = City.Slots.FindAll(s => s.Building != null && s.Building.type_id == (int)type);
        if (buildingSlots != null)
        {
            foreach (Slot buildingSlot in buildingSlots)
            {
                if(City.cityUI.hasResourceUpAni(buildingSlot.Id) == false)
                {
                    showResourceUpAni(buildingSlot.Id, buildingSlot.transform.position, buildingSlot.Building.type_id);
                }
            }
        }
    }

    /// <summary>
    /// Removes the animation from every slot whose building has the given type.
    /// </summary>
    private void removeResourceUpAni(BuildingConstants type)
    {
        List<Slot> buildingSlots = City.Slots.FindAll(s => s.Building != null && s.Building.type_id == (int)type);
        if (buildingSlots != null)
        {
            foreach (Slot buildingSlot in buildingSlots)
            {
                removeResourceUpAni(buildingSlot.Id);
            }
        }
    }

    private void showResourceUpAni(int slotID, Vector3 position, int type)
    {
        City.cityUI.ShowResourceUpAni(slotID, position, type);
    }

    private void removeResourceUpAni(int slotID)
    {
        City.cityUI.RemoveResourceUpAni(slotID);
    }

    /// <summary>
    /// Fetched from the facade on every access. The 'as' cast gives null when the registered
    /// "CityProxy" is of another type.
    /// </summary>
    private CityProxy CityProxy
    {
        get { return Facade.RetrieveProxy("CityProxy") as CityProxy; }
    }

    /// <summary>
    /// A direct cast of the view component, which throws if the component is not a City.
    /// </summary>
    private City City
    {
        get { return (City)(ViewComponent); }
    }
}
