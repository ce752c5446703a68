/*
 * Builds the tutorial steps that walk the player through constructing or upgrading a quest's
 * target building, picking one of two step lists from the quest's mission type and count. The base
 * constructor runs first, so any quest HUD step comes before these. In the construction path, the
 * first step's start notification is handled by QuestTutorialMonitorMediator, which attaches a
 * marker with ID "QuestTutorialSlot" to the target slot so the highlight has something to find.
 */
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// A BuildingQuestTutorialTask guides the player to build or upgrade the target building of a quest.
/// </summary>
public class BuildingQuestTutorialTask : QuestTutorialTask
{
    public BuildingQuestTutorialTask(TaskGDS taskGDS, bool skipQuestHUDHighlight = false)
        : base(taskGDS, skipQuestHUDHighlight)
    {
        // A mission type of 1 counts as new construction only when COUNT is 1; for example, type 1
        // with COUNT 3 takes the upgrade path.
        if (TaskGDS.MISSION_TYPE == 16 //16 is ADVANCED_BUILDING
            || (TaskGDS.MISSION_TYPE == 1 && TaskGDS.COUNT == 1)) //1 is BUILDING , build is a kind of the upgrading
        {
            InitCreateBuildingSteps();
        }
        else
        {
            InitUpgradeBuilding();
        }
    }

    public static string GetBuildingNameFromGDS(int buildingID)
    {                     //Here the building ID should be the TYPE_ID. 
        // First throws InvalidOperationException when no building GDS entry has this ID; the
        // lowercased TYPE becomes the suffix of a build list item target ID.
        return GDSManager.Instance.buildingGDS.First(arg => arg.ID == buildingID).TYPE.ToLower();
    }

    private void InitCreateBuildingSteps()
    {
        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
                {
                    new TutorialStepVO.HighlightVO
                    {
                        // This ID matches the marker the mediator adds when it receives the slot
                        // marker notification this step sends on start.
                        TargetID = "QuestTutorialSlot",
                        Clickable = true,
                        PrefabID = "Slot",
                        IsMeshRenderer = false
                    }
                },
                Notifications = new TutorialStepVO.NotificationsVO
                {
                    WaitBeforeStepReady = "cityMoveToSlotComplete",
                    SendOnStepStart = new SELSAVIO.MVC.Notification(NotificationNames.INIT_BUILD_SLOT_MARKER_NOTE_NAME)
                }
            });

        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
                {
                    new TutorialStepVO.HighlightVO
                    {
                        TargetID = "BuildListItem_" + GetBuildingNameFromGDS(TaskGDS.TYPE_TARGET),
                        Clickable = true,
                    }
                },
                Notifications = new TutorialStepVO.NotificationsVO
                {
                    WaitBeforeStepReady = "cityMoveToSlotComplete"
                }
            });

        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
                {
                    new TutorialStepVO.HighlightVO
                    {
                        TargetID = "BuildButton",
                        Clickable = true
                    }
                }
            });
    }

    public struct NotificationNames
    {

        public const string INIT_BUILD_SLOT_MARKER_NOTE_NAME = "initBuildSlotMarker";
        public const string INIT_UPGRADE_SLOT_MARKER_NOTE_NAME = "initUpgradeSlotMarker";
    }

    /// <summary>
    /// Upgrade path: open the first circle menu slot once the menu list has shown, then press the
    /// build button; no slot marker is set up here.
    /// </summary>
    private void InitUpgradeBuilding()
    {
        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
                        TargetID = "CircleMenu_slot1",
						Clickable = true
					}
				},
                Notifications = new TutorialStepVO.NotificationsVO
                {
                    WaitBeforeStepReady = "MenuListShowComplete"
                }
            });

        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
                        TargetID = "BuildButton",
						Clickable = true
					}
				}
            });
    }
}
