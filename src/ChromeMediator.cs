/*
 * Links the game's persistent HUD view to proxies, dialogs and the notification bus. On
 * registration the mediator subscribes its handlers to the view's click and depth events, then
 * fills the HUD from the player and city proxies; on removal it unsubscribes the same handlers.
 * Clicks flow outward as dialog openings through GKFrameManager, as quick windows, or as
 * notifications sent through the base Mediator. Notifications named in ListNotificationInterests
 * flow back in and refresh resources, workers, quests, badges and layout. The main shared state is
 * MainGame.state: SwitchChromeView writes it and FinishFTE reads it to decide whether the chest
 * button shows.
 */
using UnityEngine;
using SELSAVIO.MVC;
using System.Collections.Generic;
using WelveLia;
using GKServer;
using System;
using System.Collections;
using SELSAVIO.I18N;

public class ChromeMediator : Mediator
{
    /// <summary>
    /// The new modifier hides the base constant, so code that reads Mediator.NAME still gets the
    /// base value, while this class passes its own key to the base constructor.
    /// </summary>
    public new const string NAME = "ChromeMediator";
    /// <summary>
    /// Stays false until the city view first requests the alliance task list, so later switches
    /// back to the city do not repeat that request; only updateAllianceTaskFirst reads or sets it.
    /// </summary>
    bool isUpdateAllianceTaskFirst = false;

    public ChromeMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public PlayerProxy Player
    {
        get { return PlayerProxy.Instance; }
    }

    public GKGold gold
    {
        // The view component must be a Chrome: the as cast yields null otherwise, and reading gold
        // or avatar from it then throws NullReferenceException.
        get { return (this.ViewComponent as Chrome).gold; }
    }

    public GKAvatar avatar
    {
        get { return (this.ViewComponent as Chrome).avatar; }
    }

    public Chrome Chrome
    {
        get
        {
            return ViewComponent as Chrome;
        }
    }

    /// <summary>
    /// Hooks the view's events to handlers before InitChrome runs, so the first paint happens with
    /// all callbacks already in place. Each registration here has a matching removal in OnRemove;
    /// adding one without the other leaves the view calling into a removed mediator.
    /// </summary>
    public override void OnRegister()
    {
        this.Chrome.RegisterAvatarEvent(ClickAvatarHandler);
        this.Chrome.RegisterResourceEvent(ShowResQuickGetHandler);
        this.Chrome.RegisterGoldEvent(ShowPaymentHandler);

        this.Chrome.RegisterQuestEvent(ClickQuestHandler);
        this.Chrome.RegisterQuestLabelEvent(ClickQuestLabelHandler);
        this.Chrome.RegisterItemEvent(ClickItemHandler);
        this.Chrome.RegisterEmailEvent(ClickEmailHandler);
        this.Chrome.RegisterAllianceEvent(ClickAllianceHandler);
        this.Chrome.RegisterOfferEvent(ClickOfferHandler);
        this.Chrome.RegisterUpdateWorkerEvent(OnWorkerBarButtonClickHandler);
        this.Chrome.RegisterJumpFromWorkerEvent(OnWorkerBarClickHandler);
        this.Chrome.RegisterSwitchSceneEvent(SwitchSceneHandler);
        this.Chrome.RegisterGuidepostEvent(OnArrowClickHandler);
        this.Chrome.RegisterChatEvent(ClickChatHandler);
        this.Chrome.RegisterSearchMapEvent(OnSearchMapHandler);
        this.Chrome.RegisterFreeBuilderWorker(OnFreeBuilderWorkerHandler);
        this.Chrome.RegisterPayBuilderWorker(OnPayBuilderWorkerHandler);

        this.Chrome.RegisterUpdateWindowDepthHandler(UpdateWindowDepthHandler);

        this.Chrome.RegisterIapEvent(ClickIapHandler);
        this.Chrome.RegisterChestEvent(ClickChestHandler);

        this.Chrome.ShowSettingsHandler += ShowSettingsHandler;
        this.Chrome.ShowTroopInfoHandler += ShowTroopInfoHandler;
        this.Chrome.ShowCityRssHandler += ShowCityRssHandler;
        this.Chrome.ShowHospitalHandler += ShowHospitalHandler;

        this.Chrome.levelupFinishCheckHandler += levelupViewFinishCheck;
        this.Chrome.UpdateChromeDepthHandler += UpdateChromeDepth;
        this.Chrome.OnHelpAllianceHandler += OnHelpAllianceHandler;

        // Runs after subscription so the initial HUD state is drawn only once the view can report
        // clicks back.
        InitChrome();
    }

    /// <summary>
    /// Mirrors OnRegister call for call. The -= lines remove the right entries because delegates
    /// made from the same method group on the same instance compare equal.
    /// </summary>
    public override void OnRemove()
    {
        this.Chrome.UnRegisterAvatarEvent(ClickAvatarHandler);
        this.Chrome.UnRegisterResourceEvent(ShowResQuickGetHandler);
        this.Chrome.UnregisterGoldEvent(ShowPaymentHandler);

        this.Chrome.UnRegisterQuestEvent(ClickQuestHandler);
        this.Chrome.UnRegisterQuestLabelEvent(ClickQuestLabelHandler);
        this.Chrome.UnRegisterItemEvent(ClickItemHandler);
        this.Chrome.UnRegisterEmailEvent(ClickEmailHandler);
        this.Chrome.UnRegisterAllianceEvent(ClickAllianceHandler);
        this.Chrome.UnRegisterOfferEvent(ClickOfferHandler);
        this.Chrome.UnRegisterUpdateWorkerEvent(OnWorkerBarButtonClickHandler);
        this.Chrome.UnRegisterJumpFromWorkerEvent(OnWorkerBarClickHandler);
        this.Chrome.UnRegisterSwitchSceneEvent(SwitchSceneHandler);
        this.Chrome.UnRegisterGuidepostEvent(OnArrowClickHandler);
        this.Chrome.UnRegisterChatEvent(ClickChatHandler);
        this.Chrome.UnRegisterSearchMapEvent(OnSearchMapHandler);
        this.Chrome.UnRegisterFreeBuilderWorker(OnFreeBuilderWorkerHandler);
        this.Chrome.UnRegisterPayBuilderWorker(OnPayBuilderWorkerHandler);

        this.Chrome.UnRegisterUpdateWindowDepthHandler(UpdateWindowDepthHandler);
        this.Chrome.UnRegisterIapEvent(ClickIapHandler);
        this.Chrome.UnRegisterChestEvent(ClickChestHandler);

        this.Chrome.ShowSettingsHandler -= ShowSettingsHandler;
        this.Chrome.ShowTroopInfoHandler -= ShowTroopInfoHandler;
        this.Chrome.ShowCityRssHandler -= ShowCityRssHandler;
        this.Chrome.ShowHospitalHandler -= ShowHospitalHandler;
        this.Chrome.levelupFinishCheckHandler -= levelupViewFinishCheck;
        this.Chrome.UpdateChromeDepthHandler -= UpdateChromeDepth;
        this.Chrome.OnHelpAllianceHandler -= OnHelpAllianceHandler;
    }

    /// <summary>
    /// The current player's info object is handed to the player info dialog as its data.
    /// </summary>
    private void ClickAvatarHandler()
    {
        ApiPlayerInfoVO apiPlayerInfoVO = PlayerProxy.Instance.getApiPlayerInfoVO();
        GKFrameManager.Instance.Show("playerinfoview_dialog", "player_info_view", apiPlayerInfoVO, "popbigwindow");
    }

    /// <summary>
    /// The clicked resource type is sent out as a ResQuickGetNotication rather than opening a panel
    /// here, so whatever listens for that notification decides what to show.
    /// </summary>
    private void ShowResQuickGetHandler(ItemTypeConstants itemType)
    {
        SendNotification(new ResQuickGetNotication(itemType));
    }

    /// <summary>
    /// Opens the same payment dialog as ClickIapHandler does for the IAP button.
    /// </summary>
    private void ShowPaymentHandler()
    {
        GKFrameManager.Instance.Show("paymentDialog", "iapview", null, "popbigwindow");
    }

    private void ClickQuestHandler()
    {
        GKFrameManager.Instance.Show("taskview_dialog", "taskview_content", null, "popbigwindow");
    }

    /// <summary>
    /// Nothing happens when no task is recommended. A recommended task whose ApiTaskVO.status is 0
    /// is jumped to through TaskProxy.recommendedGoto; any other status falls back to the full task
    /// dialog, as the quest button does.
    /// </summary>
    private void ClickQuestLabelHandler()
    {
        if (this.Chrome.leftLayout.currentRecommendTask != null)
        {
            if (this.Chrome.leftLayout.currentRecommendTask.ApiTaskVO.status == 0)
            {
                TaskProxy.Instance.recommendedGoto(this.Chrome.leftLayout.currentRecommendTask);
            }
            else
            {
                ClickQuestHandler();
            }
        }
    }

    /// <summary>
    /// The quest panel refreshes only while it is active. The argument picks the flag: FinishFTE
    /// passes null, which leads to setQuest(true), while a real updateTaskListNotification leads to
    /// setQuest(false).
    /// </summary>
    void updateTaskList(INotification obj)
    {
        if (this.Chrome.leftLayout.transQuest.gameObject.activeSelf)
        {
            if (obj != null)
            {
                this.Chrome.leftLayout.setQuest(false);
            }
            else
            {
                this.Chrome.leftLayout.setQuest(true);
            }
        }
    }

    /// <summary>
    /// Uses the same visibility guard as updateTaskList; the alliance quest part refreshes only
    /// while the quest panel is active.
    /// </summary>
    void updateAllianceTaskList(INotification obj)
    {
        if (this.Chrome.leftLayout.transQuest.gameObject.activeSelf)
        {
            this.Chrome.leftLayout.setAllianceQuest();
        }
    }

    private void ClickChatHandler()
    {
        GKFrameManager.Instance.Show("chat_navigation_dialog", "chat_navigation", null, "popbigwindow");
    }

    private void ClickItemHandler()
    {
        GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", null, "popbigtabwindow");
    }

    private void ClickEmailHandler()
    {
        GKFrameManager.Instance.Show("messagedialog", "messagelist", null, "popbigwindow");
    }

    private void ClickAllianceHandler()
    {
        Utils.PressAllianceButton(true);
    }


    private void ClickOfferHandler() { }


    /// <summary>
    /// Picks the action by march sub type. The first group opens the get-and-use item window for
    /// the two listed item ids, with the clicked worker as target. Gather and reside marches go
    /// straight to NetProxy.OnMarchCallBack. Rally startup and rally reside open the alliance war
    /// view with data 1. Sub types not listed do nothing.
    /// </summary>
    private void OnWorkerBarButtonClickHandler(Worker worker)
    {
        switch ((MarchSubType)worker.sub_type)
        {
            case MarchSubType.ATTACK:
            case MarchSubType.BACK:
            case MarchSubType.REINFORCE:
            case MarchSubType.TRANSPORT:
            case MarchSubType.SPY:
            case MarchSubType.RALLY_JOIN:
            case MarchSubType.RALLY_ATTACK_MASTER:
            case MarchSubType.RALLY_ATTACK_DONE:
            case MarchSubType.BUILD_FOG_TOWER:
                GetAndUseItemData data = new GetAndUseItemData(new int[] { 20101, 20102 }, worker, string.Empty, null, null, null, true);
                QuickWindow.instance.Show("getanduse_item_content", data);
                break;
            case MarchSubType.GATHER:
            case MarchSubType.RESIDE:
            case MarchSubType.REINFORCE_RESIDE:
                NetProxy.Instance.OnMarchCallBack(worker, 0, 0, 0, null);
                break;
            case MarchSubType.RALLY_STARTUP:
            case MarchSubType.RALLY_RESIDE:
                GKFrameManager.Instance.Show("alliancewarview_dialog", "alliancewarview_content", 1, "popbigwindow");
                break;
            // The item window targets the rally's job instead of the clicked participant: a fresh
            // Worker with only id set to marchWorker.rally_job_id is built and passed in place of
            // the clicked worker.
            case MarchSubType.RALLY_ATTACK_SLAVE:
                Worker master = new Worker();
                master.id = worker.marchWorker.rally_job_id;
                data = new GetAndUseItemData(new int[] { 20101, 20102 }, master, string.Empty, null, null, null, true);
                QuickWindow.instance.Show("getanduse_item_content", data);
                break;
        }
    }

    /// <summary>
    /// Workers without march data are ignored. If the map already has a line for this march, that
    /// line is selected through ClickMarchLineNotication; otherwise a map search centres on the
    /// march's end_x and end_y with GKGameVO.kid.
    /// </summary>
    private void OnWorkerBarClickHandler(Worker obj)
    {
        if (obj != null && obj.marchWorker != null)
        {
            int xCoord = obj.marchWorker.end_x;
            int yCoord = obj.marchWorker.end_y;
            if (MapProxy.Instance.HasMarchLine(obj))
            {
                SendNotification(new ClickMarchLineNotication(obj));
            }
            else
            {
                SendNotification(new SearchMapNotification(xCoord, yCoord, GKGameVO.kid, true));
            }
        }
    }

    #region  Scene Switch

    /// <summary>
    /// CITY and MAP share one path into SceneProxy.ChangeScene. Entering the city also sends
    /// click_activity_tip, but only when ActivityProxy.AttrActive and FTEComplete are both true.
    /// </summary>
    private void SwitchSceneHandler(SceneState state)
    {
        switch (state)
        {
            case SceneState.CITY:
            case SceneState.MAP:
                if (state == SceneState.CITY && ActivityProxy.AttrActive && PlayerProxy.Instance.FTEComplete)
                {
                    this.SendNotification(new DefaultNotication("click_activity_tip"));
                }
                SceneProxy.Instance.ChangeScene(state, true);
                break;
            // WORLD acts as a toggle. If the world list is active in the hierarchy,
            // exitworldnotification is sent; otherwise enterworldNotification is sent. This
            // mediator routes both names back to HideWorldList and ShowWorldList.
            case SceneState.WORLD:
                if (MainGame.Instance.worldList.gameObject.activeInHierarchy)
                {
                    SendNotification(new WorldNotication("exitworldnotification"));
                }
                else
                {
                    SendNotification(new WorldNotication("enterworldNotification"));
                }
                break;
        }
    }

    /// <summary>
    /// Handles enter_mini_map: the tower and resource buttons appear, the bookmark hides and the
    /// world list title stays off. HideMiniMap reverses the button and bookmark state.
    /// </summary>
    private void ShowMiniMap(INotification obj)
    {
        this.Chrome.bottom.SetBookMark(false);
        this.Chrome.lblWorldListTitle.gameObject.SetActive(false);
        this.Chrome.btnTower.gameObject.SetActive(true);
        this.Chrome.btnRes.gameObject.SetActive(true);
    }

    private void HideMiniMap(INotification obj)
    {
        this.Chrome.bottom.SetBookMark(true);
        this.Chrome.lblWorldListTitle.gameObject.SetActive(false);
        this.Chrome.btnTower.gameObject.SetActive(false);
        this.Chrome.btnRes.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opening the world list hides the mini map and the fog arrow and shows the list title.
    /// HideWorldList restores the mini map and fog arrow. In both cases the tower and resource
    /// buttons end up hidden.
    /// </summary>
    private void ShowWorldList(INotification obj)
    {
        this.Chrome.bottom.SetBookMark(false);
        Chrome.floating.miniMapView.gameObject.SetActive(false);
        this.Chrome.lblWorldListTitle.gameObject.SetActive(true);
        this.Chrome.btnTower.gameObject.SetActive(false);
        this.Chrome.btnRes.gameObject.SetActive(false);
        this.Chrome.HideFogArrow();
    }

    private void HideWorldList(INotification obj)
    {
        this.Chrome.bottom.SetBookMark(true);
        Chrome.floating.miniMapView.gameObject.SetActive(true);
        this.Chrome.lblWorldListTitle.gameObject.SetActive(false);
        this.Chrome.btnTower.gameObject.SetActive(false);
        this.Chrome.btnRes.gameObject.SetActive(false);
        this.Chrome.ShowFogArrow();
    }
    #endregion

    /// <summary>
    /// The map search centres on the player's own city coordinates.
    /// </summary>
    private void OnArrowClickHandler()
    {
        SendNotification(new SearchMapNotification(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord, GKGameVO.kid, true));
    }

    private void OnSearchMapHandler()
    {
        // The view's current WorldX and WorldY are passed to the search dialog as a Vector2 data
        // object.
        GKFrameManager.Instance.Show("searchmapdialog", "search_map", new Vector2(Chrome.WorldX, Chrome.WorldY), "popsmallwindow");
    }

    private void ShowTroopInfoHandler()
    {
        GKFrameManager.Instance.Show("city_troopinfoview_dialog", "city_troop_info_view", null, "popwindow");
    }

    private void ShowCityRssHandler()
    {
        GKFrameManager.Instance.Show("cityrssnavigationdialog", "cityrss_navigation", null, "popwindow");
    }

    private void ShowHospitalHandler()
    {
        GKFrameManager.Instance.Show("hospitallistview_dialog", "hospitallistview_content", null, "popbigwindow");
    }

    /// <summary>
    /// A null worker does nothing. When the remaining time is at or under ItemProxy's building free
    /// time, the job is finished through CityProxy.PressFreeJob; otherwise the view jumps to the
    /// building's slot. For example, with a free time of 300, a Lefttime of 240 presses the job
    /// free and a Lefttime of 360 goes to the slot.
    /// </summary>
    private void OnFreeBuilderWorkerHandler(Worker obj)
    {
        if (obj == null)
        {
        }
        else if (obj.Lefttime <= ItemProxy.Instance.getBuildingFreeTime())
        {
            CityProxy.Instance.PressFreeJob(obj);
        }
        else
        {
            SendNotification(new GotoSlotNotication(obj.buildingWorker.slot));
        }

    }

    /// <summary>
    /// A null worker shows a notice alert built from the lock and info strings; a real worker jumps
    /// to its building's slot through GotoSlotNotication.
    /// </summary>
    private void OnPayBuilderWorkerHandler(Worker obj)
    {
        if (obj == null)
        {
            GKAlert.Show("lock", "info", ALERT_LEVEL.NOTICE, 2,
                string.Empty,
                null,
                null,
                string.Empty);
        }
        else
        {
            SendNotification(new GotoSlotNotication(obj.buildingWorker.slot));
        }

    }

    private void ShowSettingsHandler()
    {
        GKFrameManager.Instance.Show("settings_dialog", "settings_content", null, "popbigwindow");
    }

    #region INotify Delegate Handler

    /// <summary>
    /// Builds a fresh map from notification name to handler on each call. Some names share a
    /// handler: the three message_ names all refresh the unread badge, and the rally,
    /// fight_ice_failed and update_rally_march names all go to updateRallyStatus, which tells them
    /// apart by Name. Keys must be distinct, because the collection initializer calls Add and a
    /// repeated key throws ArgumentException.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // 将通知名称与事件处理函数进行绑定
        return new Dictionary<string, Action<INotification>>()
		{
			{ "showCityNotification", ShowCity },
			{ "showMapNotification", ShowMap },
			{ "resource_change", ChangeResource },
			{ "worker_doing", DoingWork },
			{ "finishworker", FinishWork },
			{ "cancelWorker", CancelWork },
			{ "show_watch_tower_glow", ShowWatchGlow },
			{ "hide_watch_tower_glow", HideWatchGlow },
			{ "res_quick_get", ShowResQuickGet },
			{ "SwitchSceneNotication", SwitchScene },		
			{ "player_status_change", UpdatePlayerStatus },
			{ "init_player_status", SetPlayerStatus },
			{ "player_item_change", ChangePlayerItem },
            { "player_item_new_point_change", ChangePlayerItemPoint },
	        { "message_dowload", UpdateMessageTipIco },
	        { "message_read", UpdateMessageTipIco },
	        { "message_delete", UpdateMessageTipIco },
			{PlayerLevelupNotication.PLAYER_LEVELUP, PlayerLevelup},
	        { PlayerLevelupNotication.CHECK_NEXT_LEVELUP, CheckNextLevelup },
			{"update_window_depth_Notification", UpdateWindowDepth},
			{"updateTaskListNotification", updateTaskList},
			{"updateAllianceTaskListNotification", updateAllianceTaskList},
			{"SHOW_TOASTER", ShowToaster},
			{"enterworldNotification", ShowWorldList},
			{"exitworldnotification", HideWorldList},
			{"enter_mini_map", ShowMiniMap},
			{"exit_mini_map", HideMiniMap},
			{"rally_attack_startNotification", updateRallyStatus},
			{"rally_defend_startNotification", updateRallyStatus},
			{"rally_attack_cancelNotification", updateRallyStatus},
			{"rally_defend_cancelNotification", updateRallyStatus},
			{"fight_ice_failedNotification", updateRallyStatus},
			{"update_rally_march", updateRallyStatus},
			{"update_notice_tip", UpdateAllianceIco},
			{"update_watch_tower", updateWatchTowerNotification},
			{"SHOW_HIDE_BOTTOM_CHAT", OnShowBottomChat},
			{"vip_worker_update", VipWorkerUpdate},
			{"PLAY_SMALL_FTE_VIP_ANIMATION", PlayVipAnimation},	
			{"UpdateBuildingNotication", UpdateBuilding},
            { "purchaseComplete", UpdateIapList},
	        { "gold_not_enough", GoldNotEnough },
	        { "finishFTE", FinishFTE },
	        { "show_research_finish_toaster", showResearchFinishedToaster },
            { "show_hospital_finish_toaster", showHospitalFinishedToaster },
            { "update_city_defense", UpdateCityDefense },
            { "buff_item_change", BuffChanged },
		};
    }

    /// <summary>
    /// The chest button shows only if MainGame.state is currently CITY. The IAP button and quest
    /// entry always show, and updateTaskList(null) refreshes the quest panel with setQuest(true).
    /// </summary>
    void FinishFTE(INotification obj)
    {
        Chrome.rightLayout.SetChestButtonVisible(MainGame.state == SceneState.CITY);
        Chrome.rightLayout.SetIapButtonVisible(true);
        this.Chrome.left.SetQuestVisible(true);
       this.updateTaskList(null);
    }

    /// <summary>
    /// Expects a ShowToasterNotification; only its id is passed on to the view.
    /// </summary>
    void showResearchFinishedToaster(INotification obj)
    {
        this.Chrome.showResearchFinishedToaster(((ShowToasterNotification)obj).id);
    }
    
    void showHospitalFinishedToaster(INotification obj)
    {
        this.Chrome.showHospitalFinishedToaster(((ShowToasterNotification)obj).id);
    }

    /// <summary>
    /// Skipped when no city object exists. The wall smoke is active while current defence is below
    /// the total capacity: with a capacity of 1000, a defence of 800 shows it and a defence of 1000
    /// hides it.
    /// </summary>
    void UpdateCityDefense(INotification obj)
    {
        if (MainGame.Instance.city != null)
        {
           float totaldef = CityProxy.Instance.getTotalCityDefenseCapacity();
            MainGame.Instance.city.wallsSmokeEffect.SetActive(CityProxy.Instance.City.defence < totaldef);
        }
    }
    void BuffChanged(INotification obj)
    {
        Chrome.leftLayout.UpdateBuffButtonEffect();
    }
    /// <summary>
    /// Resources refresh on every building update, but only a castle update goes further. For a
    /// castle the quick-get panel is shown; when status is 1 the helper is rechecked, and the
    /// helper effect turns on first if the castle level equals HelperProxy.GetOpenLevel(). For
    /// example, with an open level of 5, castle level 5 turns it on and castle level 6 does not.
    /// </summary>
    void UpdateBuilding(INotification obj)
    {
        Chrome.resource.UpdateRes();
        if (obj != null)
        {
            UpdateBuildingNotication noti = (UpdateBuildingNotication)obj;
            if (noti.BuildingVO != null && noti.BuildingVO.type_id == (int)BuildingConstants.CASTLE)
            {
                Chrome.floating.resQuickGet.show();
                if (noti.BuildingVO.status == 1)
                {
                    if (CityProxy.Instance.City.getCastleBuilding().level == HelperProxy.GetOpenLevel())
                    {
                        Chrome.sceneSwitch.ShowHideHelperEffect(true);
                    }
                    Chrome.sceneSwitch.CheckHelper();
                }
            }
        }
    }

    /// <summary>
    /// Shared by the download, read and delete message notifications. The badge shows while at
    /// least one message is unread, so a count of 0 hides it.
    /// </summary>
    void UpdateMessageTipIco(INotification obj)
    {
        this.Chrome.left.tipIco.gameObject.SetActive(MessageProxy.Instance.GetAllUnReadMessageCount() > 0);
    }

    private void ShowCity(INotification obj)
    {
        SwitchChromeView(SceneState.CITY);
    }

    private void ShowMap(INotification obj)
    {
        SwitchChromeView(SceneState.MAP);
    }

    /// <summary>
    /// A resource change also refreshes the quick-get panel's owned amounts and the avatar's skill
    /// status, because both depend on current holdings.
    /// </summary>
    private void ChangeResource(INotification obj)
    {
        UpdateTopRight();
        this.Chrome.floating.resQuickGet.updateOwn();
        this.Chrome.avatar.SetSkillStatus();
    }
    /// <summary>
    /// The alliance badge follows HaveTips, and the help counter shows the number of HELP tips for
    /// the player's current allianceID.
    /// </summary>
    void UpdateAllianceIco(INotification obj)
    {
        this.Chrome.allianceTipIco.gameObject.SetActive(AllianceTipProxy.Instance.HaveTips);
        int count = AllianceTipProxy.Instance.GetTipCountByType(PlayerProxy.Instance.allianceID, AllianceTipConstants.HELP);
        this.Chrome.SetAllianceHelpNumber(count);
    }
    /// <summary>
    /// Rebuilds the march bar from all march workers. The free-building button refreshes only when
    /// some building worker is busy.
    /// </summary>
    private void DoingWork(INotification obj)
    {
        List<Worker> workers = GetDisplayWorkers();
        this.Chrome.UpdateMarch(workers);
        Worker worker = GetBuildingWorkers();
        if (worker != null)
            this.Chrome.UpdateFreeBuildingWorker(worker);
    }

    /// <summary>
    /// Expects a WorkerNotication and runs two independent checks. A finished march refreshes the
    /// march list and then removes its own entry by uid. A finished building job is dropped from
    /// CityProxy's free-job list.
    /// </summary>
    private void FinishWork(INotification obj)
    {
        WorkerNotication workerNoti = obj as WorkerNotication;
        Worker worker = workerNoti.worker;
        if (worker.type == WorkerType.MARCH)
        {	// 行军结束或返回
            List<Worker> workers = GetDisplayWorkers();
            this.Chrome.UpdateMarch(workers);
            this.Chrome.RemoveMarch(worker.uid);
        }
        if (worker.type == WorkerType.BUILDING)
        {
            CityProxy.Instance.RemoveFreeJob(worker);
        }
    }

    private void CancelWork(INotification obj)
    {
    }

    /// <summary>
    /// Expects a CityStateNotification; its cityState is what the watch tower glow plays.
    /// </summary>
    private void ShowWatchGlow(INotification obj)
    {
        CityStateNotification cityStateNoti = obj as CityStateNotification;
        this.Chrome.floating.watchTower.Play(cityStateNoti.cityState);
    }

    private void HideWatchGlow(INotification obj)
    {
        this.Chrome.floating.watchTower.Stop();
    }

    private void ShowResQuickGet(INotification obj)
    {
        ResQuickGetNotication resQuickGetNoti = obj as ResQuickGetNotication;
        ItemTypeConstants itemType = resQuickGetNoti.itemType;
        this.Chrome.floating.resQuickGet.show(itemType);
    }

    /// <summary>
    /// Sends switchView first, then the command for the new scene: cityCommand for the city, or a
    /// mapCommand SearchMapNotification that carries fromUI for the map. Any other state gets only
    /// switchView.
    /// </summary>
    private void SwitchScene(INotification obj)
    {
        SceneState state = (obj as SwitchSceneNotication).currentState;
        this.SendNotification(new DefaultNotication("switchView"));
        if (state == SceneState.CITY)
        {
            this.SendNotification(new DefaultNotication("cityCommand"));
        }
        else if (state == SceneState.MAP)
        {
            this.SendNotification(new SearchMapNotification("mapCommand", -1, -1, true, (obj as SwitchSceneNotication).fromUI));
        }
    }

    /// <summary>
    /// The default null lets UpdateTopLeft call this without a notification. A positive diffPower
    /// starts the account's achievement check; zero or negative changes skip it.
    /// </summary>
    private void SetPlayerStatus(INotification obj = null)
    {
        this.avatar.SetAvatar(Player.Avatar);
        this.avatar.SetExp(Player.CurrentExp, Player.TotalExp);
        this.avatar.SetLevel(Player.Level);
        this.avatar.SetStamina(Player.CurrentStamina, Player.TotalStamina);
        this.avatar.SetVIP(Player.GetVip());
        this.Chrome.resource.SetPower(Player.GetPower(), Player.diffPower);

        if (Player.diffPower > 0)
        {
            AccountProxy.Instance.CheckGoogleAchievements();
        }
    }

    /// <summary>
    /// Adds the flying exp and power animation, driven by the same diffs, and a skill status
    /// refresh. Plain SetPlayerStatus handles init_player_status without the animation.
    /// </summary>
    private void UpdatePlayerStatus(INotification obj = null)
    {
        SetPlayerStatus(obj);
        this.Chrome.expPowerFly.expPowerFly(Player.diffExp, Player.diffPower);
        this.Chrome.avatar.SetSkillStatus();

    }

    #endregion

    #region Subhandlers

    /// <summary>
    /// Writes the global MainGame.state before anything reads it, then applies the full button
    /// layout for the city or the map; any other state changes no visibility. Both paths end by
    /// calling playerLevelup for the current level and sending switchView.
    /// </summary>
    private void SwitchChromeView(SceneState state)
    {
        MainGame.state = state;
        if (MainGame.state == SceneState.CITY)
        {
            SetChromeButton(true);
            this.Chrome.bottom.arrowGroup.SetActive(false);
            this.Chrome.bottom.SetBookMark(false);
            this.Chrome.btnSettings.gameObject.SetActive(true);
            this.Chrome.btnTask.gameObject.SetActive(true);
            this.Chrome.rightLayout.SetChestButtonVisible(true);
            this.Chrome.sceneSwitch.btnTowerList.gameObject.SetActive(false);
            this.Chrome.sceneSwitch.btnWorldList.gameObject.SetActive(false);
            this.Chrome.sceneSwitch.btnCity.gameObject.SetActive(true);
            this.Chrome.sceneSwitch.btnMap.gameObject.SetActive(false);
            this.Chrome.sceneSwitch.btnBuff.gameObject.SetActive(true);
            this.Chrome.sceneSwitch.CheckHelper();

            this.Chrome.SetWorkerBar(false);
            this.Chrome.left.gameObject.SetActive(false);
            // In the city, the quest entry is revealed only once FTEComplete is true; until then
            // FinishFTE is what shows it.
            if (PlayerProxy.Instance.FTEComplete)
                this.Chrome.left.SetQuestVisible(true);
            this.Chrome.topMask.gameObject.SetActive(false);
            this.Chrome.leftLayout.setQuest(false);

            this.Chrome.avatar.updateVIPActive();
            this.Chrome.floating.miniMapView.gameObject.SetActive(false);

            MessageProxy.Instance.NotifyRallyInfo();

            // Sends the alliance task request only on the first city switch of this mediator; see
            // isUpdateAllianceTaskFirst.
            updateAllianceTaskFirst();
            this.Chrome.sceneSwitch.tip.gameObject.SetActive(false);

            this.Chrome.HideFogArrowList();
            this.Chrome.HideFogArrow();

            ChangePlayerItemPoint(null);

        }
        else if (MainGame.state == SceneState.MAP)
        {
            SetChromeButton(false);
            this.Chrome.bottom.arrowGroup.SetActive(false);
            this.Chrome.bottom.SetBookMark(true);
            this.Chrome.btnTask.gameObject.SetActive(false);
            this.Chrome.btnSettings.gameObject.SetActive(false);
            this.Chrome.rightLayout.SetChestButtonVisible(false);
            this.Chrome.sceneSwitch.btnTowerList.gameObject.SetActive(true);
            this.Chrome.sceneSwitch.btnWorldList.gameObject.SetActive(true);
            this.Chrome.sceneSwitch.btnCity.gameObject.SetActive(false);
            this.Chrome.sceneSwitch.btnMap.gameObject.SetActive(true);
            this.Chrome.sceneSwitch.btnHelper.gameObject.SetActive(false);
            this.Chrome.sceneSwitch.btnBuff.gameObject.SetActive(false);
            this.Chrome.SetWorkerBar(true);
            this.Chrome.left.gameObject.SetActive(true);
            this.Chrome.left.SetQuestVisible(false);
            this.Chrome.topMask.gameObject.SetActive(true);
            this.Chrome.floating.miniMapView.gameObject.SetActive(true);
            this.Chrome.sceneSwitch.CheckTipState();

            this.Chrome.ShowFogArrow();
        }

        // Runs for every state, including one that neither branch above handled.
        PlayerProxy.Instance.playerLevelup(PlayerProxy.Instance.Level);
        this.SendNotification(new DefaultNotication("switchView"));
    }

    /// <summary>
    /// Each resource is set from its current value and its diff field on PlayerProxy. Gold goes
    /// through the separate gold widget instead of the resource bar. UpdateRes runs after all the
    /// setters.
    /// </summary>
    private void UpdateTopRight()
    {
        PlayerProxy proxy = PlayerProxy.Instance;
        this.Chrome.resource.SetFood(proxy.GetFood(), proxy.diffFood);
        this.Chrome.resource.SetStone(proxy.GetStone(), proxy.diffStone);
        this.Chrome.resource.SetOre(proxy.GetOre(), proxy.diffOre);
        this.Chrome.resource.SetWood(proxy.GetWood(), proxy.diffWood);
        this.Chrome.resource.SetSliver(proxy.GetSilver(), proxy.diffSilver);
        this.gold.SetGold(Player.GetGold(), proxy.diffGold);
        this.Chrome.resource.UpdateRes();
    }

    /// <summary>
    /// Puts the HUD in its starting city-style layout: settings, task, chest and IAP buttons
    /// visible, tower and world list buttons hidden, and the quick-get and level-up popups closed.
    /// The alliance help counter starts at 0 until update_notice_tip runs UpdateAllianceIco.
    /// </summary>
    private void InitChrome()
    {
        UpdateTopLeft();
        UpdateTopRight();
        UpdateMessageTipIco(null);
        this.Chrome.btnSettings.gameObject.SetActive(true);
        this.Chrome.btnTask.gameObject.SetActive(true);
        this.Chrome.rightLayout.SetChestButtonVisible(true);
        this.Chrome.rightLayout.SetIapButtonVisible(true);
        this.Chrome.bottom.arrowGroup.SetActive(false);
        this.Chrome.bottom.SetBookMark(false);
        this.Chrome.sceneSwitch.btnTowerList.gameObject.SetActive(false);
        this.Chrome.sceneSwitch.btnWorldList.gameObject.SetActive(false);
        Chrome.floating.resQuickGet.gameObject.SetActive(false);
        Chrome.floating.playerLevelup.gameObject.SetActive(false);
        CityProxy.Instance.UpdateCityState();
        this.Chrome.SetAllianceHelpNumber(0);
    }

    private void UpdateTopLeft()
    {
        SetPlayerStatus();

    }

    private List<Worker> GetDisplayWorkers()
    {
        List<Worker> workers = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
        return workers;
    }

    /// <summary>
    /// List.Find returns the first busy building worker, or null when none is busy; DoingWork
    /// relies on that null to skip the free-worker update.
    /// </summary>
    private Worker GetBuildingWorkers()
    {
        List<Worker> workers = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
        return workers.Find(w => w.status == WorkerStatus.BUSY);
    }

    private void SetChromeButton(bool show)
    {
        this.Chrome.left.gameObject.SetActive(true);
        this.Chrome.right.gameObject.SetActive(true);
    }

    #endregion

    /**
     *道具发生改变
     */
    public void ChangePlayerItem(INotification obj)
    {
        // The cast to ItemNotication and the changed item reach the quick-get panel only while it
        // is open. The item point badge refreshes either way.
        if (this.Chrome.floating.resQuickGet.gameObject.activeSelf)
        {
            ItemNotication itemNoti = (ItemNotication)obj;
            this.Chrome.floating.resQuickGet.setChangedItem(itemNoti.item);
        }
        Chrome.leftLayout.updateItemPoint();
    }

    public void ChangePlayerItemPoint(INotification obj)
    {
        Chrome.leftLayout.updateItemPoint();
    }

    /// <summary>
    /// The level from the notification's to field reaches the level-up popup after a one second
    /// delay. The coroutine is started on the Chrome component, and Unity stops it if that
    /// GameObject is deactivated or destroyed.
    /// </summary>
    public void PlayerLevelup(INotification obj)
    {
        PlayerLevelupNotication levelupNoti = (PlayerLevelupNotication)obj;
        int to = levelupNoti.to;
        Chrome.StartCoroutine(DelayPlayerLevelup(to));
    }

    /// <summary>
    /// Part of the chain levelupViewFinishCheck, then CHECK_NEXT_LEVELUP, then this handler, then
    /// PlayerProxy.playerLevelup(to) after one second.
    /// </summary>
    public void CheckNextLevelup(INotification obj)
    {
        PlayerLevelupNotication levelupNoti = (PlayerLevelupNotication)obj;
        int to = levelupNoti.to;
        Chrome.StartCoroutine(DelayCheckNextLevelup(to));
    }

    IEnumerator DelayPlayerLevelup(int to)
    {
        yield return new WaitForSeconds(1);
        Chrome.floating.playerLevelup.show(to);
    }

    IEnumerator DelayCheckNextLevelup(int to)
    {
        yield return new WaitForSeconds(1);
        PlayerProxy.Instance.playerLevelup(to);
    }

    #region  更新Chrome窗口深度

    void UpdateWindowDepth(INotification obj)
    {
        Chrome.updateWindowDepth();
    }

    /// <summary>
    /// Routes the view's depth request through the bus instead of calling Chrome directly. This
    /// mediator receives update_window_depth_Notification back in UpdateWindowDepth, as can any
    /// other listener.
    /// </summary>
    void UpdateWindowDepthHandler()
    {
        SendNotification(new DefaultNotication("update_window_depth_Notification"));
    }

    #endregion

    #region IAP

    void ClickIapHandler()
    {
        GKFrameManager.Instance.Show("paymentDialog", "iapview", null, "popbigwindow");
    }

    void ClickChestHandler()
    {
        GKFrameManager.Instance.Show("activity_login_dialog", "activity_login_content", null, "popbigwindow");
    }

    #endregion

    #region 用户升级

    /// <summary>
    /// Runs when the level-up view finishes and re-sends the current level as CHECK_NEXT_LEVELUP,
    /// which CheckNextLevelup handles.
    /// </summary>
    void levelupViewFinishCheck()
    {
        this.SendNotification(new PlayerLevelupNotication(PlayerLevelupNotication.CHECK_NEXT_LEVELUP, PlayerProxy.Instance.Level));
    }

    #endregion

    /// <summary>
    /// Unlike the window depth request, update_chrome_depth_Notification is not among this
    /// mediator's interests, so only other listeners act on it.
    /// </summary>
    void UpdateChromeDepth()
    {
        this.SendNotification(new DefaultNotication("update_chrome_depth_Notification"));
    }

    #region 联盟求助
    void OnHelpAllianceHandler()
    {
        GKFrameManager.Instance.Show("alliance_help_list", "alliance_help_content", null, "popbigwindow");
    }

    #endregion

    #region 消息提示

    /// <summary>
    /// Expects a ToasterNotification. A delayTime of exactly 0 shows the toaster at once; any other
    /// value starts the view's delayed coroutine with that delay.
    /// </summary>
    void ShowToaster(INotification noti)
    {
        ToasterNotification toasterNoti = noti as ToasterNotification;

        if (toasterNoti.delayTime == 0)
        {
            Chrome.CallToasterView(toasterNoti.strMsg, toasterNoti.strIcon);
        }
        else
        {
            Chrome.StartCoroutine(Chrome.CallToasterViewDelay(toasterNoti.strMsg, toasterNoti.strIcon, toasterNoti.delayTime));
        }
    }

    #endregion

    #region   联盟聊天

    void OnShowBottomChat(INotification noti)
    {
        Chrome.bottom.bottemChatView.Display(true);
    }

    #endregion

    #region 进入城镇VIP方向开

    void VipWorkerUpdate(INotification noti)
    {
        Chrome.avatar.updateVIPActive();
    }
    #endregion

    #region 播放小VIP动画

    void PlayVipAnimation(INotification noti)
    {
        Chrome.avatar.bomb_animation.SetActive(true);
    }

    #endregion

    void UpdateIapList(INotification noti)
    {
        Chrome.rightLayout.OnIapChange();
    }


    #region 金币不足
    /// <summary>
    /// If the quick-get panel is open when gold runs short, it is closed through closeImmediately.
    /// </summary>
    void GoldNotEnough(INotification obj)
    {
        if (Chrome.floating.resQuickGet.gameObject.activeSelf)
        {
            Chrome.floating.resQuickGet.closeImmediately();
        }
    }
    #endregion

    #region 行军悬赏

    /// <summary>
    /// Branches are tested in order, and only the first match runs. The text != null branch comes
    /// before update_rally_march and fight_ice_failedNotification, so those two act only when text
    /// is null; with text present they show the joined-text toaster instead. After the chain, any
    /// non-null resString is cleared through NetProxy.ClearNotify.
    /// </summary>
    void updateRallyStatus(INotification noti)
    {
        RallyStatusNotication rallyStatusNoti = (RallyStatusNotication)noti;
        if (rallyStatusNoti.Name == "rally_attack_startNotification")
        {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.war.rally.begun"), "common_tanhao", 0f);

        }
        else if (rallyStatusNoti.Name == "rally_defend_startNotification")
        {
            // Defend start expects text to have at least three entries. Entry 1, when not empty,
            // becomes a parenthesised prefix, and entry 2 follows it: with text[1] as "X" and
            // text[2] as "Y" the name is "(X)Y", and with an empty text[1] it is just "Y".
            if (rallyStatusNoti.text != null)
            {
                string nameStr = string.Empty;
                if (!string.IsNullOrEmpty(rallyStatusNoti.text[1]))
                {
                    nameStr = "(" + rallyStatusNoti.text[1] + ")";
                }
              nameStr += rallyStatusNoti.text[2];
                ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.war.defence.begun"), nameStr), "common_tanhao");
            }
        }
        else if (rallyStatusNoti.Name == "rally_attack_cancelNotification" || rallyStatusNoti.Name == "rally_defend_cancelNotification")
        {

        }
        else if (rallyStatusNoti.text != null)
        {
            string textStr = string.Empty;
            // Each entry gets a trailing hyphen, so the entries "a" and "b" produce "a-b-".
            foreach (string text in rallyStatusNoti.text)
            {
                textStr = textStr + text + "-";
            }
            ToasterProxy.Instance.ShowToaster(textStr, "common_tanhao");
        }
        else if (rallyStatusNoti.Name == "update_rally_march")
        {
            SceneProxy.Instance.ChangeScene(SceneState.MAP, false);
        }
        else if (rallyStatusNoti.Name == "fight_ice_failedNotification")
        {
            GKAlert.Show(I18n.T("alert.server.fight.failure.ice"), I18n.T("common.confirm"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);

            NetProxy.Instance.ClearNotify(rallyStatusNoti.resString);
        }
        if (rallyStatusNoti.resString != null)
        {
            NetProxy.Instance.ClearNotify(rallyStatusNoti.resString);
        }

    }
    #endregion

    #region 瞭望塔小红点
    /// <summary>
    /// Only an attack notice whose phase is "start" and whose attack_type equals 9 produces the
    /// join toaster with the attacker's name. Notices without attack data, or with other values, do
    /// nothing here.
    /// </summary>
    void updateWatchTowerNotification(INotification noti)
    {
        WatchTowerNotification watchTowerNoti = (WatchTowerNotification)noti;
        if (watchTowerNoti.watchtower_notify_attack != null)
        {
            if (watchTowerNoti.watchtower_notify_attack.attack_phase == "start" && watchTowerNoti.watchtower_notify_attack.attack_type == 9)
            {
                ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.war.rally.march.join"), watchTowerNoti.watchtower_notify_attack.attacker_name), "common_tanhao");
            }

        }
    }

    #endregion

    #region 更新联盟任务
    /// <summary>
    /// Sends GetAllianceTaskList(1, null) once per mediator instance. The flag is set here and
    /// nothing in the class resets it, so a repeat request needs a new mediator.
    /// </summary>
    void updateAllianceTaskFirst()
    {
        if (isUpdateAllianceTaskFirst == false)
        {
            NetProxy.Instance.GetAllianceTaskList(1, null);
            isUpdateAllianceTaskFirst = true;
        }
    }
    #endregion
}
