/*
 * Carries a caller-chosen name and one int, to.
 */
using UnityEngine;

public class PlayerLevelupNotication : SELSAVIO.MVC.Notification
{
    public int to;
    public PlayerLevelupNotication(string notiName, int to)
        : base(notiName)
    {
        this.to = to;
    }
    /// <summary>
    /// These are static fields rather than constants, so they cannot serve as switch case labels.
    /// </summary>
    public static string PLAYER_LEVELUP = "playerlevelup";
    public static string CHECK_NEXT_LEVELUP = "playernextlevelup";
}
