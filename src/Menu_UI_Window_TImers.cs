/*
 * Opens and closes a timers window and guards the leaderboard button. ShowWindow marks the window
 * open on Menu_LvlSelection, raises openWindowEvent, stores -1 as newBestScore and fades the panel
 * in. ExitWindow clears that flag and plays the hide animation. It hides the panel 0.8 s later and
 * asks the level selection screen to recheck its timers dot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Menu_UI_Window_TImers : MonoBehaviour
{
    private static Menu_UI_Window_TImers instance;
    public delegate void Delegate();
    public static event Delegate openWindowEvent;
    private CanvasGroup canvasGroup;
    private Animator animator;
    private SavingScript savingScript;

    private bool buttonwait;


    public static Menu_UI_Window_TImers Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        savingScript = SavingScript.instance;
    }

    public void ShowWindow()
    {
        FindObjectOfType<Menu_LvlSelection>().timersWindowShowed = true;

        // The event is raised without a null check, so at least one handler must be subscribed
        // before the window opens.
        openWindowEvent();
        savingScript.newBestScore = -1;
        savingScript.SaveInt(savingScript.newBestScore, "A29");


        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        animator.Play("StoreShow");
        CancelInvoke();
    }
    public void ExitWindow()
    {
        FindObjectOfType<Menu_LvlSelection>().timersWindowShowed = false;

        animator.Play("StoreHide");
        Invoke("UnactivePanel", 0.8f);

        Menu_LvlSelection.Instance.CheckTimersDot();
    }
    private void UnactivePanel()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public void ShowLeaderboard()
    {
        // buttonwait blocks repeat presses for two seconds after each call to Social's leaderboard
        // UI.
        if(!buttonwait)
        {
            StartCoroutine(ButtonWaiter());
            Social.ShowLeaderboardUI();
        }
    }

    private IEnumerator ButtonWaiter()
    {
        buttonwait = true;
        yield return new WaitForSeconds(2);
        buttonwait = false;
    }
}
