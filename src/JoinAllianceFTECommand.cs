/*
 * Runs the join-alliance tutorial as a command that reacts to notifications. The start
 * notification registers this command for the follow-up step names, resets the tutorial highlights
 * and hands a JoinAllianceTutorialTask to the TutorialProxy. The task's steps then send
 * notifications back here. These move the map to the alliance leader's cell and later to the
 * recommended cell, and this command answers with the notification each step waits for. When the
 * move begins inside the city, the answer is held back until a "hide_cloud" notification arrives,
 * and the command is registered for that name only for the time in between.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

public class JoinAllianceFTECommand : SimpleCommand
{
    #region Notification Names
    public static class NotificationNames
    {
        public const string START_JOINALLIANCE_FTE = "start_join_alliance_fte";
        public const string WAIT_OPEN_ALERT = "wait_open_alert";
        public const string GOTO_ALLIANCE_LEADER_CELL = "goto_alliance_leader_cell";
        public const string GOTO_ALLIANCE_LEADER_CELL_OK = "goto_alliance_leader_cell_ok";
        public const string FIND_TELEPORT_CELL = "find_teleport_cell";
        public const string COMPLETE_TELEPORT_FTE = "complete_teleport_fte";
    }
    #endregion

    /// <summary>
    /// These names are registered against this command in StartJoinAllianceFTE, so the facade sends
    /// the step notifications to Execute. GOTO_ALLIANCE_LEADER_CELL_OK and COMPLETE_TELEPORT_FTE
    /// are not in the list because this command only sends them.
    /// </summary>
    List<string> m_NotificationInterests = new List<string>{
        NotificationNames.WAIT_OPEN_ALERT,
        NotificationNames.GOTO_ALLIANCE_LEADER_CELL,
        NotificationNames.FIND_TELEPORT_CELL
    };
    
    public override void Execute(INotification notification)
    {
        base.Execute(notification);
        
        // Any name without a case here is ignored.
        switch(notification.Name)
        {
            case NotificationNames.START_JOINALLIANCE_FTE:
                StartJoinAllianceFTE();
                break;
            case NotificationNames.GOTO_ALLIANCE_LEADER_CELL:
                GotoAllianceLeaderCell();
                break;
            // "hide_cloud" reaches this command only while the city branch of
            // GotoAllianceLeaderCell has it registered; ReadyGOTORecommendCell removes that
            // registration again.
            case "hide_cloud":
                ReadyGOTORecommendCell();
                break;
            case NotificationNames.FIND_TELEPORT_CELL:
                FindTeleportCell();
                break;
        }
    }

    private void StartJoinAllianceFTE()
    {
        // Registering each interest here means that later step notifications from the task reach
        // Execute.
        foreach(string notificationName in m_NotificationInterests)
        {
            Facade.RegisterCommand(notificationName, typeof(JoinAllianceFTECommand));
        }

        TutorialView.Instance.Clear();
        //將所有任務教學中的顯示箭頭的物件改變為圓形
        for (int i = 0; i < TutorialView.Instance.HighlightPrefabs.Count; i++)
        {
            TutorialView.HighlightPrefab hp = TutorialView.Instance.HighlightPrefabs[i];
            // Only the prefab whose ID is "CircleDefault" is marked default, and the flag is
            // cleared on every other prefab; the element is copied out, changed and stored back by
            // index so the list holds the new value.
            hp.IsDefault = (hp.ID == "CircleDefault");
            TutorialView.Instance.HighlightPrefabs[i] = hp;
        }

        TutorialProxy tutorial = Facade.RetrieveProxy(TutorialProxy.NAME) as TutorialProxy;
        // StartTask triggers the first step at once, so the registrations above must already be in
        // place before step 2 sends GOTO_ALLIANCE_LEADER_CELL.
        tutorial.StartTask(new JoinAllianceTutorialTask());
    }

    private void GotoAllianceLeaderCell()
    {
        GKFrameManager.Instance.Hide("alliance_dialog");

        int x = AllianceProxy.Instance.LeaderX;
        int y = AllianceProxy.Instance.LeaderY;
        // Inside the city, the OK answer waits for the "hide_cloud" notification. Otherwise
        // ReadyGotoCell sends it after a fixed half-second delay.
        if (SceneProxy.Instance.inCity() == true)
        {
            Facade.RegisterCommand("hide_cloud", typeof(JoinAllianceFTECommand));
            MapProxy.Instance.GoToMap(x, y);
        }
        else
        {
            MapProxy.Instance.GoToMap(x, y);
            // TutorialView.Instance hosts the coroutine that sends the delayed answer.
            TutorialView.Instance.StartCoroutine(ReadyGotoCell());
        }
    }

    IEnumerator<YieldInstruction> ReadyGotoCell()
    {
        yield return new WaitForSeconds(0.5f);
        // This string equals GOTO_ALLIANCE_LEADER_CELL_OK, which step 2 of
        // JoinAllianceTutorialTask waits for before it becomes ready.
        this.SendNotification(new DefaultNotication("goto_alliance_leader_cell_ok"));
    }

    private void ReadyGOTORecommendCell()
    {
        // Removing the registration first means a later "hide_cloud" will not send the OK answer a
        // second time.
        Facade.RemoveCommand("hide_cloud");
        this.SendNotification(new DefaultNotication("goto_alliance_leader_cell_ok"));
    }

    void FindTeleportCell()
    {
        // The completion notice is sent before the map moves. Step 3 completes on
        // COMPLETE_TELEPORT_FTE, so the tutorial can advance while the recenter and the dialog are
        // still running.
        this.SendNotification(new DefaultNotication(NotificationNames.COMPLETE_TELEPORT_FTE));

        int localX = AllianceProxy.Instance.RecommendX;
        int localY = AllianceProxy.Instance.RecommendY;

        MapCellVO mapCell = new MapCellVO(localX, localY, GKGameVO.kid);
        // The recenter works in world coordinates taken from the recommended cell. Its callback
        // switches the map to that cell and starts ShowDialog.
        this.HexLayer.RecenterMap(mapCell.worldx, mapCell.worldy, true, () =>
        {
            MapProxy.Instance.GoToMap(localX, localY);
            MainGame.Instance.StartCoroutine(ShowDialog(localX, localY));
        });
    }

    IEnumerator<YieldInstruction> ShowDialog(int x, int y)
    {
        yield return new WaitForSeconds(0.5f);
        MapCellVO mapCell = new MapCellVO(x, y, GKGameVO.kid);
        // The cell is looked up again by world coordinates half a second later, after the map
        // switch.
        MapProxy.Instance.RelocateCityRules(MapProxy.Instance.MapVO.GetCell(mapCell.worldx, mapCell.worldy), true, false);
    }

    /// <summary>
    /// The hex layer is looked up through the "MapMediator" mediator on each access and is not
    /// cached.
    /// </summary>
    HexLayer HexLayer { get { return ((Facade.RetrieveMediator("MapMediator") as MapMediator).ViewComponent as Map).hexLayer; } }
}

public class JoinAllianceTutorialTask : TutorialTaskVO
{
    /// <summary>
    /// The steps run in order: a speech step, then a move to the leader's cell that waits for the
    /// OK answer, then the teleport step.
    /// </summary>
    public JoinAllianceTutorialTask()
    {
        // 1. 火魔歪瓜童鞋們, 我敢說,你們一定有聽過地獄飛行影片的封印
        Add(new TutorialStepVO
        {
            SpeechText = I18N.T("fte.alliance.teleport.speech1")
        });

        // 2. 這裏是我們的大本營, 快跟上來一起搶灘登陸吧
        Add(new TutorialStepVO
        {
            SpeechText = I18N.T("fte.alliance.teleport.speech2"),
            Notifications = new TutorialStepVO.NotificationsVO
            {
                SendOnStepStart = new Notification(JoinAllianceFTECommand.NotificationNames.GOTO_ALLIANCE_LEADER_CELL),
                WaitBeforeStepReady = JoinAllianceFTECommand.NotificationNames.GOTO_ALLIANCE_LEADER_CELL_OK
            }
        });

        // This step has no speech. Its start sends FIND_TELEPORT_CELL, and it completes as soon as
        // COMPLETE_TELEPORT_FTE comes back, which FindTeleportCell sends first.
        Add(new TutorialStepVO
        {
            Notifications = new TutorialStepVO.NotificationsVO
            {
                SendOnStepStart = new Notification(JoinAllianceFTECommand.NotificationNames.FIND_TELEPORT_CELL),
                CompleteStepIfReceived = JoinAllianceFTECommand.NotificationNames.COMPLETE_TELEPORT_FTE
            }
        });
    }
}
