/*
 * Carries an int time under a caller-chosen name, and time defaults to 0 when it is omitted.
 */
using UnityEngine;

public class WallDefenseNotification : SELSAVIO.MVC.Notification
{
    public const string RERAIR_DEFENSE_TIME = "repair_defense_time";
    public int s_Time;
    public WallDefenseNotification(string name, int time = 0) : base(name)
    {
        this.s_Time = time;
    }
}
