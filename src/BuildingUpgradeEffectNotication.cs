/*
 * Carries a Slot under a fixed name whose value is the class name. The slot is set once in the
 * constructor and exposed only through a read-only property.
 */
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;

public class BuildingUpgradeEffectNotication : SELSAVIO.MVC.Notification
{
    public const string BUILDING_UPGRADE_EFFECT = "BuildingUpgradeEffectNotication";

    private Slot _slot;

    public BuildingUpgradeEffectNotication(Slot slot)
        : base(BUILDING_UPGRADE_EFFECT)
    {
        _slot = slot;
    }

    public Slot Slot
    {
        get
        {
            return _slot;
        }
    }
}
