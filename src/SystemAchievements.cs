/*
 * Wraps Unity's Social API for achievements: the scene instance signs the local user in a second
 * after start, logs the achievement descriptions and progress it loads, and reports achievements
 * as fully complete. Opening the achievement screen goes through a two-second press guard, and if
 * the user is not signed in yet, the login path opens the screen once authentication succeeds.
 * Game code reaches it through the static instance and turns crown numbers into achievement ids
 * with CheckCrownAchievement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class SystemAchievements : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the most recently woken instance, so it is null until some instance has
    /// woken.
    /// </summary>
    public static SystemAchievements instance;

    /// <summary>
    /// True for two seconds after an accepted press; while it is set, OpenAchievemenUI ignores
    /// presses.
    /// </summary>
    private bool buttonwait;

    private void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        // Start runs as a coroutine, so the sign-in check happens one second after the object
        // starts.
        yield return new WaitForSeconds(1);
        if (!Social.localUser.authenticated)
        {
            login();
        }
    }

    /// <summary>
    /// Authentication is asynchronous, and everything after it runs in the callback, so the loads
    /// and the optional achievement screen happen only on success; in this file showUI is true only
    /// when called from OpenAchievemenUI.
    /// </summary>
    public void login(bool showUI = false)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");
                Debug.Log(
                    "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage
                );

                // The descriptions and progress loads are independent async calls, so their logs
                // may arrive in either order; an empty array is logged as a failure.
                Social.LoadAchievementDescriptions((descriptions) =>
                {
                    if (descriptions.Length > 0)
                    {
                        Debug.Log("Got " + descriptions.Length + " achievement descriptions");
                        string text = "Achievement Descriptions:\n";
                        foreach (var description in descriptions)
                            text += "\t" + description.id + " " + description.title + " " + description.unachievedDescription + "\n";
                        Debug.Log(text);
                    }
                    else
                        Debug.Log("Failed to load achievement descriptions");
                });

                Social.LoadAchievements(achievements =>
                {
                    if (achievements.Length > 0)
                    {
                        Debug.Log("Got " + achievements.Length + " achievements");
                    }
                    else
                        Debug.Log("Error: no achievements found");
                });

                if (showUI)
                {
                    Social.ShowAchievementsUI();
                }
            }
            else
                Debug.Log("Authentication failed");
        });
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while Time.timeScale is zero the guard stays raised.
    /// </summary>
    IEnumerator ButtonWaiter()
    {
        buttonwait = true;
        yield return new WaitForSeconds(2);
        buttonwait = false;
    }

    public void OpenAchievemenUI()
    {
        if (buttonwait)
        {
        }
        else
        {
            // The guard starts before the branch, so a press that triggers login also blocks
            // further presses for two seconds.
            StartCoroutine(ButtonWaiter());
            if (!Social.localUser.authenticated)
            {
                login(true);
            }
            else
            {
                Social.ShowAchievementsUI();
            }
        }
    }

    public void ReportAchievement(string id)
    {
        // Progress 100 marks the achievement fully complete; the callback only logs the outcome
        // and does not retry.
        Social.ReportProgress(id, 100, result =>
        {
            if (result)
            {
                Debug.Log("Reported achievement");
            }
            else
                Debug.Log("Failed to report achievement");
        });
    }

    //奖杯
    public void CheckCrownAchievement(int number)
    {
        // Each number from 0 to 27 reports the id with the same two-digit suffix, for example 7
        // reports the id ending in 07; any other number reports nothing.
        if (number == 0)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_00");
        }
        if (number == 1)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_01");
        }
        if (number == 2)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_02");
        }
        if (number == 3)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_03");
        }
        if (number == 4)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_04");
        }
        if (number == 5)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_05");
        }
        if (number == 6)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_06");
        }
        if (number == 7)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_07");
        }
        if (number == 8)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_08");
        }
        if (number == 9)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_09");
        }
        if (number == 10)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_10");
        }
        if (number == 11)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_11");
        }
        if (number == 12)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_12");
        }
        if (number == 13)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_13");
        }
        if (number == 14)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_14");
        }
        if (number == 15)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_15");
        }
        if (number == 16)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_16");
        }
        if (number == 17)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_17");
        }
        if (number == 18)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_18");
        }
        if (number == 19)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_19");
        }
        if (number == 20)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_20");
        }
        if (number == 21)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_21");
        }
        if (number == 22)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_22");
        }
        if (number == 23)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_23");
        }
        if (number == 24)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_24");
        }
        if (number == 25)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_25");
        }
        if (number == 26)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_26");
        }
        if (number == 27)
        {
            ReportAchievement("YOUR_ACHIEVEMENT_ID_27");
        }
    }

    public void ResetAchivements()
    {
    }
}
