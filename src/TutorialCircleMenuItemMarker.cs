/*
 * Gives a circle-menu entry the highlight ID CircleMenu_ plus its grandparent object's name, for
 * example CircleMenu_slot1.
 */
using UnityEngine;

public class TutorialCircleMenuItemMarker : TutorialHighlightTargetMarker
{
    public override void Refresh()
    {
        base.Refresh();
        ID = "CircleMenu_" + this.transform.parent.parent.name;
    }
	
}
