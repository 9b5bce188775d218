/*
 * Confirmation window for quitting the app, shown and hidden through its CanvasGroup and Animator.
 * It keeps the exitPanelOpen flag of Menu_LvlSelection in step for Escape handling.
 */
using UnityEngine;

public class Menu_UI_Window_Exit : MonoBehaviour
{
    CanvasGroup canvasGroup;
    Animator animator;

    SavingScript savingScript;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        savingScript = SavingScript.instance;
    }

    public void ShowWindow()
    {
        FindObjectOfType<Menu_LvlSelection>().exitPanelOpen = true;
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        animator.Play("StoreShow");

        // Cancels an UnactivePanel call still pending from ExitWindow, so reopening within 0.8
        // seconds is not hidden again.
        CancelInvoke();
    }

    public void ExitWindow()
    {
        FindObjectOfType<Menu_LvlSelection>().exitPanelOpen = false;
        animator.Play("StoreHide");
        // Waits 0.8 seconds for the hide animation before making the panel invisible and
        // non-interactive.
        Invoke("UnactivePanel", 0.8f);
    }

    private void UnactivePanel()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public void ExitApp()
    {
        Application.Quit();
    }
}
