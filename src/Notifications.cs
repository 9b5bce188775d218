/*
 * Static-instance component that schedules reminder notifications through
 * Assets.SimpleAndroidNotifications and can cancel all of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.iOS;
using Assets.SimpleAndroidNotifications;


public class Notifications : MonoBehaviour
{
    static Notifications instance;
    public static Notifications Instance { get { return instance; } }

    List<string> notifTxts = new List<string>()
    {
        "We miss you, Boss! You have ",
        "Boss! You have ",
        "Hey Boss! You have",
        "Save us please! Too much money Boss! You have ",
    };

    SavingScript savingScript;

    void Awake()
    {
        savingScript = SavingScript.instance;
        instance = this;

    }

    public void RequestiOSNotifications()
    {
    }

    public void NotificationFirstRequest()
    {
    }

    void RemoveiOSNotifications()
    {
    }

    /// <summary>
    /// Cancels first so repeated calls replace the pending reminders rather than stacking copies.
    /// It then schedules four notifications with the app icon, blue colour and heart icon, at 45
    /// minutes, 6 hours, 24 hours and 3 days.
    /// </summary>
    public void RequestAndroidNotifications()
    {
        CancelAll();

        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(45 * 60), "We miss you!", "Come and resque all the other chicks!", new Color(0f, 0.6f, 1f), NotificationIcon.Heart);

        //afk
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(6 * 60 * 60), "Help us!", "Kidnapped chicks needs your help!", new Color(0f, 0.6f, 1f), NotificationIcon.Heart);

        //check new levels!
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(24 * 60 * 60), "We miss you!", "Come and check new levels!", new Color(0f, 0.6f, 1f), NotificationIcon.Heart);

        // 3 * 24 * 60 * 60 = 259200 seconds, or three days.
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(3 * 24 * 60 * 60), "We miss you!", "Come and resque all the other chicks!", new Color(0f, 0.6f, 1f), NotificationIcon.Heart);

    }
    public void CancelAll()
    {
        NotificationManager.CancelAll();

    }
}
