/*
 * List row that holds two troop cells side by side. Its users fill left and right, and they hide
 * right when no troop is left for it.
 */
using System;
using WelveLia;
using SELSAVIO.I18N;
using UnityEngine;

public class ScoutDefenseDoubleTroopItem : ViewListItem
{
    public static string TypeName = "ScoutDefenseDoubleTroopItem";

    public ScoutDefenseTroopItem left;
    public ScoutDefenseTroopItem right;

    public override string Type
    {
        get { return TypeName; }
    }
}
