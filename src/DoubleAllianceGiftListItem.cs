/*
 * List row that holds two gift items side by side and has its own type name for reuse.
 */
using UnityEngine;
using SELSAVIO;


public class DoubleAllianceGiftListItem :  ViewListItem {
    public static string TypeName = "DoubleAllianceGiftListItem";

    public override string Type {
        get { return TypeName; }
    }

    public AllianceGiftListItem left;
    public AllianceGiftListItem right;
}
