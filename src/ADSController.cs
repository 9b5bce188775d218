/*
 * Two MonoBehaviours expose an ad-facing API. AdMobController offers interstitial and
 * rewarded-video readiness queries, show calls, event handlers and coroutines, and ADSController
 * is a singleton whose public methods callers reach through Instance. As written, every readiness
 * query returns false, every coroutine ends on its first step, and the remaining methods return
 * without acting, so calling them changes no state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdMobController : MonoBehaviour
{
    bool rewardedVideoFinished;
    bool rewardedVideoClosed;
    public bool adMobInterstitialReady;
    public bool adMobRewardedReady;

    IEnumerator Start()
    {
        yield break;
    }

    void StartInterstitial()
    {
    }

    void RequestInterstitial()
    {
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Returns false on every call, whatever adMobInterstitialReady holds.
    /// </summary>
    public bool CheckIfInterstitialIsLoaded()
    {
        return false;
    }

    public void ShowInterStitial()
    {
    }
    
    IEnumerator CheckIfADMobInterstitialReady()
    {
        yield break;
    }

    void StartRewarded()
    {
    }

    public bool CheckIfRewardedIsLoaded()
    {
        return false;
    }


    void RequestRewardBasedVideo()
    {
    }

    public void ShowRewardedVideo()
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
    }


    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }


    IEnumerator RewardedFinishedCheck()
    {
        yield break;
    }

    public void StopCheckCoroutine()
    {
    }

    
    IEnumerator CheckIfADMobRewardedReady()
    {
        yield break;
    }
}

public class ADSController : MonoBehaviour
{
    static ADSController instance;

    AdMobController adMobController;
    bool interstitialTime = false;
    bool coroutineStarted;
    string activerADPlacement;
    public bool rewardedButtonBlocked = false;

    /// <summary>
    /// Stays null until an ADSController has run Awake, so another object reading it in its own
    /// Awake may get null.
    /// </summary>
    public static ADSController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // The first ADSController to wake becomes the shared instance, and any later one destroys
        // its whole GameObject, including other components on it, so only one survives.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // The instance != this check keeps the current instance from destroying its own
            // object.
            if (instance != this) Destroy(gameObject);
        }
    }


    void Start()
    {
    }


    public void SetManuallyAdmobActive()
    {
    }

    public void SetManuallyUnityADSActive()
    {
    }

    /// <summary>
    /// Returns false on every call, so no rewarded video is ever reported as loaded.
    /// </summary>
    public bool IsAnyRewardedLoaded()
    {
        return false;
    }

    public void ShowRewardedVideo(string _adPlacement)
    {
    }

    public void ShowInterStitial()
    {
    }

    IEnumerator UnlockADSButton()
    {
        yield break;
    }

    public void Rewarded_CollectReward()
    {
    }

    IEnumerator InterstitialTimeCounter()
    {
        yield break;
    }


    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
