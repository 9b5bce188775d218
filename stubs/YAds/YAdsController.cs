// Stand-in for the YAds SDK facade (YAdsController): ShowToast logs the text; Exit logs the call and returns (the SDK's exit prompt is not rebuilt; the player stays in the game).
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

    /// <summary>The SDK's exit prompt: here one line on the log, and the game goes on.</summary>
    public static void Exit()
    {
        Debug.Log("YAds: Exit");
    }
}
