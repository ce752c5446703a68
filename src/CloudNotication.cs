/*
 * Carries a name the caller chooses from the map, city and cloud hide/show set, plus an optional
 * callback that is null when omitted.
 */
using SELSAVIO.MVC;
using System;

public class CloudNotication : Notification
{
    public const string HIDE_MAP = "hideMapNotification";
    public const string HIDE_CITY = "hideCityNotification";
    public const string SHOW_CLOUD = "show_cloud";
    public const string HIDE_CLOUD = "hide_cloud";

    public Action callback;


    public CloudNotication(string notiName, Action callback = null) 
        : base(notiName)
    {
        this.callback = callback;
    }
}
