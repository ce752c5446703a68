/*
 * List row that holds two help items side by side and has its own type name for reuse.
 */
using UnityEngine;
using SELSAVIO;


public class DoubleAllianceHelpListItem : ViewListItem {
    public static string TypeName = "DoubleAllianceHelpListItem";

    public override string Type {
        get { return TypeName; }
    }

    public AllianceHelpListItem left;
    public AllianceHelpListItem right;
}
