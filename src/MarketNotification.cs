/*
 * Carries a name string along with the notification name that is passed to the base constructor.
 */
using UnityEngine;

public class MarketNotification : SELSAVIO.MVC.Notification
{
    public const string RESOURCE_HELP_NOTICE = "RESOURCE_HELP_NOTICE";
    public string name;
    public MarketNotification(string noti, string name)
        : base(noti)
    {
        this.name = name;
    }
}
