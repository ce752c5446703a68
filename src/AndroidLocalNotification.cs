/*
 * Schedules and cancels Android local notifications by calling static methods on a Java plugin
 * class through AndroidJavaClass. The two shorter SendNotification overloads fill in defaults and
 * forward to the full overload. The full overload converts the delay from seconds to milliseconds,
 * packs the background colour into one RGB integer and passes each flag as 0 or 1. Every call is
 * skipped when the plugin class is null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using UnityEngine;



internal class AndroidLocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle
    }

    static AndroidJavaClass pluginClass = new AndroidJavaClass("com.elvaza.rok.androidnotification.UnityNotificationManager");

    public static void SendNotification(int id, int delay, string title, string message)
    {
        SendNotification(id, delay, title, message, Color.white, true, false, true, "notify_icon_large", NotificationExecuteMode.Inexact);
    }

    /// <summary>
    /// The TimeSpan is truncated to whole seconds, and this path passes an empty big icon instead
    /// of notify_icon_large.
    /// </summary>
    public static void SendNotification(int id, System.TimeSpan delay, string title, string message)
    {
        SendNotification(id, (int)delay.TotalSeconds, title, message, Color.white, true, false, true, string.Empty);
    }

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = false, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        if (null != pluginClass) {
            // Colour packing example: r 255, g 128, b 0 gives 255*65536 + 128*256 + 0 = 16744448,
            // and alpha is dropped; the message is passed twice.
            pluginClass.CallStatic("SetNotification", id, delay * 1000, title, message, message, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b, (int)executeMode);
        }
    }

    public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = false, bool lights = true, string bigIcon = "")
    {
        if (null != pluginClass) {
            // Both the start delay and the repeat timeout go from seconds to milliseconds.
            pluginClass.CallStatic("SetRepeatingNotification", id, delay * 1000, title, message, message, timeout * 1000, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b);
        }
    }

    public static void CancelNotification(long id)
    {
        if (null != pluginClass) {
            // Convert.ToInt32 throws OverflowException when the id is outside the int range.
            pluginClass.CallStatic("CancelNotification", Convert.ToInt32(id));
        }
    }

    public static void ClearAllNotificationsInBar()
    {
        if (null != pluginClass) {
            pluginClass.CallStatic("CancelAll");
        }
    }
}
