/*
 * Counts elapsed seconds while started and keeps a TextMeshPro rich-text string of minutes and
 * seconds with smaller milliseconds; it also posts scores to a leaderboard.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SocialPlatforms;
using System;

public class TimeCounter : MonoBehaviour
{
    private static TimeCounter instance;
    public static TimeCounter Instance { get { return instance; } }
    public float timer;
    public string timerFormatted;
    public bool timerStarted;

    private void Awake() { instance = this; }

    private void Update()
    {
        if (timerStarted)
        {
            // Scaled delta time pauses the count at timeScale zero; hours are dropped, so 3725
            // seconds shows 02:05.
            timer += Time.deltaTime;
            TimeSpan time = TimeSpan.FromSeconds(timer);
            timerFormatted = string.Format("{0:D2}:{1:D2}<voffset=0.5em><size=60%> {2:D3}", time.Minutes, time.Seconds, time.Milliseconds);
        }
    }

    public void StartTimer()
    {
        timerStarted = true;
    }

    public void StopTimer()
    {
        timerStarted = false;
    }

    public void PostScoreToGPGS(int _leaderboardIDX,float _score)
    {
        // Seconds become truncated milliseconds, for example 12.3456 posts 12345.
        float _socres = _score * 1000;
        long _sco = (long)_socres;
        var leaderboardId = GPGContainer.leaderboards[_leaderboardIDX];
        Social.ReportScore(_sco, leaderboardId, (bool success) =>
        {
        });
    }
}
