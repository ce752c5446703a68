/*
 * Defines the first-time tutorial as an ordered list of steps that TutorialProxy runs one after
 * another. Each step combines localized speech, highlights on targets found by their string IDs,
 * and notifications. One notification is sent when the step starts, another must arrive before the
 * step is ready, and a third, when present, completes the step. Several target IDs match the IDs
 * that the marker classes build, such as CircleMenu_slot1 and BuildListItem_farm. The steps span
 * the intro, city creation, fog exploration, building, healing and the first quest claim.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

/// <summary>
/// A task is just a list, so the order of the Add calls is the order in which the steps run.
/// </summary>
public class NewFTETutorialTask : TutorialTaskVO
{
    /// <summary>
    /// Each step's wait name must match the notification that the code handling its start
    /// notification sends back; otherwise the step is never ready.
    /// </summary>
    public NewFTETutorialTask()
    {
        // 1. 戰爭會使人們瘋狂...
        Add(new TutorialStepVO
        {
            SpeechText = string.Format(I18N.T("fte.A")),
            IsSpeechAboveArrow = false,
            UsingSpeechSkipDelay = false,
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("initializeIntro"),
                WaitBeforeStepReady = "introReady"
            }
        });

        // 2. 不過......媽的在戰爭中失去理智...
        Add(new TutorialStepVO
        {
            SpeechText = string.Format(I18N.T("fte.B"))
        });

        // 3. 首先來介紹一下你的軍隊...
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // This step sets only a highlight on the target with ID IntroTroops, with no
                    // speech and no notifications.
                    TargetID = "IntroTroops",
                    Clickable = true
                }
            }
        });

        // 4. 好啦. 老娘現在給你個機會...
        Add(new TutorialStepVO
        {
            SpeechText = string.Format(I18N.T("fte.C")),
            Notifications = new TutorialStepVO.NotificationsVO
            {
                SendOnStepStart = new Notification("createCity"),
                WaitBeforeStepReady = "cityCreated"
            }
        });

        // 5. 別讓污染蔓延. 現在快去探險吧 
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // The step sends gotoExploreFogCell at its start and is not ready until
                    // gotoExploreFogCellOk arrives, so the ExploreSmogCell highlight waits for the
                    // map move.
                    TargetID = "ExploreSmogCell",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("gotoExploreFogCell"),
                WaitBeforeStepReady = "gotoExploreFogCellOk"
            }
        });

        // 6. 點選任務頭像來往探險...
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // TutorialCircleMenuItemMarker builds this ID as "CircleMenu_" plus its
                    // grandparent's object name, here slot1. The step becomes ready on
                    // MenuListShowComplete.
                    TargetID = "CircleMenu_slot1",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "MenuListShowComplete"
            }
        });

        // 7. 當你探險到三次吞噬怪物任務 
        Add(new TutorialStepVO
        {
            SpeechText = I18N.T("fte.D"),
            Notifications = new TutorialStepVO.NotificationsVO
            {
                WaitBeforeStepReady = "explore_map_fog_ok"
            }
        });

        // 8. 忙完的時候,回來找你娘...
        Add(new TutorialStepVO
        {
            SpeechText = I18N.T("fte.E")
        });

        // 9. 點擊主堡來切換視角
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // After the switch to the city view, step 10 waits for
                    // cityAdjustCameraComplete before it shows its speech.
                    TargetID = "SwitchToCityButton",
                    Clickable = true
                }
            }
        });

        // 10. 哇靠~ 城市變小戶了~!! 
        Add(new TutorialStepVO
        {
            SpeechText = I18N.T("fte.F"),
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "cityAdjustCameraComplete"
            }
        });        

        // 11. 搞什麼! 你的村莊瀕臨毀滅 造橋、修路  
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // This is the same target and wait name as step 6, but this time the step
                    // opens the menu itself by sending openCastleMenu.
                    TargetID = "CircleMenu_slot1",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("openCastleMenu"),
                WaitBeforeStepReady = "MenuListShowComplete"
            }
        });
        
        // 12. 很好. 趕快去蓋點有用的建築物
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // The same BuildButton ID is highlighted again in step 18.
                    TargetID = "BuildButton",
                    Clickable = true
                }
            }
        });
        
        // 13. 點擊建造或按鍵盤上2
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // The step is ready on worker_doing and completes on finishworker. Because it
                    // completes by notification, TutorialProxy.TriggerNextStep also passes over
                    // any directly following steps whose CompleteStepIfReceived is also
                    // finishworker.
                    TargetID = "FreeBuild", 
                    Clickable = true,
                    UseWidgetBounds = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                CompleteStepIfReceived = "finishworker",
                WaitBeforeStepReady = "worker_doing"
            }
        });

        // 14. 天啊...你被狼人攻陷...
        Add(new TutorialStepVO
        {
            SpeechText = string.Format(I18N.T("fte.G"))
        });

        // 15. 來醫療站進行治療... 
        Add(new TutorialStepVO
        {
            SpeechText = string.Format(I18N.T("fte.H")),
            IsSpeechAboveArrow = false,
            UsingSpeechSkipDelay = false
        });

        // 16. 告訴你, 來這兒就對啦 快把保護罩分你
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // The notifications come from CreateMoveSlotStepNotificationsVO. The step
                    // sends a MoveSlotNotication for slot 101 over 2.0 and becomes ready on
                    // cityMoveToSlotComplete.
                    TargetID = "FarmSlot",
                    Clickable = true,
                    PrefabID = "Slot",
                    IsMeshRenderer = false
                }
            },
            Notifications = CreateMoveSlotStepNotificationsVO(101, 2.0f)
        });

        // 17. 保護空 保護空 讓我們趕緊戴上 
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // The ID follows TutorialBuildingItemMarker's "BuildListItem_{type_name}"
                    // pattern, matching a build-list entry whose type_name is farm.
                    TargetID = "BuildListItem_farm",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "cityMoveToSlotComplete"
            }
        });
        
        // 18. 點擊建造
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // This is the second build confirmation, now for the farm chosen in step 17.
                    TargetID = "BuildButton",
                    Clickable = true
                }
            }
        });
        
        // 19. 再次點免費建造
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // This step repeats step 13. Only the order of the two notification properties
                    // differs, which does not change their values.
                    TargetID = "FreeBuild", 
                    Clickable = true,
                    UseWidgetBounds = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "worker_doing",
                CompleteStepIfReceived = "finishworker"
            }
        });

        // 20. 現在狀態改善一些了，準備獲得任務繼續支線
        Add(new TutorialStepVO
        {
            SpeechText = I18N.T("fte.I"),
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "finishworker"
            }
        });

        // 21. 看左上角呈現驚嘆號的頭像，是現在推薦任務 
        Add(new TutorialStepVO
        {
            SpeechText = I18N.T("fte.J")
        });

        //22. 點擊左上角任務角色頭像打開任務界面
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // This step opens the quest view, and step 23 then highlights its recommended
                    // item.
                    TargetID = "QuestHUDPortrait",
                    Clickable = true
                }
            }
        });

        //23. 開推薦任務
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // RecommendedQuestItemButton is highlighted right after the quest HUD portrait
                    // is clicked in step 22.
                    TargetID = "RecommendedQuestItemButton",
                    Clickable = true
                }
            }
        });

        // 24. 好... 點著頭像領獎 等一下去驅逐狼人吧 回報亞瑟
        Add(new TutorialStepVO
        {
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    // The step becomes ready only on taskViewClaimItemTransitionComplete, so the
                    // close button is highlighted after the claim transition ends.
                    TargetID = "DialogCloseButton",
                    Angle = 180, // 方向向下
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "taskViewClaimItemTransitionComplete"
            }
        });

        // 25. 物資也應該收到了...
        Add(new TutorialStepVO
        {
            SpeechText = I18N.T("fte.K")
        });
    }

    /// <summary>
    /// Builds the start and wait pair for a slot-move step. When time is omitted it defaults to
    /// 2.0, and the wait name is the same cityMoveToSlotComplete that step 17 waits for.
    /// </summary>
    static TutorialStepVO.NotificationsVO CreateMoveSlotStepNotificationsVO(int targetSlot, float time = 2.0f)
    {
        return new TutorialStepVO.NotificationsVO()
        {
            SendOnStepStart = new MoveSlotNotication(targetSlot, time),
            WaitBeforeStepReady = "cityMoveToSlotComplete"
        };
    }
}
