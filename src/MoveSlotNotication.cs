/*
 * Carries a slot number, a duration that defaults to 1, and an optional callback under the fixed
 * MOVE_SLOT name.
 */
using System;
using SELSAVIO.MVC;

public class MoveSlotNotication : Notification
{
    public const string MOVE_SLOT = "MOVE_SLOT";
    public int slot;
    public float time;
    public Action callback;

    public MoveSlotNotication(int _slot, float _time = 1f, Action _action = null)
        : base(MOVE_SLOT)
    {
        slot = _slot;
        callback = _action;
        time = _time;
    }
}
