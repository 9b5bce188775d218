// Stand-in for the YAds SDK facade (YAdsController): ShowToast logs the text; Exit quits through Application.Quit.
using UnityEngine;

public static class YAdsController
{
    /// <summary>Toasts shown so far, oldest first.</summary>
    public static readonly System.Collections.Generic.List<string> Toasts = new System.Collections.Generic.List<string>();

    static YAdsController() { Host.OnReset += Toasts.Clear; }

    /// <summary>Shows a short message on the phone: here one line on the log.</summary>
    public static void ShowToast(string text)
    {
        Toasts.Add(text);
        Debug.Log("toast: " + text);
    }

    /// <summary>Leaves the game.</summary>
    public static void Exit()
    {
        Application.Quit();
    }
}
