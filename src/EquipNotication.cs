/*
 * Carries an optional equipment object, null when omitted, under a name the caller chooses.
 * PLAYER_EQUIP_CHANGE equals DefaultNotication's constant of the same name.
 */
using SELSAVIO.MVC;
using WelveLia;

public class EquipNotication : Notification
{
    public const string PLAYER_EQUIP_CHANGE = "player_equip_change";
    public const string PLAYER_EQUIP_NEW_POINT_CHANGE = "player_equip_new_point_change";

    public EquipVO equip;
    public EquipNotication(string notiName, EquipVO equip = null)
        : base(notiName)
    {
        this.equip = equip;
    }
}
