/*
 * Carries only a name, with two constants for the show and hide cases and no payload fields.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class NetIndicatorNotication : SELSAVIO.MVC.Notification
{
    public const string SHOW_INDICATOR = "show_indicator";
    public const string HIDE_INDICATOR = "hide_indicator";

    public NetIndicatorNotication(string notiName) : base(notiName) { }
}
