/*
 * Shows and hides an achievement panel by toggling its CanvasGroup and playing animator states,
 * and keeps each crown's display in step with saved unlock and collect flags. Awake registers the
 * static instance and caches components. Start builds a controller list that matches the crowns
 * list index for index and caches the saving script, so ShowWindow and CheckCrowns need Start to
 * have run. ExitWindow plays the hide animation, waits 0.8 s before making the panel invisible and
 * non-interactive, saves all data and refreshes the menu's achievement dot.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AchievementPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken panel is the one returned by Instance.
    /// </summary>
    static AchievementPanel instance;
    public static AchievementPanel Instance
    {
        get { return instance; }
    }
    
    SavingScript savingScript;
    CanvasGroup canvasGroup;
    Animator animator;

    [SerializeField] List<GameObject> crowns;
    /// <summary>
    /// Filled in Start with one entry per crown, in the same order as crowns.
    /// </summary>
    List<Achievement_CrownController> crownControllers;

    void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        AssignCrownControllers();
        savingScript = SavingScript.instance;
    }

    public void ShowWindow()
    {
        Menu_LvlSelection.Instance.achievementWindowShowed = true;
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        animator.Play("StoreShow");
        // Cancels a pending UnactivePanel from a recent ExitWindow; without it, reopening within
        // 0.8 s would blank the panel right after it appears.
        CancelInvoke();
        CheckCrowns();
    }

    void AssignCrownControllers()
    {
        crownControllers = new List<Achievement_CrownController>();
        for (int i = 0; i < crowns.Count; i++)
        {
            crownControllers.Add(crowns[i].GetComponent<Achievement_CrownController>());
        }
    }

    public void CheckCrowns()
    {
        // crownsUnlocked and crownsCollected are read with the same index, so both need at least
        // crowns.Count entries. Unlocked 0 gives state 0, unlocked 1 with collected 0 gives state
        // 1, and both 1 gives state 2; any other value leaves the crown's state untouched.
        for (int i = 0; i < crowns.Count; i++)
        {
            crownControllers[i].idx = i;
            if (savingScript.crownsUnlocked[i] == 0)
            {
                crownControllers[i].SetCrownState(0); //Not Unlocked
            }
            else if (savingScript.crownsUnlocked[i] == 1)
            {
                if (savingScript.crownsCollected[i] == 0)
                {
                    crownControllers[i].SetCrownState(1); //Not Collected
                }
                else if(savingScript.crownsCollected[i] == 1)
                {
                    crownControllers[i].SetCrownState(2); //Collected
                }
            }

            // Checked whatever the unlocked flag is, so a collected crown is reported even if its
            // unlocked entry is 0.
            if(SavingScript.instance.crownsCollected[i] == 1)
            {
                SystemAchievements.instance.CheckCrownAchievement(i);
            }
        }
    }

    public void ExitWindow()
    {
        Menu_LvlSelection.Instance.achievementWindowShowed = false;
        animator.Play("StoreHide");
        Invoke("UnactivePanel", 0.8f);
        SavingScript.instance.SaveAllData();
        Menu_LvlSelection.Instance.CheckAchievementsDot();
    }

    void UnactivePanel()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
    
    public void ShowGPGSUI()
    {
        SystemAchievements.instance.OpenAchievemenUI();
    }
}
