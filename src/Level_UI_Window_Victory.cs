using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// An UI screen when player is completed the level
/// </summary>
public class Level_UI_Window_Victory : MonoBehaviour
{
    //The instance of the Level_UI_Window_Victory outer class
    private static Level_UI_Window_Victory instance;

    /// <summary>
    /// All of these are filled in Start, so SetWindow and the button handlers depend on Start
    /// having run first.
    /// </summary>
    private SavingScript savingScript;
    private LoadingScreenControlller loadingScreenControlller;
    private ADSController adsController;
    private TimeCounter timeCounter;

    [SerializeField] GameObject star_l, star_m, star_r;//Star images
    [SerializeField] private Button x2ADButton;
    private Animator star_l_anim, star_m_anim, star_r_anim;//Animators of the stars

    private int starsCollected;
    private int coinsCollected;
    private int carrotsCollected;
    private int chicksCollected;

    //UI Properties
    [Header("Texts")] [SerializeField] TextMeshProUGUI text_carrots;
    [SerializeField] TextMeshProUGUI text_chicks, text_coins;
    [SerializeField] private TextMeshProUGUI text_timer, text_timer_best;//Timer Text
    public GameObject timer_best_badge;
    public GameObject panel_rate;
    private CanvasGroup cg_panel_rate;

    //Properties
    public static Level_UI_Window_Victory Instance
    {
        get
        {
            return instance;
        }
    }

    //Awake is called when the script instance is being loaded
    void Awake()
    {
        instance = this;
        if (panel_rate != null)
        {
            cg_panel_rate = panel_rate.GetComponent<CanvasGroup>();
        }
    }

    void Start()
    {
        savingScript = SavingScript.instance;
        loadingScreenControlller = FindObjectOfType<LoadingScreenControlller>();
        timeCounter = TimeCounter.Instance;
        star_l_anim = star_l.GetComponent<Animator>();
        star_r_anim = star_r.GetComponent<Animator>();
        star_m_anim = star_m.GetComponent<Animator>();

        // The coroutine runs for this object's whole lifetime and re-checks the x2 ad button every
        // half second.
        StartCoroutine(ADButtonVisibility());

        GameObject timerTitle = GameObject.Find("Text_time");
        if (timerTitle != null)
        {
            TextMeshProUGUI text = timerTitle.transform.GetComponent<TextMeshProUGUI>();
            if (text != null)
            {
                text.text = "时间:";
            }
        }

        // One pass over every GameObject in the scene: it rewrites matching label text and hides
        // the ranking, rate, ad and remove-ads objects by name.
        GameObject[] allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        for (int i = 0; i < allObjects.Length; i++)
        {
            if(allObjects[i].GetComponent<TextMeshProUGUI>() != null)
            {
                if (allObjects[i].GetComponent<TextMeshProUGUI>().text == "BEST:")
                {
                    allObjects[i].GetComponent<TextMeshProUGUI>().text = "最好的:";
                }
            }

            if(allObjects[i].GetComponent<Button>() != null)
            {
                // This hides Button_X2_AD itself, while ADButtonVisibility keeps changing the
                // interactable state of x2ADButton.
                if (allObjects[i].name == "Button_Ranking" || allObjects[i].name == "Button_Rate" || allObjects[i].name == "Button_AD" || allObjects[i].name == "Button_X2_AD" || allObjects[i].name == "Panel_RemoveAds")
                {
                    allObjects[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Prepare the window
    /// </summary>
    /// <param name="stars">Stars Player Collected</param>
    /// <param name="carrots">Carrots Player Collected</param>
    /// <param name="chicks">Chicks Player Collected</param>
    /// <param name="coins">Coins Player Collected</param>
    public void SetWindow(int stars, int carrots, int chicks, int coins)
    {
        // These totals are kept so that Home and NextLevel2 can save them, and so a doubled carrot
        // count is shown later.
        starsCollected = stars;
        carrotsCollected = carrots;
        chicksCollected = chicks;
        coinsCollected = coins;

        //Let stars fill up
        StartCoroutine(FillStars(stars));

        //Set the amount of carrots and coins collected too and the amount of chicks
        text_carrots.text = "+" + carrots.ToString() + "<sprite=2>";
        text_coins.text = "+" + coins.ToString() + "<sprite=0>";
        text_chicks.text = "+" + chicks.ToString() + "<sprite=1>";

        //Display current timer and its best time
        text_timer.text = timeCounter.timerFormatted;

        // A stored best of 0 means no time has been recorded yet. A time of 0 is never greater
        // than the current timer, so it always goes into this branch and is handled by the inner
        // check below.
        if(timeCounter.timer > savingScript.best_Times[savingScript.actualPlayingLvl])
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(savingScript.best_Times[savingScript.actualPlayingLvl]);
            // Example: a stored best of 83.456 s is shown as "01:23" with a smaller " 456" after
            // it. Minutes count past the hour only, so times of an hour or more lose the hours.
            string bestTime = string.Format("{0:D2}:{1:D2}<voffset=0.5em><size=60%> {2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
            text_timer_best.text = bestTime;
            timer_best_badge.SetActive(false);
            // First completion of the level: the current time becomes the best, is posted, and is
            // marked as new.
            if (savingScript.best_Times[savingScript.actualPlayingLvl] == 0)
            {
                text_timer_best.text = timeCounter.timerFormatted;
                timeCounter.PostScoreToGPGS(savingScript.actualPlayingLvl, timeCounter.timer);
                for (int i = 0; i < timer_best_badge.transform.childCount; i++)
                {
                    TextMeshProUGUI badge = timer_best_badge.transform.GetChild(i).GetComponent<TextMeshProUGUI>();
                    if (badge != null)
                    {
                        badge.text = "最新!";
                    }
                }
                timer_best_badge.SetActive(true);
                savingScript.best_Times[savingScript.actualPlayingLvl] = timeCounter.timer;

                // Only the first-record path sets newBestScore; beating an existing record, in the
                // else branch, does not.
                savingScript.newBestScore = savingScript.actualPlayingLvl;
            }
        }
        else
        {
            // A time equal to the stored best also lands here, so it is treated as a new record
            // and posted again.
            text_timer_best.text = timeCounter.timerFormatted;
            for (int i = 0; i < timer_best_badge.transform.childCount; i++)
            {
                TextMeshProUGUI badge = timer_best_badge.transform.GetChild(i).GetComponent<TextMeshProUGUI>();
                if (badge != null)
                {
                    badge.text = "最新!";
                }
            }
            timer_best_badge.SetActive(true);
            savingScript.best_Times[savingScript.actualPlayingLvl] = timeCounter.timer;
            timeCounter.PostScoreToGPGS(savingScript.actualPlayingLvl, timeCounter.timer);
        }
    }

    
    public void ShowLeaderboard()
    {
    }

    //Update Window for carrots if x2 was used
    public void UpdateWindowX2Carrots()
    {
        // The counter only goes up here, so ADButtonVisibility keeps the x2 button disabled until
        // Restart, Home or NextLevel2 reset it to 0.
        savingScript.x2ADUsed++;
        carrotsCollected *= 2;
        text_carrots.text = "<color=#FFCE3B>+" + carrotsCollected.ToString() + "</color><sprite=2>";
    }

    /// <summary>
    /// Stars fill up (fill up others stars)
    /// </summary>
    IEnumerator FillStars(int stars)
    {
        // Each star is filled 0.6 seconds after the one before. The left star fills first, then
        // the right, and the middle star, which uses the big animation, fills only when there are
        // 3 stars.
        yield return new WaitForSeconds(0.6f);

        switch (stars)
        {
            case 1:
                //Play Sound
                SoundManager.Instance.StarsFillUpSound();

                star_l_anim.Play("ui_star_int_small_fill");
                break;
            case 2:
                //Play Sound
                SoundManager.Instance.StarsFillUpSound();

                star_l_anim.Play("ui_star_int_small_fill");
                yield return new WaitForSeconds(0.6f);
                SoundManager.Instance.StarsFillUpSound();

                star_r_anim.Play("ui_star_int_small_fill");
                break;

            case 3:
                //Play Sound
                SoundManager.Instance.StarsFillUpSound();

                star_l_anim.Play("ui_star_int_small_fill");
                yield return new WaitForSeconds(0.6f);
                SoundManager.Instance.StarsFillUpSound();
                
                star_r_anim.Play("ui_star_int_small_fill");
                yield return new WaitForSeconds(0.6f);
                SoundManager.Instance.StarsFillUpSound();

                star_m_anim.Play("ui_star_int_big_fill");
                break;
            // Values outside 1 to 3, including 0, fill no star and play no sound.
            default:
                break;
        }
    }

    /// <summary>
    /// Player restart level
    /// </summary>
    public void Restart()
    {
        // The counter is reset before saving, so the next run of a level starts with the x2 offer
        // available again.
        savingScript.x2ADUsed = 0;
        savingScript.SaveAllData();

        savingScript.interstitialRequested = true;
        // The scene index is the level number plus 3. The map is loaded as index 2 elsewhere in
        // this class.
        loadingScreenControlller.StartLoading(savingScript.targetLvl + 3, true);
    }

    /// <summary>
    /// Button will show advertisement x2carrots
    /// </summary>
    public void X2CarrotsbyAD()
    {
        ADSController.Instance.ShowRewardedVideo("rewarded_double_carrots");
    }

    /// <summary>
    /// Player go to map
    /// </summary>
    public void Home()
    {
        savingScript.x2ADUsed = 0;

        savingScript.interstitialRequested = true;
        // The star count on the map only ever goes up; a worse run keeps the earlier count.
        if (savingScript.starsCollected[savingScript.targetLvl] < starsCollected) //if he has less stars than at the first completion
        {
            //Save new star/stars at the map
            savingScript.starsCollected[savingScript.targetLvl] = starsCollected;
        }

        //Saving collected things
        savingScript.chicksFromLastLvl += chicksCollected;

        //Player Completed the Level
        if (savingScript.completedLvls < Camera.main.GetComponent<Level_Manager>().levelNumber + 1)
        {
            //Unlock the next lock
            savingScript.completedLvls = Camera.main.GetComponent<Level_Manager>().levelNumber + 1;
        }

        // These flags are saved before the map loads, so the map opens in its after-victory state.
        savingScript.openMapFromIdle = false;
        savingScript.openMapAfterVictory = true;
        savingScript.SaveAllData();

        loadingScreenControlller.StartLoading(2, true);
    }

    /// <summary>
    /// Player goes to next level
    /// </summary>
    public void NextLevel()
    {
        NextLevel2();
    }

    private void NextLevel2()
    {
        savingScript.x2ADUsed = 0;
        savingScript.interstitialRequested = true;
        if (savingScript.starsCollected[savingScript.targetLvl] < starsCollected) //if he has less stars than at the first completion
        {
            //Save new star/stars at the map
            savingScript.starsCollected[savingScript.targetLvl] = starsCollected;
        }

        //Saving collected things
        savingScript.chicksFromLastLvl += chicksCollected;

        //Player Completed the Level
        if (savingScript.completedLvls < Camera.main.GetComponent<Level_Manager>().levelNumber + 1)
        {
            //Unlock the next lock
            savingScript.completedLvls = Camera.main.GetComponent<Level_Manager>().levelNumber + 1;
        }

        //If after next lock is required an unlock do not go to the next lvl but go to the map
        if ((Level_Manager.Instance.levelNumber == 2 && savingScript.unlockedLocks[1] == 0) ||
            (Level_Manager.Instance.levelNumber == 9 && savingScript.unlockedLocks[2] == 0) ||
            (Level_Manager.Instance.levelNumber == 16 && savingScript.unlockedLocks[3] == 0) ||
            (Level_Manager.Instance.levelNumber == 24 && savingScript.unlockedLocks[4] == 0) ||
            (Level_Manager.Instance.levelNumber == 32 && savingScript.unlockedLocks[5] == 0) ||
            (Level_Manager.Instance.levelNumber == 41 && savingScript.unlockedLocks[6] == 0) ||
            (Level_Manager.Instance.levelNumber == 51))
        {
            savingScript.SaveAllData();
            //Play a loading screen and go to map to unlock the new lock
            loadingScreenControlller.StartLoading(2, true);
        }
        else
        {
            savingScript.openMapFromIdle = false;
            // The data is saved before the level counters are increased, so the new
            // actualPlayingLvl and targetLvl are not written by this save.
            savingScript.SaveAllData();

            //Increase the actual playing lvl to play a new one and the target to lastlvl + 1 (open next lvl)
            savingScript.actualPlayingLvl++;
            savingScript.targetLvl++;

            //Play a loading screen and strat a new level
            loadingScreenControlller.StartLoading(savingScript.actualPlayingLvl + 3, true);
        }
    }

    public void RateGame()
    {
        savingScript.gameRated = 1;
        savingScript.SaveAllData();
        ExitRateWindow();
    }

    public void ExitRateWindow()
    {
        panel_rate.GetComponent<Animator>().Play("RateWindowHide");
        Invoke("UnactiveRatePanel", 1f);
        savingScript.gameRateCancel = 1;
        // Closing the rate window always goes on to the next level, whether the player rated or
        // cancelled, so RateGame advances too.
        NextLevel2();
    }

    private void UnactiveRatePanel()
    {
        // Hides the panel only after the 1-second hide animation has had time to play.
        cg_panel_rate.alpha = 0;
        cg_panel_rate.interactable = false;
        cg_panel_rate.blocksRaycasts = false;
    }

    private IEnumerator ADButtonVisibility()
    {
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        if (adsController == null)
        {
            adsController = ADSController.Instance;
        }
        while (true)
        {
            if (savingScript.x2ADUsed < 1)
            {
                // The button is enabled only while a rewarded ad is loaded and x2 has not been
                // used yet in this run.
                if (adsController.IsAnyRewardedLoaded())
                {
                    x2ADButton.interactable = true;
                }
                else
                {
                    x2ADButton.interactable = false;
                }
            }
            else
            {
                x2ADButton.interactable = false;
            }
            yield return wait;
        }
    }
}
