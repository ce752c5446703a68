/*
 * Gives a research item the ID ResearchItem_ plus the name of the nearest ResearchNode on this
 * object or above it.
 */
using UnityEngine;

public class TutorialResearchItemMarker : TutorialHighlightTargetMarker
{
    public override void Refresh()
    {
        base.Refresh();
        ID = string.Format("ResearchItem_{0}", this.GetComponentInParent<ResearchNode>().gameObject.name);
    }
}
