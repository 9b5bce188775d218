/*
 * Shows and hides a tutorial panel through its CanvasGroup and Animator, pausing player control
 * while it is open. Any left click while it is visible closes it, restores the time scale and
 * gives control back to the player shortly after.
 */
using UnityEngine;

public class Tutorial_Window : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    private Animator animator;
    bool visible;

    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }

    void Update() {
        if (visible)
            if (Input.GetMouseButtonDown(0))
                ExitWindow();
    }

    public void ShowWindow() {
        visible = true;
        Player.Instance.playerStart = false;
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        animator.Play("TutorialWindowShow");
        // Cancels hide and player-start calls still pending from an earlier exit, so they cannot
        // blank the newly shown panel.
        CancelInvoke();
        SoundManager.Instance.TutorialSignSound();
    }

    public void ExitWindow() {
        SoundManager.Instance.ButtonSound();
        StartTime();
        animator.Play("TutorialWindowHide");
        // Invoke waits in scaled time, so the time scale is restored first; control returns after
        // 0.3 seconds and the panel goes invisible after 0.8 seconds.
        Invoke("UnactivePanel",0.8f);
        Invoke("PlayerStart", 0.3f);
        visible = false;
    }

    void PlayerStart() {
        Player.Instance.playerStart = true;
    }

    void UnactivePanel() {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    private void StartTime()
    {
        Time.timeScale = 1;
    }
}
