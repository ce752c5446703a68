/*
 * Carries a target position, duration, offset flag and optional callback under the fixed MOVE_POS
 * name; isoffset defaults to false and the callback to null.
 */
using System;
using SELSAVIO.MVC;
using UnityEngine;

public class MovePosNotification : Notification
{
    public const string MOVE_POS = "MOVE_POS";
    public Vector3 pos;
    public float time;
    public Action callback;
    public bool isoffset;

    public MovePosNotification(Vector3 _pos, float _time, bool isoffset = false, Action _action = null)
        : base(MOVE_POS)
    {
        pos = _pos;
        callback = _action;
        time = _time;
        this.isoffset = isoffset;
    }
}
