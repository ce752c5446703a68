/*
 * Carries one flag, isJump, under a fixed name that is held in a static field, not a constant.
 */
using UnityEngine;

public class RelocateCityNotication : SELSAVIO.MVC.Notification
{
    public static string RELOCATE_CITY = "RelocateCityNotication";
    public bool isJump;
    public RelocateCityNotication(bool isJump)
        : base(RELOCATE_CITY)
    {
        this.isJump = isJump;
    }
}
