/// <summary>
/// A ClaimQuestTutorialTask when executed will show a step sequence that highlights the quest hud in the chrome, then highlights the claim button.
/// Requirements: 
/// 	A. An object in the hierarchy that identifies the RecommendedQuestItemButton.
/// 	B. An object that identifies the close window button.
/// </summary>
using System.Collections.Generic;

/// <summary>
/// Extends TutorialTaskVO directly, so it carries no TaskGDS and has no QuestHUDLabel step.
/// </summary>
public class ClaimQuestTutorialTask : TutorialTaskVO
{
    public ClaimQuestTutorialTask()
    {

        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
                        TargetID = "QuestHUDPortrait",
						Clickable = true
					}
				}
            });

        // Expects the quest list opened by the previous step.
        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
                        TargetID = "RecommendedQuestItemButton",
						Clickable = true
					}
				}
            });

        // The close button is highlighted only after the claim transition finishes. Angle is set
        // on this step alone.
        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
                        TargetID = "DialogCloseButton",
                        Angle = 180,
						Clickable = true
					}
				},
                Notifications = new TutorialStepVO.NotificationsVO
                {
                    WaitBeforeStepReady = "taskViewClaimItemTransitionComplete"
                }
            });
    }
}
