using System.Collections.Generic;
/// <summary>
/// Extends TutorialTaskVO directly, so no QuestHUDLabel step is added. It is not in the mediator's
/// mission-type map.
/// </summary>
public class MapTowerQuestTutorialTask : TutorialTaskVO
{

    /// <summary>
    /// Initializes a new instance of the <see cref="MapTowerQuestTutorialTask"/> class.
    /// </summary>
    /// <param name="researchID">The TaskGds.TYPE_TARGET.</param>
    public MapTowerQuestTutorialTask(int researchID)
    {
        
        Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
						TargetID = "ResearchItem_" + researchID,
						Clickable = true
					}
				}
            });
    }
}
