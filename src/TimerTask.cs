/*
 * Holds a countdown of processed heartbeat ticks and the callback that runs once the count is at
 * or below zero.
 */
using System;

public class TimerTask
{
    public int m_count;
    public Action m_callBack;
}
