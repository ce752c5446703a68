/*
 * Abstract base for quest tutorials: stores the quest's TaskGDS and, unless skipped, queues a
 * QuestHUDLabel highlight ahead of any step a subclass constructor adds, because base constructors
 * run first.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;

public abstract class QuestTutorialTask : TutorialTaskVO
{
    private TaskGDS m_taskGDS;

    public QuestTutorialTask(TaskGDS questTaskGDS, bool skipQuestHUDHighlight = false)
    {
        m_taskGDS = questTaskGDS;

        if (!skipQuestHUDHighlight)
        {
            Add(
            new TutorialStepVO
            {
                Highlights = new List<TutorialStepVO.HighlightVO>
				{
					new TutorialStepVO.HighlightVO
					{
						TargetID = "QuestHUDLabel",
						Clickable = true
					}
				}
            });
        }

    }

    public TaskGDS TaskGDS
    {
        get { return m_taskGDS; }
    }
}
