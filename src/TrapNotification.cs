/*
 * Carries a time string under a fixed name whose value differs from the same-named constant in
 * WallDefenseNotification.
 */
using UnityEngine;

public class TrapNotification : SELSAVIO.MVC.Notification
{
    public const string RERAIR_DEFENSE_TIME = "RERAIR_DEFENSE_TIME";
    public string s_Time;
    public TrapNotification(string time)
        : base(RERAIR_DEFENSE_TIME)
    {
        this.s_Time = time;
    }
}
