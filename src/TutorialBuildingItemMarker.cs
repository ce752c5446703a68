/*
 * Gives a build-list entry the highlight ID BuildListItem_ plus its building's type_name, for
 * example BuildListItem_farm.
 */
using UnityEngine;

public class TutorialBuildingItemMarker : TutorialHighlightTargetMarker
{
    public override void Refresh()
    {
        base.Refresh();
        string buildingName = this.GetComponent<BuildListItem>()._BuildingVO.type_name;
        ID = string.Format("BuildListItem_{0}", buildingName);
    }
}
