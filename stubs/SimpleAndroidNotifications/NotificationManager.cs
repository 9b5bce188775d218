// Stand-in for the Simple Android Notifications plug-in: keeps the scheduled notifications; CancelAll clears them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Heart, Star, Message, Clock, Event }

    public static class NotificationManager
    {
        /// <summary>The notifications that are scheduled now.</summary>
        public static readonly List<(int id, TimeSpan delay, string title, string message)> Scheduled = new List<(int, TimeSpan, string, string)>();
        static int nextId = 1;

        static NotificationManager() { Host.OnReset += () => Scheduled.Clear(); }

        /// <summary>
        /// Only records and logs, unlike the plug-in, which posts an Android notification; colour
        /// and icon are ignored.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            int id = nextId++;
            Scheduled.Add((id, delay, title, message));
            Debug.Log("notification in " + delay + ": " + title + " " + message);
            return id;
        }

        public static void CancelAll() { Scheduled.Clear(); Debug.Log("notifications cancelled"); }
    }
}
