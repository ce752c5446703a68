/*
 * Gives a troop list entry the highlight ID TroopItem_ plus its troop's type_id, for example
 * TroopItem_3.
 */
using UnityEngine;

public class TutorialTroopItemMarker : TutorialHighlightTargetMarker
{
    public override void Refresh()
    {
        base.Refresh();
        int typeId = this.GetComponent<TroopListItem>().TroopVO.type_id;
        ID = string.Format("TroopItem_{0}", typeId);
    }
}
