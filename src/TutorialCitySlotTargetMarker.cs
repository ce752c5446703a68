/*
 * Gives a city slot the ID CitySlot_<field or town>_<building type id>.
 */
using UnityEngine;
using SELSAVIO;

public class TutorialCitySlotTargetMarker : TutorialSlotTargetMarker
{
    public override void Refresh()
    {
        base.Refresh();
        int typeId = this.GetComponent<Slot>().Building.type_id;
        // The object's name must parse as an integer. A name of 100 or more counts as field, so a
        // slot named "101" holding type 5 becomes CitySlot_field_5.
        string fieldType = ( int.Parse( this.name ) >= 100 ? "field" : "town" );
        ID = string.Format("CitySlot_{0}_{1}", fieldType, typeId);
    }
}
