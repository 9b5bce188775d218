using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Parameters of Android notification.
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Identifier. Required parameter.
        /// Is used to identify notification when overwriting. Must by unique for each notification.
        /// If you need to have multiple notifications at the same time - give different Ids.
        /// </summary>
        public int Id;

        /// <summary>
        /// Notification delay.
        /// </summary>
        public TimeSpan Delay;

        /// <summary>
        /// Notification title.
        /// </summary>
        public string Title;

        /// <summary>
        /// Notification message. Required parameter.
        /// </summary>
        public string Message;

        /// <summary>
        /// Ticker is shown in status bar when user receives notification.
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Preset notification icon.
        /// Specifies small icon which will appear in the upper right corner of the notification.
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Color of the small icon.
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Large icon.
        /// Large icon must be located in </youProjectFolder/Assets/Plugins/Android/res/drawable-hdpi/> folder.
        /// </summary>
        public string LargeIcon;

        /// <summary>
        /// Sets whether notification should have sound. Default value is true.
        /// </summary>
        public bool Sound = true;

        /// <summary>
        /// Sets whether notification should vibrate. Default value is true.
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// Sets whether notification should show lights. Default value is true.
        /// </summary>
        public bool Light = true;
    }
}
