/*
 * Builds three steps for training a quest's troops: open the second circle menu slot once the menu
 * list has shown, select the troop item named by the quest target, then press the train button.
 */
using System.Collections.Generic;

/// <summary>
/// A TroopQuestTutorialTask guides the player to train the target troops of a quest.
/// </summary>
public class TroopQuestTutorialTask : QuestTutorialTask
{
    public TroopQuestTutorialTask(TaskGDS taskGDS, bool skipQuestHUDHighlight = false)
        : base(taskGDS, skipQuestHUDHighlight)
    {
        Add(
           new TutorialStepVO
           {
               Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
                        TargetID = "CircleMenu_slot2",
						Clickable = true
					}
				},
               Notifications = new TutorialStepVO.NotificationsVO
               {
                   WaitBeforeStepReady = "MenuListShowComplete"
               }
           });
        // taskGDS.TYPE_TARGET is the troop id
        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
						// The troop ID is appended directly, so a TYPE_TARGET of 101 targets
						// "TroopItem_101"; this step has no wait notification.
						TargetID = "TroopItem_" + taskGDS.TYPE_TARGET,
						Clickable = true
					}
				}
            });

        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
						TargetID = "TrainTroopsButton",
						Clickable = true
					}
				}
            });
    }
}
