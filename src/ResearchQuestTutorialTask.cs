/*
 * Builds four steps for starting a quest's research: open the second circle menu slot after the
 * menu list shows, pick the research category tab, pick the research item, then press DoResearch.
 */
using System.Collections.Generic;

/// <summary>
/// A ResearchQuestTutorialTask guides the player to start the target research of a quest.
/// </summary>
public class ResearchQuestTutorialTask : QuestTutorialTask
{
    public ResearchQuestTutorialTask(TaskGDS taskGDS, bool skipQuestHUDHighlight = false)
        : base(taskGDS, skipQuestHUDHighlight)
    {
		//taskGDS.TYPE_TARGET is the research id
        int trainGoal = taskGDS.TYPE_TARGET;
		// The research GDS is keyed by the research ID as a string, so a TYPE_TARGET of 305 looks
		// up "305"; its TYPE picks the category tab.
		int scienceCategory = GDSManager.Instance.researchGDS[trainGoal.ToString()].TYPE;
		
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

        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
                        // Unlike the item ID, the category ID has no underscore, so category 2
                        // gives "ResearchCat2".
                        TargetID = "ResearchCat" + scienceCategory,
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
						TargetID = "ResearchItem_" + trainGoal,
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
						TargetID = "DoResearch",
						Clickable = true
					}
				}
			});
    }
}
