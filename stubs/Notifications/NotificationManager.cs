// Stand-in for the Simple Android Notifications plugin (NotificationManager): there is no device,
// so a scheduled notification is only recorded and logged as "[notification] ...", and CancelAll
// drops the record.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        static readonly List<string> scheduled = new List<string>();

        /// <summary>The icon is the game's own NotificationIcon enum.</summary>
        public static void Send(TimeSpan delay, string title, string message, Color smallIconColor, Enum smallIcon)
        {
            scheduled.Add(title);
            Debug.Log($"[notification] scheduled in {(int)delay.TotalSeconds}s: \"{title}\" \"{message}\" (icon {smallIcon}, colour {smallIconColor})");
        }

        public static void CancelAll()
        {
            Debug.Log($"[notification] cancelled all ({scheduled.Count} scheduled)");
            scheduled.Clear();
        }
    }
}
