/*
 * Carries a rally notification name with optional text lines and a resource string; which fields
 * are filled depends on the constructor chosen.
 */
using UnityEngine;

public class RallyStatusNotication : SELSAVIO.MVC.Notification
{
    public const string UPDATE_RALLY_MARCH = "update_rally_march";
    public const string RALLY_DEFEND_NOTIFICATION = "rally_defendNotification";
    public const string RALLY_ATTACK_NOTIFICATION = "rally_attackNotification";
    public const string RALLY_ATTACK_START_NOTIFICATION = "rally_attack_startNotification";
    public const string RALLY_DEFEND_START_NOTIFICATION = "rally_defend_startNotification";
    public const string RALLY_ATTACK_CANCEL_NOTIFICATION = "rally_attack_cancelNotification";
    public const string RALLY_DEFEND_CANCEL_NOTIFICATION = "rally_defend_cancelNotification";
    public const string FIGHT_ICE_FALIED_NOTIFACTION = "fight_ice_failedNotification";
    
    public string[] text;
    public string resString;

    /// <summary>
    /// With only a name, this overload is picked and both text and resString stay null.
    /// </summary>
    public RallyStatusNotication(string notiName, string[] text = null, string resString = null) : base(notiName)
    {
        this.text = text;
        this.resString = resString;
    }

    /// <summary>
    /// A string second argument cannot convert to string[], so a call such as (name, "x") lands
    /// here and leaves text null.
    /// </summary>
    public RallyStatusNotication(string notiName, string resString) : base(notiName)
    {
        this.resString = resString;
    }
}
